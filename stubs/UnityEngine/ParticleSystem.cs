// Stand-in for the Unity engine (UnityEngine): a particle system that simulates no particles; while playing it counts as emitting one.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public int particleCount { get { return isPlaying ? 1 : 0; } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren)) system.isPlaying = true;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren)) system.isPlaying = false;
        }

        // Removes the live particles; there are none to remove.
        public void Clear(bool withChildren)
        {
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
