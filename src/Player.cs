/*
 * Handles the first-person player's own input and the caught sequence. Escape toggles pause
 * through the GameManager. The Interact action casts a ray from the camera root and calls
 * OnInteract on an InteractableObject it hits. Entering a trigger that carries EnemyChase and
 * GuardController disables movement and look, tells the guard, and sets catchInProgress. From then
 * on, each Update refreshes the current yaw and pitch and turns the body and camera toward the
 * guard at a capped rate.
 */
using StarterAssets;
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : MonoBehaviour
{
    [SerializeField]
    private float interactDistance = 3f;

    [SerializeField] private Transform playerCameraRoot;

    [SerializeField] private float caughtTurnSpeed;

    private FirstPersonController fpc;
    private PlayerInput playerControls;

    private GuardController guardController;
    private bool catchInProgress = false;

    /// <summary>
    /// The current body yaw and camera-root pitch in radians, wrapped to -pi..pi and refreshed
    /// every Update.
    /// </summary>
    private float currentYRotationInRads;
    private float currentXRotationInRads;

    private void Awake()
    {
        playerControls = GetComponent<PlayerInput>();
        fpc = GetComponent<FirstPersonController>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsGamePaused())
            {
                Singleton<GameManager>.Instance.pauseMenu.ResumeGame();
            }
            else
            {
                Singleton<GameManager>.Instance.pauseMenu.PauseGame();
            }
        }

        // eulerAngles reports 0..360 degrees. Wrapping turns 350 degrees (6.11 rad) into -0.17
        // rad, so the difference to a target takes the short way round.
        currentYRotationInRads = SimplifyRadiansToRange((transform.eulerAngles.y * Mathf.Deg2Rad));
        currentXRotationInRads = SimplifyRadiansToRange((playerCameraRoot.eulerAngles.x * Mathf.Deg2Rad));

        if (catchInProgress)
        {
            TurnTowardGuard();
        }
    }

    private void TurnTowardGuard()
    {
        transform.rotation = GetLookDirectionOfPlayer(guardController.gameObject.transform.position - transform.position);
        // Pitch takes the drop from the camera target to the guard as y (positive looks down)
        // over the flat distance as z.
        Vector3 toGuard = guardController.gameObject.transform.position - fpc.CinemachineCameraTarget.transform.position;
        fpc.CinemachineCameraTarget.transform.localRotation = GetPlayerCameraPitch(new Vector3(0f, -toGuard.y, new Vector3(toGuard.x, 0f, toGuard.z).magnitude));
    }

    public void EnableMovementAndJump()
    {
        playerControls.actions["Move"].Enable();
        playerControls.actions["Jump"].Enable();
    }

    public void EnableMouseLook()
    {
        playerControls.actions["Look"].Enable();
    }

    public void DisableMovementAndJump()
    {
        playerControls.actions["Move"].Disable();
        playerControls.actions["Jump"].Disable();
    }

    public void DisableMouseLook()
    {
        playerControls.actions["Look"].Disable();
    }

    /// <summary>
    /// The handler is added on enable and removed on disable, so a disabled player ignores
    /// Interact. Awake runs first, so playerControls is already set here.
    /// </summary>
    private void OnEnable()
    {
        playerControls.actions["Interact"].performed += TryInteract;
    }

    private void OnDisable()
    {
        playerControls.actions["Interact"].performed -= TryInteract;
    }

    private void TryInteract(InputAction.CallbackContext cbContext)
    {
        Ray pickRay = new Ray(playerCameraRoot.position, playerCameraRoot.forward);
        // Only the first collider within interactDistance counts. If it lacks InteractableObject,
        // nothing happens even when one lies behind it.
        if (Physics.Raycast(pickRay, out RaycastHit hit, interactDistance))
        {
            Debug.DrawLine(pickRay.origin, hit.point, Color.green);
            if (hit.collider.TryGetComponent(out InteractableObject interactable))
            {
                interactable.OnInteract();
            }
        }
        else
        {
            Debug.DrawLine(pickRay.origin, pickRay.origin + pickRay.direction * interactDistance, Color.red);
        }
    }

    private void OnTriggerEnter(Collider other)
    {        
        if (other.gameObject.TryGetComponent<EnemyChase>(out EnemyChase enemyChase))
        {
            guardController = other.gameObject.GetComponent<GuardController>();

            if (guardController != null)
            {
                catchInProgress = true;
                DisableMovementAndJump();
                DisableMouseLook();
                guardController.PlayerCaught();
            }
        }
    }

    private Quaternion GetLookDirectionOfPlayer(Vector3 directionToLook)
    {
        // caughtTurnSpeed is in radians per second, since it is compared with radian angles. The
        // yaw target atan2(x, z) is measured from +Z toward +X. With speed 3 and 0.02 s frames the
        // cap is 0.06 rad, so a target 1 rad away turns 0.06 rad this frame, while one 0.04 rad
        // away is reached exactly.
        float maxRotationThisFrame = caughtTurnSpeed * Time.deltaTime;
        float directionToTurnInRad = SimplifyRadiansToRange(Mathf.Atan2(directionToLook.x,directionToLook.z));
        float angleBetween = SimplifyRadiansToRange(directionToTurnInRad - currentYRotationInRads);

        if (Mathf.Abs(angleBetween) <= maxRotationThisFrame)
        {
            return Quaternion.Euler(0,((currentYRotationInRads + angleBetween) * Mathf.Rad2Deg), 0);
        }

        return Quaternion.Euler(0, ((currentYRotationInRads + (Mathf.Sign(angleBetween) * maxRotationThisFrame))*Mathf.Rad2Deg), 0);
    }

    private Quaternion GetPlayerCameraPitch(Vector3 Lookpoint)
    {
        float maxRotationThisFrame = caughtTurnSpeed * Time.deltaTime;
        // atan2(y, z) turns the drop and flat distance packed by TurnTowardGuard into a pitch
        // angle, which is then stepped by the same per-frame cap as the yaw.
        float directionToTurnInRad = SimplifyRadiansToRange(Mathf.Atan2(Lookpoint.y, Lookpoint.z));
        float angleBetween = SimplifyRadiansToRange(directionToTurnInRad - currentXRotationInRads);

        if (Mathf.Abs(angleBetween) <= maxRotationThisFrame)
        {
            return Quaternion.Euler(((currentXRotationInRads + angleBetween) * Mathf.Rad2Deg), 0, 0);
        }

        return Quaternion.Euler(((currentXRotationInRads + (Mathf.Sign(angleBetween) * maxRotationThisFrame)) * Mathf.Rad2Deg), 0, 0);
    }

    /// <summary>
    /// Adds or subtracts whole turns until the angle lies in -pi..pi. For example, 4 rad becomes 4
    /// - 6.28 = -2.28 rad.
    /// </summary>
    private float SimplifyRadiansToRange(float angle)
    {
        while (angle > Mathf.PI) angle -= Mathf.PI * 2;
        while (angle < -Mathf.PI) angle += Mathf.PI * 2;
        return angle;
    }
}
