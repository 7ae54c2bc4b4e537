// Stand-in for the Unity engine's physics: colliders and rigidbodies keep their settings; no
// simulation runs, and Physics raycasts hit nothing, as in an empty world.
using System;

namespace UnityEngine
{

    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        internal static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
        /// <summary>The layers by name: the built-in ones, and those the player names (PlayerLoopHost.SetLayerName); -1 for none.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? string.Empty : string.Empty;
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        public Vector2 textureCoord { get; set; }
        public int triangleIndex { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Only a Rigidbody on the same GameObject is found. Unity also gives a Rigidbody on a
        /// parent that the collider is attached to.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        /// <summary>
        /// This gives a zero-size box at the transform's position. Unity gives the world-space box
        /// around the collider's shape.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// This always gives false with an empty hit. Unity tests the ray against this collider's
        /// shape.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        /// <summary>
        /// This always gives the transform's position. Unity gives the point on the collider's
        /// bounds nearest to the argument.
        /// </summary>
        public Vector3 ClosestPointOnBounds(Vector3 position) => transform.position;
    }


    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }
    /// <summary>Moves by what it is told (no obstacles in this world); isGrounded stays false.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
                /// <summary>
                /// This returns nothing and never reports collisions. Unity's Move returns
                /// CollisionFlags.
                /// </summary>
                public void Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
        }
        /// <summary>
        /// The whole of speed is moved, y included, with no gravity added. Unity's SimpleMove
        /// ignores y, applies gravity and returns whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return false; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// MovePosition and MoveRotation set the transform at once. Unity applies them at the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        /// <summary>
        /// AddForce and AddTorque leave velocity unchanged here. In Unity they change the body's
        /// motion in the simulation.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
        public void Sleep() { }
        public void WakeUp() { }
        /// <summary>
        /// This always reports sleeping, whatever Sleep or WakeUp was called. Unity reports the
        /// body's real state.
        /// </summary>
        public bool IsSleeping() => true;
    }

    /// <summary>
    /// This derives from Behaviour. Unity's BoxCollider2D derives from Collider2D.
    /// </summary>
    public sealed class BoxCollider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray) => false;
        public static bool Raycast(Ray ray, float maxDistance) => false;
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => new RaycastHit[0];
        public static bool Linecast(Vector3 start, Vector3 end) => false;
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];
        public static void IgnoreCollision(Collider a, Collider b) { }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }
}
