/*
 * Keeps a particle system moving while the time scale is zero by simulating it by the unscaled
 * frame time in each Update. With IsTriggerAnimation this stepping starts only after Play;
 * otherwise it starts as soon as the object is enabled.
 */
using UnityEngine;

public class UnscaledTimeParticleSystem : MonoBehaviour
{
    public bool IsTriggerAnimation;

    private ParticleSystem _particleSystem;
    private bool _triggered;

    public void Awake()
    {
        _particleSystem = base.gameObject.GetComponent<ParticleSystem>();
    }

    public void OnEnable()
    {
        _triggered = !IsTriggerAnimation;
    }

    public void OnDisable()
    {
        _triggered = false;
    }

    public void Play()
    {
        if (IsTriggerAnimation)
        {
            // Restarts the system and advances it by one frame before Play.
            _particleSystem.Simulate(Time.unscaledDeltaTime, true, true);
            _triggered = true;
        }
        _particleSystem.Play();
    }

    public void Stop()
    {
        _particleSystem.Stop();
    }

    private void Update()
    {
        if (_triggered && Time.timeScale == 0f)
        {
            _particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
