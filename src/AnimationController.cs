/*
 * Polls input each frame and sets the matching bool on this object's Animator. A Walk press sets
 * walking, Walk held with Shift sets running, a Jump press sets jumping and the C key sets
 * crouching.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    Animator player_animator;

    /// <summary>
    /// These strings must match the Animator's parameter names exactly.
    /// </summary>
    const string walking = "IsWalking";
    const string running = "IsRunning";
    const string jumping = "IsJumping";
    const string crouching = "IsCrouching";

    void Start()
    {
        player_animator = GetComponent<Animator>();
    }

    void Update()
    {
        PlayerWalkAnim();
        PlayerRunAnim();
        PlayerJumpAnim();
        PlayerCrouchAnim();
    }

    private void PlayerWalkAnim()
    {
        // GetButtonDown is true only on the frame the button goes down, so holding Walk sets the
        // bool once.
        if(Input.GetButtonDown("Walk"))
        {
            player_animator.SetBool(walking, true);
        }
    }

    private void PlayerRunAnim()
    {
        if (Input.GetButton("Walk"))
        {
            // Running needs Walk and Shift both held, whichever was pressed first.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                player_animator.SetBool(running, true);
            }
        }
    }

    private void PlayerJumpAnim()
    {
        if (Input.GetButtonDown("Jump"))
        {
            player_animator.SetBool(jumping, true);
        }
    }

    private void PlayerCrouchAnim()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            player_animator.SetBool(crouching, true);
        }
    }
}
