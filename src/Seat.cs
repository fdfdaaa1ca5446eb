/*
 * Tracks a breakable seat that the ball must hit to clear it. On Start it registers with
 * SeatController. A normal seat breaks on its first ball hit, while a gold seat turns red on its
 * first hit and breaks on the second. Every accepted hit plays impact effects and knocks the ball
 * back. Each break is reported to the controller half a second later, and Reset puts the seat back
 * to its starting state.
 */
using UnityEngine;

public class Seat : TrickBehaviour2D {
    public bool IsHit;
    public bool IsGold;

    /// <summary>
    /// Counts the hits this seat has accepted. It decides whether a gold seat breaks, and is
    /// cleared in Awake and Reset.
    /// </summary>
    private int _timesHit;

    public override void Awake() {
        base.Awake();

        _timesHit = 0;
    }

    void Start() {
        // Registration needs the controller's Awake to have set Instance already; a seat that
        // starts without it is never counted or reset.
        if (SeatController.Instance != null) {
            SeatController.Instance.AddSeatToList(this);
        }

        if(IsGold) {
            spriteRenderer.sprite = BoardStateManager.Instance.GoldenSeatSprite;
        }
    }  

    void OnCollisionEnter2D(Collision2D collision) {
        // While IsHit is set, ball contacts are ignored: for 0.5s after a gold seat's first hit,
        // and after a break until Reset.
        if (!IsHit && collision.gameObject.CompareTag("BALL")) {
           DoCollision(collision);
        }
    }

    void DoCollision(Collision2D collision) {
        var _contact = collision.contacts[0];

        // A normal seat always breaks here. A gold seat on its first hit (_timesHit 0) takes the
        // else branch; on its second hit (_timesHit 1) it breaks.
        if(!IsGold || _timesHit > 0) {
            GameObject _red = TrickPoolManager.Instance.GetRedLaserImpactSparkles();
            _red.transform.rotation = Quaternion.FromToRotation(Vector3.left, _contact.normal);
            _red.transform.position = _contact.point;

            spriteRenderer.sprite = BoardStateManager.Instance.BrokenSeatSprite;
            // Turning off the collider stops the broken seat from touching the ball again.
            collider2D.enabled = false;

            GameObject _shards = TrickPoolManager.Instance.GetRedShards();
            _shards.transform.position = _contact.point;
            _shards.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)_contact.point - transform.position);
            HelperMethods.ChangeParticleRendererSortingLayer(_shards, spriteRenderer.sortingLayerID);
            CommonCollisionCode(collision, _contact);
            // Recycle reports the break to the controller after 0.5s; IsHit stays true, so the
            // seat stays inert.
            Invoke("Recycle", 0.5f);
        }
        else {
            GameObject _yellow = TrickPoolManager.Instance.GetYellowLaserImpactSparkles();
            _yellow.transform.rotation = Quaternion.FromToRotation(Vector3.left, _contact.normal);
            _yellow.transform.position = _contact.point;
            spriteRenderer.sprite = BoardStateManager.Instance.RedSeatSprite;
            
            GameObject _shards = TrickPoolManager.Instance.GetYellowShards();
            _shards.transform.position = _contact.point;
            _shards.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)_contact.point - transform.position);
            HelperMethods.ChangeParticleRendererSortingLayer(_shards, spriteRenderer.sortingLayerID);

            CommonCollisionCode(collision, _contact);
            // Clearing IsHit after 0.5s lets the gold seat, now showing the red sprite, take its
            // breaking hit.
            Invoke("RestoreHit", 0.5f);
        }

        IsHit = true;
        _timesHit++;
    }

    void CommonCollisionCode(Collision2D collision, ContactPoint2D contactPoint) {
        // Volume grows with impact speed, e.g. relative speed 20 gives 0.4 + 0.6 * 0.5 = 0.7.
        MusicManager.Instance.PlayBorderLaserHit(0.4f + 0.6f * (collision.relativeVelocity.magnitude / 40));
        ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier, transform.position, .2f, transform);

        //calculate force vector for the seat to launch on collision!
        var _forceVector = -1 * contactPoint.normal;
        float extraForce = 0.2f;
        // Adds a 0.2 sideways push: a contact right of the seat centre pushes +x, otherwise -x.
        if (contactPoint.point.x >= transform.position.x) {
            _forceVector.x += extraForce;
        }
        else {
            _forceVector.x -= extraForce;
        }

        _forceVector = Vector2.Scale(_forceVector, GlobalDeclarations.InteractiveBlockForceDirectionVector);

        // After per-axis scaling, y is limited to between half the downward limit and the upward
        // limit.
        if (_forceVector.y > GlobalDeclarations.InteractiveBlockMaxUpwardsForce) {
            _forceVector.y = GlobalDeclarations.InteractiveBlockMaxUpwardsForce;
        }
        else if (_forceVector.y < GlobalDeclarations.InteractiveBlockMaxDownwardsForce * .5f) {
            _forceVector.y = GlobalDeclarations.InteractiveBlockMaxDownwardsForce * .5f;
        }

        // The ball's velocity is zeroed first, so its new speed comes only from this impulse and
        // not from how fast it arrived.
        collision.rigidbody.velocity = Vector3.zero;
        collision.rigidbody.AddForce(_forceVector, ForceMode2D.Impulse);
    }

    void RestoreHit() {
        IsHit = false;
    }

    void Recycle() {
        if (SeatController.Instance != null) {
            SeatController.Instance.HitSeat();
        }
    }

    /// <summary>
    /// Restores sprite, visibility, collider and counters; SeatController.ResetSeats calls this
    /// once every seat has broken.
    /// </summary>
    public void Reset() {
        spriteRenderer.enabled = true;
        if (IsGold)
        {
            spriteRenderer.sprite = BoardStateManager.Instance.GoldenSeatSprite;
        }
        else
        {
            spriteRenderer.sprite = BoardStateManager.Instance.RedSeatSprite;
        }
        collider2D.enabled = true;
        IsHit = false;
        _timesHit = 0;
    }
}
