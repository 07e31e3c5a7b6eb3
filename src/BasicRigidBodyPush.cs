/*
 * Lets a CharacterController shove the non-kinematic rigidbodies it walks into when canPush is
 * set, applying a horizontal impulse scaled by strength.
 */
using UnityEngine;

public class BasicRigidBodyPush : MonoBehaviour
{
    public LayerMask pushLayers;
    public bool canPush;

    [Range(0.5f, 5f)] public float strength = 1.1f;

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (canPush)
            PushRigidBodies(hit);
    }

    private void PushRigidBodies(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        if (body == null || body.isKinematic)
            return;

        // Layer bit test: a body on layer 8 checks bit 256 of pushLayers.
        if (((1 << body.gameObject.layer) & pushLayers.value) == 0)
            return;

        // Skips hits while moving mostly downward, such as landing on a body.
        if (hit.moveDirection.y < -0.3f)
            return;

        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0.0f, hit.moveDirection.z);
        body.AddForce(pushDir * strength, ForceMode.Impulse);
    }
}
