// Stand-in for UnityEngine.ParticleSystem: no particles are drawn; only the settings the game reads.
namespace UnityEngine {
    public class ParticleSystem : Component {
        /// <summary>Unity 3/4: seconds each particle lives.</summary>
        public float startLifetime = 5f;
    }
}
