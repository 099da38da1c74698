using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sends a pickup to the HUD: a root object starts at the pickup's screen point and flies to the
/// bar it fills (health, shield or money), with a world particle (FixedParticle) following it.
/// Gold reaches the player when its root arrives at the money counter.
/// </summary>
public class ParticleUIController : MonoBehaviour
{
    [Header("Targets")]
    [SerializeField]
    private RectTransform hpTarget;
    [SerializeField]
    private RectTransform shieldTarget;
    [SerializeField]
    private RectTransform goldTarget;

    [Header("Particles")]
    [SerializeField]
    private FixedParticle hpParticle;
    [SerializeField]
    private FixedParticle shieldParticle;
    [SerializeField]
    private FixedParticle goldParticle;

    [SerializeField]
    private float flyTime = 0.5f;

    public void CreateShieldParticleRoot(Vector3 _worldPos)
    {
        CreateParticleRoot(_worldPos, shieldTarget, shieldParticle, null);
    }

    public void CreateHpParticleRoot(Vector3 _worldPos)
    {
        CreateParticleRoot(_worldPos, hpTarget, hpParticle, null);
    }

    public void CreateGoldParticleRoot(Vector3 _worldPos, int _gold)
    {
        CreateParticleRoot(_worldPos, goldTarget, goldParticle, () =>
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().Gold += _gold;
        });
    }

    /// <summary>
    /// Makes the root at the screen point of _worldPos and moves it to _target over flyTime; then
    /// removes it and its particle and runs _onArrive.
    /// </summary>
    private void CreateParticleRoot(Vector3 _worldPos, RectTransform _target, FixedParticle _particle, TweenCallback _onArrive)
    {
        GameObject root = new GameObject("ParticleRoot");
        root.transform.SetParent(transform);

        // Roots live in screen pixels, as FixedParticle reads them.
        Vector3 startPos = Camera.main != null ? Camera.main.WorldToScreenPoint(_worldPos) : _worldPos;
        root.transform.position = startPos;

        FixedParticle particle = null;
        if (_particle != null)
        {
            particle = Instantiate(_particle);
            particle.InputData(root);
        }

        DOTween.To(_value => root.transform.position = Vector3.Lerp(startPos, _target.position, _value), 0f, 1f, flyTime).
            SetEase(Ease.InQuart).
            OnComplete(() =>
            {
                if (particle != null) Destroy(particle.gameObject);
                Destroy(root);
                if (_onArrive != null) _onArrive();
            });
    }
}
