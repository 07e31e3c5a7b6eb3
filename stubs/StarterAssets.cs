// Plain stand-in for the Starter Assets first-person controller package: while enabled it walks
// the CharacterController by the Move action and turns by the Look action, yaw on the body and
// pitch on the camera target. It is not the package: it holds only what the game's scripts call.
using UnityEngine;
using UnityEngine.InputSystem;

namespace StarterAssets
{
    public class StarterAssetsInputs : MonoBehaviour
    {
        public bool sprint;
        public bool crouch;
    }

    public class FirstPersonController : MonoBehaviour
    {
        public GameObject CinemachineCameraTarget;
        public float MoveSpeed = 4f;
        public float SprintSpeed = 6f;
        public float RotationSpeed = 1f;
        public float Gravity = -15f;

        CharacterController controller;
        PlayerInput playerInput;
        StarterAssetsInputs inputs;
        float pitch;
        float verticalVelocity;

        void Start()
        {
            controller = GetComponent<CharacterController>();
            playerInput = GetComponent<PlayerInput>();
            inputs = GetComponent<StarterAssetsInputs>();
        }

        void Update()
        {
            Vector2 look = playerInput.actions["Look"].ReadValue<Vector2>();
            if (look.sqrMagnitude > 0f)
            {
                pitch = Mathf.Clamp(pitch - look.y * RotationSpeed, -90f, 90f);
                CinemachineCameraTarget.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
                transform.Rotate(Vector3.up, look.x * RotationSpeed);
            }

            Vector2 move = playerInput.actions["Move"].ReadValue<Vector2>();
            float speed = inputs != null && inputs.sprint ? SprintSpeed : MoveSpeed;
            Vector3 direction = (transform.right * move.x + transform.forward * move.y).normalized;
            verticalVelocity = controller.isGrounded ? 0f : verticalVelocity + Gravity * Time.deltaTime;
            controller.Move(direction * (speed * Time.deltaTime) + Vector3.up * (verticalVelocity * Time.deltaTime));
        }
    }
}
