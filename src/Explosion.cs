/*
 * Applies a one-time explosion force on Start to every rigidbody whose collider lies within radius
 * of this object.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public float radius = 5.0F;
    public float power = 10.0F;

    private void Start()
    {
        // Applies an explosion force to all nearby rigidbodies
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            // Colliders without a Rigidbody are skipped; the 3.0 upwards modifier gives the push
            // an upward lift.
            if (rb != null)
                rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
        }
    }
}
