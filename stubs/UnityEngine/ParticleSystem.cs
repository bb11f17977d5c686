// Stand-in for UnityEngine's ParticleSystem: holds its settings and play state; no particle is ever emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color startColor;
        }

        public Color startColor = Color.white;
        public int maxParticles = 1000;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.isPlaying = false;
            }
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.isPlaying = false;
                ps.time = restart ? t : ps.time + t;
            }
        }

        public int GetParticles(Particle[] particles)
        {
            // Always 0 here and the array is left untouched; Unity copies the live particles and
            // returns their count.
            return 0;
        }

        public void SetParticles(Particle[] particles, int size)
        {
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
    }
}
