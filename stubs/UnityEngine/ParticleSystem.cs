// Stand-in for Unity's ParticleSystem: no particles, only its play state and simulated time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public float time { get; private set; }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this })
            {
                if (restart) p.time = 0f;
                p.time += t;
                p.isPlaying = false;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                p.isPlaying = false;
        }
    }
}
