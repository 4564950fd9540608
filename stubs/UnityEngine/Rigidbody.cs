// Stand-in for UnityEngine.Rigidbody (Unity 5): gravity and explosion impulses move its transform each Physics step; no collision response.

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        // Unity's default ForceMode.Force for one physics step on a 1 kg body: the velocity changes by force * step,
        // falling off linearly to nothing at the radius (no falloff when the radius is 0).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            if (isKinematic)
            {
                return;
            }
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            float falloff = 1f;
            if (explosionRadius > 0f)
            {
                if (distance > explosionRadius)
                {
                    return;
                }
                falloff = 1f - distance / explosionRadius;
            }
            Vector3 direction = distance > 1e-5f ? away / distance : Vector3.up;
            velocity += direction * (explosionForce * falloff * Time.deltaTime);
        }

        internal void Step(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            // Every non-kinematic body falls here; Unity lets useGravity turn this off.
            velocity += Physics.gravity * deltaTime;
            transform.position += velocity * deltaTime;
        }
    }
}
