// Stand-in for the Unity engine's ParticleSystem emission module: a handle on its particle system
// whose enabled switch starts or stops emitting (nothing is drawn; the switch is only kept).
namespace UnityEngine {
    public partial class ParticleSystem {
        private bool _emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public bool enabled {
                get => _system._emissionEnabled;
                set => _system._emissionEnabled = value;
            }
        }
    }
}
