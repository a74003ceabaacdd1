// Stand-in for Unity 4's UnityEngine: Joint and CharacterJoint (settings only: no joint solver here).
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.up;
    }
}
