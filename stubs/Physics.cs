// Stand-in for the engine's physics, plain: contacts come from the host (trigger enter/stay/exit,
// collisions, the ground under a car's wheels); a non-kinematic Rigidbody moves along its forward
// from its driven wheels' torque less brakes and drag and turns with its front wheels; agents walk
// straight to their destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>
        /// The default is 1000 here, while a new Rigidbody in Unity has a mass of 1.
        /// </summary>
        public float mass { get; set; } = 1000f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct WheelHit
    {
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.35f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; internal set; }
        public WheelFrictionCurve forwardFriction { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; }
        public JointSpring suspensionSpring { get; set; }

        internal Rigidbody Body { get { return gameObject.transform.root.gameObject.GetComponent<Rigidbody>(); } }

        /// <summary>
        /// True whenever the body has a ground set or a "Road" object exists, wherever the wheel
        /// is. Unity tests this wheel's own contact with the ground.
        /// </summary>
        public bool isGrounded { get { return Physics.GroundOf(Body) != null; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { collider = Physics.GroundOf(Body) };
            return hit.collider != null;
        }

        public void GetWorldPose(out Vector3 position, out Quaternion rotation)
        {
            // The wheel's own transform is returned as is; Unity's pose also includes suspension
            // travel, steering and spin.
            position = transform.position;
            rotation = transform.rotation;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>Torque a driven wheel holds per unit of forward friction stiffness before it spins.</summary>
        const float GripPerStiffness = 200f;
        const float WheelBase = 2.5f;
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static readonly Dictionary<Rigidbody, Collider> ground = new Dictionary<Rigidbody, Collider>();

        internal static void Reset()
        {
            contacts.Clear();
            ground.Clear();
        }

        static Collider ColliderOf(GameObject g) { return g.GetComponents<Collider>().FirstOrDefault(c => !(c is WheelCollider)); }

        static bool Touchable(GameObject g)
        {
            Collider c = ColliderOf(g);
            return g != null && g.activeInHierarchy && c != null && c.enabled;
        }

        static void Tell(GameObject to, string message, object argument)
        {
            foreach (Component c in to.components.ToList()) Messages.Call(c, message, argument);
        }

        /// <summary>The body comes into the trigger: OnTriggerEnter on both.</summary>
        public static void Enter(GameObject body, GameObject trigger)
        {
            if (!Touchable(body) || !Touchable(trigger) || contacts.Contains((body, trigger))) return;
            contacts.Add((body, trigger));
            Tell(body, "OnTriggerEnter", ColliderOf(trigger));
            Tell(trigger, "OnTriggerEnter", ColliderOf(body));
        }

        /// <summary>The body goes out of the trigger: OnTriggerExit on both.</summary>
        public static void Leave(GameObject body, GameObject trigger)
        {
            if (!contacts.Remove((body, trigger))) return;
            Tell(body, "OnTriggerExit", ColliderOf(trigger));
            Tell(trigger, "OnTriggerExit", ColliderOf(body));
        }

        /// <summary>A collision between the two: OnCollisionEnter on both.</summary>
        public static void Hit(GameObject a, GameObject b)
        {
            Tell(a, "OnCollisionEnter", new Collision { collider = ColliderOf(b), gameObject = b });
            Tell(b, "OnCollisionEnter", new Collision { collider = ColliderOf(a), gameObject = a });
        }

        /// <summary>The collider the body's wheels now stand on.</summary>
        public static void Ground(Rigidbody body, Collider on) { ground[body] = on; }

        internal static Collider GroundOf(Rigidbody body)
        {
            if (body != null && ground.TryGetValue(body, out Collider c) && c != null) return c;
            GameObject road = GameObject.Find("Road");
            return road == null ? null : ColliderOf(road);
        }

        internal static void Step(Device device)
        {
            float dt = Time.fixedDeltaTime;
            foreach (var (a, b) in contacts.ToList())
            {
                if (a.destroyed || b.destroyed) { contacts.Remove((a, b)); continue; }
                if (a.device != device || !Touchable(a) || !Touchable(b)) continue;
                Tell(a, "OnTriggerStay", ColliderOf(b));
                Tell(b, "OnTriggerStay", ColliderOf(a));
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) Move(body, dt);
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Walk(dt);
        }

        static void Move(Rigidbody body, float dt)
        {
            WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>();
            Transform t = body.transform;
            if (body.isKinematic)
            {
                body.velocity = Vector3.zero;
                foreach (WheelCollider w in wheels) w.rpm = 0;
                return;
            }
            float speed = Vector3.Dot(body.velocity, t.forward);
            bool grounded = GroundOf(body) != null;
            float force = 0, brake = 0, steer = 0;
            foreach (WheelCollider w in wheels)
            {
                force += w.motorTorque / w.radius;
                brake += w.brakeTorque / w.radius;
                if (w.steerAngle != 0) steer = w.steerAngle;
            }
            if (grounded) speed += force / Math.Max(body.mass, 1f) * dt;
            speed *= Math.Max(0f, 1f - body.drag * dt);
            float slow = brake / Math.Max(body.mass, 1f) * dt;
            speed = Math.Abs(speed) <= slow ? 0 : speed - Math.Sign(speed) * slow;
            if (grounded && steer != 0)
                t.rotation = Quaternion.Euler(0, speed * dt / WheelBase * (float)Math.Tan(steer * Math.PI / 180) * Mathf.Rad2Deg, 0) * t.rotation;
            body.velocity = t.forward * speed;
            t.position = t.position + body.velocity * dt;
            foreach (WheelCollider w in wheels)
            {
                float rolling = speed / (2 * Mathf.PI * w.radius) * 60f;
                float spare = Math.Abs(w.motorTorque) - w.forwardFriction.stiffness * GripPerStiffness;
                w.rpm = rolling + (grounded && spare > 0 ? Math.Sign(w.motorTorque) * spare * 3f : 0);
            }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        /// <summary>
        /// The default is 30 here, while Unity's NavMeshAgent starts at 3.5.
        /// </summary>
        public float speed = 30f;
        Vector3 destination;
        bool hasDestination;
        public bool isStopped { get; set; }
        public float stoppingDistance { get; set; }
        public Vector3 velocity { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            // Always true here, since no path is checked; Unity returns false when the request
            // fails, as for an agent off the NavMesh.
            return true;
        }

        internal void Walk(float dt)
        {
            if (!enabled || isStopped || !hasDestination) return;
            Vector3 way = destination - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (left <= 0) { velocity = Vector3.zero; return; }
            velocity = way.normalized * speed;
            // A straight line at full speed, with no NavMesh, obstacles, acceleration or turn
            // rate, all of which Unity's agent takes into account.
            transform.position = transform.position + way.normalized * Math.Min(left, speed * dt);
            transform.LookAt(new Vector3(destination.x, transform.position.y, destination.z));
        }
    }
}
