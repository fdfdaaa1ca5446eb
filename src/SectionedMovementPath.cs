using UnityEngine;

/// <summary>
/// Moves this object (a boss) through its Sections, one straight stretch from each point to the
/// next, each stretch taking SectionDuration seconds at full speed. SpeedMultiplier scales the
/// speed: PiecedEnemyController slows the boss down as its pieces die.
/// </summary>
public class SectionedMovementPath : TrickBehaviour2D {
    public Transform[] Sections;
    public float SectionDuration = 2f;
    public bool Loop = true;

    [HideInInspector] public float SpeedMultiplier = 1f;

    private int _currentSection;
    private float _sectionProgress;

    private void Start() {
        _currentSection = 0;
        _sectionProgress = 0f;

        if (Sections != null && Sections.Length > 0)
            transform.position = Sections[0].position;
    }

    private void Update() {
        if (Sections == null || Sections.Length < 2 || SectionDuration <= 0)
            return;

        int next = _currentSection + 1;
        if (next >= Sections.Length) {
            if (!Loop)
                return;
            next = 0;
        }

        _sectionProgress += Time.deltaTime * SpeedMultiplier / SectionDuration;

        if (_sectionProgress >= 1f) {
            transform.position = Sections[next].position;
            _currentSection = next;
            _sectionProgress = 0f;
            return;
        }

        transform.position = Vector3.Lerp(Sections[_currentSection].position, Sections[next].position, _sectionProgress);
    }
}
