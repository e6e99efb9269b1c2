// Stand-in for Unity's physics (UnityEngine.Physics): there is no physics engine, so a ray hits nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform;
        public Vector2 textureCoord;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision { }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }
    }
}
