/*
 * Keeps a particle system animating while time is paused, stepping it by unscaled time whenever
 * timeScale is near zero, and draws it at sorting order 1.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour 
{
    private ParticleSystem particle;
    private ParticleSystemRenderer psRenderer;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
        psRenderer = GetComponent<ParticleSystemRenderer>();        
        psRenderer.sortingOrder = 1;
    }
    void Update ()
    {
        if (Time.timeScale < 0.01f)
            particle.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
