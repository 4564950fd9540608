// Stand-in for UnityEngine.NavMeshAgent (Unity 5): moves straight toward its destination each Physics step; there is no navmesh.

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        private Vector3 target;
        private bool hasTarget;

        /// <summary>
        /// Always true here, whereas Unity returns false when the destination cannot be requested,
        /// as when the agent is off a navmesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            return true;
        }

        internal void Step(float deltaTime)
        {
            if (!hasTarget)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = new Vector3(target.x - position.x, 0f, target.z - position.z);
            float distance = toTarget.magnitude;
            if (distance < 1e-5f)
            {
                return;
            }
            transform.rotation = Quaternion.LookRotation(toTarget);
            float step = speed * deltaTime;
            if (step >= distance)
            {
                transform.position = position + toTarget;
            }
            else
            {
                transform.position = position + toTarget * (step / distance);
            }
        }
    }
}
