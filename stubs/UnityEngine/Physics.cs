// Stand-in for UnityEngine.Physics, Ray, RaycastHit, Collision and ContactPoint (Unity 5): raycasts over BoxColliders, and each frame's step of gravity, agents and contact messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static HashSet<long> overlapping = new HashSet<long>();
        private static int nextId;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            return Linecast(start, end, out hitInfo, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Cast(start, line, line.magnitude, layerMask, out hitInfo);
        }

        // Nearest hit among the enabled BoxColliders of active scene objects in the mask, triggers included.
        private static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length < 1e-5f)
            {
                return false;
            }
            direction = direction / length;
            bool found = false;
            float best = maxDistance;
            foreach (BoxCollider collider in Engine.All<BoxCollider>())
            {
                if (collider == null || !collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (collider.WorldBox().Raycast(origin, direction, best, out distance))
                {
                    found = true;
                    best = distance;
                    hitInfo.point = origin + direction * distance;
                    hitInfo.collider = collider;
                }
            }
            return found;
        }

        // Called by the engine once per frame after the coroutines: moves rigidbodies and agents, then sends
        // OnTriggerEnter / OnCollisionEnter for the collider pairs that began to overlap since the last step.
        public static void Step()
        {
            // One step per frame with the frame's deltaTime, where Unity steps by
            // Time.fixedDeltaTime zero or more times per frame.
            float deltaTime = Time.deltaTime;
            foreach (Rigidbody body in new List<Rigidbody>(Engine.All<Rigidbody>()))
            {
                if (body != null)
                {
                    body.Step(deltaTime);
                }
            }
            foreach (NavMeshAgent agent in new List<NavMeshAgent>(Engine.All<NavMeshAgent>()))
            {
                if (agent != null && agent.enabled)
                {
                    agent.Step(deltaTime);
                }
            }

            List<BoxCollider> colliders = new List<BoxCollider>();
            foreach (BoxCollider collider in Engine.All<BoxCollider>())
            {
                if (collider != null && collider.enabled)
                {
                    if (collider.physicsId == 0)
                    {
                        collider.physicsId = ++nextId;
                    }
                    colliders.Add(collider);
                }
            }
            int count = colliders.Count;
            ColliderBox[] boxes = new ColliderBox[count];
            Rigidbody[] bodies = new Rigidbody[count];
            for (int i = 0; i < count; i++)
            {
                boxes[i] = colliders[i].WorldBox();
                bodies[i] = colliders[i].attachedRigidbody;
            }

            HashSet<long> now = new HashSet<long>();
            List<int[]> started = new List<int[]>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    BoxCollider a = colliders[i];
                    BoxCollider b = colliders[j];
                    // No layer collision matrix is consulted, whereas Unity skips pairs whose
                    // layers are set not to collide.
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair passes even with no Rigidbody on either side, unlike Unity,
                    // which needs one for trigger messages.
                    if (!trigger && !Dynamic(bodies[i]) && !Dynamic(bodies[j]))
                    {
                        continue;
                    }
                    if (!boxes[i].Overlaps(boxes[j]))
                    {
                        continue;
                    }
                    long key = a.physicsId < b.physicsId
                        ? ((long)a.physicsId << 32) | (uint)b.physicsId
                        : ((long)b.physicsId << 32) | (uint)a.physicsId;
                    now.Add(key);
                    if (!overlapping.Contains(key))
                    {
                        started.Add(new[] { i, j });
                    }
                }
            }
            overlapping = now;

            // Only Enter messages go out. Unity also sends OnTriggerStay, OnTriggerExit,
            // OnCollisionStay and OnCollisionExit, which nothing here sends.
            foreach (int[] pair in started)
            {
                BoxCollider a = colliders[pair[0]];
                BoxCollider b = colliders[pair[1]];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, bodies[pair[0]], "OnTriggerEnter", b);
                    Send(b, bodies[pair[1]], "OnTriggerEnter", a);
                }
                else
                {
                    Vector3 point = Contact(boxes[pair[0]], boxes[pair[1]]);
                    Send(a, bodies[pair[0]], "OnCollisionEnter", new Collision(b, bodies[pair[1]], point));
                    Send(b, bodies[pair[1]], "OnCollisionEnter", new Collision(a, bodies[pair[0]], point));
                }
            }
        }

        // Between the larger box's point nearest the smaller one's centre and the smaller box's point nearest that.
        private static Vector3 Contact(ColliderBox a, ColliderBox b)
        {
            ColliderBox small = a.radius <= b.radius ? a : b;
            ColliderBox large = a.radius <= b.radius ? b : a;
            Vector3 onLarge = large.ClosestPoint(small.center);
            return (onLarge + small.ClosestPoint(onLarge)) * 0.5f;
        }

        private static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        // To the collider's object and, when it is another one, to the object of its Rigidbody.
        private static void Send(Collider collider, Rigidbody body, string method, object argument)
        {
            if (collider == null)
            {
                return;
            }
            GameObject go = collider.gameObject;
            Engine.Send(go, method, argument);
            if (body != null && body.gameObject != go)
            {
                Engine.Send(body.gameObject, method, argument);
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        private readonly Rigidbody rigidbody;

        internal Collision(Collider collider, Rigidbody rigidbody, Vector3 point)
        {
            this.collider = collider;
            this.rigidbody = rigidbody;
            // There is always a single contact holding only a point, whereas Unity gives each
            // contact a normal as well.
            contacts = new[] { new ContactPoint { point = point } };
        }

        // As Unity: the Rigidbody's transform when the other collider has one, else the collider's.
        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider.transform; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }
}
