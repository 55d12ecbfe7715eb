/*
 * Builds a hinged chain from this object's children at Start, hanging from a kinematic Rigidbody
 * on the parent.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    Rigidbody rBody;

    // Use this for initialization
    void Start ()
    {
        gameObject.AddComponent<Rigidbody>();
        rBody = gameObject.GetComponent<Rigidbody>();
        rBody.isKinematic = true;

        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform childObj = transform.GetChild(i);

            childObj.gameObject.AddComponent<HingeJoint>();
            HingeJoint joint = childObj.gameObject.GetComponent<HingeJoint>();

            // Child 0 hangs from the parent, and each later child hangs from the one before it,
            // whose Rigidbody was added along with its HingeJoint on the previous pass.
            joint.connectedBody = (i == 0) ? rBody : transform.GetChild(i -1).GetComponent<Rigidbody>();
            joint.useSpring = true;
        }
    }
}
