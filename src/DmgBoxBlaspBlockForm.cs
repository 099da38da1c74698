/*
 * Deactivates its GameObject every frame once the attached particle system is no longer alive.
 */
using UnityEngine;

public class DmgBoxBlaspBlockForm : MonoBehaviour
{
    ParticleSystem particle;


    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (!particle.IsAlive()) gameObject.SetActive(false);
    }

}
