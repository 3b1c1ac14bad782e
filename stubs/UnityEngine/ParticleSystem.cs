// Stand-in for Unity's ParticleSystem: keeps the start colour and logs Play; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;

        public void Play()
        {
            Debug.Log("ParticleSystem.Play " + name);
        }
    }
}
