/*
 * Each LateUpdate turns the object either to point its forward axis at the main camera or to share
 * the camera's forward direction.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public enum BillboardType { LookAtCamera, CameraForward }

    [SerializeField] private BillboardType billboardType;

    void LateUpdate()
    {
        switch (billboardType)
        {
            case BillboardType.LookAtCamera:
                transform.LookAt(Camera.main.transform.position, Vector3.up);
                return;

            case BillboardType.CameraForward:
                transform.forward = Camera.main.transform.forward;
                return;
        }
    }
}
