/*
 * Reads EnemyChase on this object and forwards walk and run flags to the GuardAnimation on the
 * assigned guard object. PlayerCaught stops the chase logic and starts the attack.
 */
using UnityEngine;

/// <summary>
/// Maps EnemyChase state to walk and run animation each frame and runs the caught sequence.
/// </summary>
public class GuardController : MonoBehaviour
{
    private GuardAnimation guardAnimation;

    [SerializeField] public string gameOverScene = "Results";

    private EnemyChase enemyChase;
    private Player player;

    [SerializeField] private GameObject guard;
    
    void Awake()
    {
        enemyChase = GetComponent<EnemyChase>();
        // guard must be assigned in the Inspector, since its GuardAnimation is fetched here.
        guardAnimation = guard.GetComponent<GuardAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckGuardCondition();
    }
    
    void CheckGuardCondition()
    {
        if (enemyChase == null)
        {
            return;
        }
        bool shouldWalk = enemyChase.state == EnemyChase.State.PATROL || enemyChase.state == EnemyChase.State.SEARCH;

        bool shouldRun =
            enemyChase.state == EnemyChase.State.CHASE;

        // Walking stays on in PATROL and SEARCH even when stopped, and in CHASE whenever the agent
        // moves faster than 0.1. A chasing guard can therefore have both walk and run set.
        if (enemyChase.agent.velocity.magnitude > 0.1f || shouldWalk)
        {
            guardAnimation.GuardWalk();
        }
        else{
            guardAnimation.StopGuardWalk();
        }
        if (shouldRun) guardAnimation.GuardRun();
        else guardAnimation.StopGuardRun();
    }


    public void PlayerCaught()
    {
        // canAct is cleared first so EnemyChase holds the agent still while the attack and fade
        // play.
        enemyChase.canAct = false;
        guardAnimation.GuardAttack();
    }
    
}
