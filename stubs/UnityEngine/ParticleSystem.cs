// Stand-in for UnityEngine: ParticleSystem and its main module; only settings are kept, no particles exist.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;

        // A view on the system's settings, as in Unity: writes through a copy reach the system.
        public MainModule main => new MainModule(this);

        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { }

        public struct MainModule
        {
            readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem) { m_ParticleSystem = particleSystem; }

            public float duration { get => m_ParticleSystem.m_Duration; set => m_ParticleSystem.m_Duration = value; }
            public ParticleSystemScalingMode scalingMode { get => m_ParticleSystem.m_ScalingMode; set => m_ParticleSystem.m_ScalingMode = value; }
        }
    }

    public enum ParticleSystemScalingMode
    {
        Local = 1
    }
}
