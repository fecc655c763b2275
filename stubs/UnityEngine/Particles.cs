// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.ParticleEmitter and
// ParticleAnimator (legacy particles). Plain data: the emit switch is kept and one-off emissions are counted.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
        public void Emit(int count) { particleCount += count; }
        public void ClearParticles() { particleCount = 0; }
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }
}
