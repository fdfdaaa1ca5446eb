// Stand-in for the Unity engine's 2D physics components: rigidbodies keep their velocity, forces and settings,
// colliders their shape values. There is no solver: collisions and triggers are delivered by the host (Engine.Collide/Trigger).
using System;

namespace UnityEngine {
    public enum ForceMode2D { Force, Impulse }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public partial class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool freezeRotation;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyType2D bodyType;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        // Without a solver a force changes the velocity at once, as one physics step would.
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode) {
            if (isKinematic || mass <= 0f) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public partial class PhysicsMaterial2D : Object { public float bounciness, friction; }

    public partial class Collider2D : Behaviour {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }
    public partial class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public partial class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public partial class PolygonCollider2D : Collider2D { }
    public partial class EdgeCollider2D : Collider2D { }
    public partial class HingeJoint2D : Behaviour { }

    public struct ContactPoint2D {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public partial class Collision2D {
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 relativeVelocity) {
            this.collider = collider; this.otherCollider = otherCollider; this.relativeVelocity = relativeVelocity;
            // The normal runs from this collider's transform position toward the other's, whatever
            // the shapes, while Unity takes it from the contact its solver finds.
            var normal = ((Vector2)otherCollider.transform.position - (Vector2)collider.transform.position).normalized;
            // There is always a single contact, at the point the host gives; Unity can report
            // several.
            contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = collider, otherCollider = otherCollider } };
        }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit2D {
        public Vector2 point;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static partial class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// Nothing is kept, so the two layers still collide, unlike Unity, where the pair is
        /// ignored from then on.
        /// </summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
        // No shapes are simulated, so a ray meets nothing.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => default;
    }
}
