using UnityEngine;

/// <summary>
/// The ball's particle trail. Ball2d sets TrailColor to the board state's trail colour, and the
/// particles emitted from then on take it.
/// </summary>
public class ParticleBasedTrail : TrickBehaviour2D {
    private ParticleSystem _particles;
    private Color _trailColor = Color.white;

    public Color TrailColor {
        get { return _trailColor; }
        set {
            _trailColor = value;
            if (_particles != null)
                _particles.startColor = value;
        }
    }

    public override void Awake() {
        base.Awake();
        _particles = GetComponent<ParticleSystem>();
    }
}
