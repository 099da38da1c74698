using UnityEngine;

/// <summary>
/// Has no behaviour; the Start and Update bodies are empty.
/// </summary>
public class mpS_AnimScriptDroneRust : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
