/*
 * Steps the attached particle system by unscaled frame time while play is set, so it keeps running
 * during a pause.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {

    private ParticleSystem particles;

    public bool play = true;

    void Awake () {
        particles = gameObject.GetComponent<ParticleSystem>();
    }
    void Update () {
        if (play) {
            particles.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
