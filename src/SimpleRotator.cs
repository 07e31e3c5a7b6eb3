/*
 * Spins the object each frame around a chosen local axis; any unlisted enum value falls back to Y.
 */
using UnityEngine;

public class SimpleRotator : MonoBehaviour
{
    [Header("Attributes")]
    [Tooltip("The axis to rotate around")]
    [SerializeField] private RotationAxis axis = RotationAxis.Y;

    [Tooltip("Rotation speed in degrees per second")]
    [SerializeField] private float speed = 90f;

    protected enum RotationAxis { X, Y, Z }

    void Update()
    {
        Vector3 rotateAxis = GetRotationAxis();
        // Scaling by deltaTime keeps the rate in degrees per second: at speed 90 and 60 frames per
        // second, each frame turns 1.5 degrees.
        transform.Rotate(rotateAxis, speed * Time.deltaTime);
    }

    private Vector3 GetRotationAxis()
    {
        return axis switch
        {
            RotationAxis.X => Vector3.right,
            RotationAxis.Y => Vector3.up,
            RotationAxis.Z => Vector3.forward,
            _ => Vector3.up
        };
    }
}
