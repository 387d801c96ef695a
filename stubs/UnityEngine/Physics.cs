// Stand-in for the Unity engine (UnityEngine): physics types; they hold their state, nothing is simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        // There are no colliders in the world: nothing is hit, nothing overlaps.
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => false;
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        // Only the engine's built-in layers exist; any other name gives -1.
        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(builtIn, name);
    }

    public class Rigidbody : Component
    {
        bool sleeping;
        public Vector3 velocity, angularVelocity, centerOfMass, inertiaTensor = Vector3.one;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, maxDepenetrationVelocity = 1e10f;
        public bool isKinematic, useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;

        // VelocityChange changes the velocity at once; the other modes need a physics step, and none runs.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
            if (mode == ForceMode.VelocityChange) velocity += force;
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
            if (mode == ForceMode.VelocityChange) angularVelocity += torque;
        }
        /// <summary>
        /// Reads and writes go straight to the transform here. In Unity, a rigidbody's position
        /// reaches its transform only after the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public bool IsSleeping() => sleeping;
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        PhysicMaterial _material;
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public PhysicMaterial sharedMaterial { get => _material ?? _shared; set { _shared = value; _material = null; } }
        PhysicMaterial _shared;
        // Reading material gives this collider its own copy of the shared one, as the engine does.
        public PhysicMaterial material
        {
            get
            {
                if (_material == null)
                {
                    var s = _shared ?? new PhysicMaterial("Default");
                    _material = new PhysicMaterial(s.name + " (Instance)") { dynamicFriction = s.dynamicFriction, staticFriction = s.staticFriction, bounciness = s.bounciness, frictionCombine = s.frictionCombine, bounceCombine = s.bounceCombine };
                }
                return _material;
            }
            set => sharedMaterial = value;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    /// <summary>
    /// This struct has no fields here, whereas Unity's JointLimits carries min and max angles and
    /// bounce settings.
    /// </summary>
    public struct JointLimits { }

    public class Joint : Component
    {
        public Vector3 anchor, axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class HingeJoint : Joint
    {
        public bool useLimits;
        public JointLimits limits;
    }
}
