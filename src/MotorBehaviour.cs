/*
 * Moves a NavMeshAgent character toward whatever Interactable it has in focus. When that target
 * carries targetTag, it turns to face it, attacks it in range, and listens for its death. Each
 * attack plays a random clip from the current set, which is swapped into an
 * AnimatorOverrideController in place of hotSwapAttakAnim. Start fills agent, anim and charStats
 * and must run before Update. Weapon changes arrive through charStats.refreshEquipmentEvent and
 * change range and clips only on the Player-tagged object. damageEvent passes damage from this
 * character to the focused object's CharacterStats.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;


public class MotorBehaviour : MonoBehaviour
{
    public string targetTag;

    NavMeshAgent agent = null;
    public CharacterStats charStats;

    bool hasFocus = false;
    public Interactable interactable;
    /// <summary>
    /// Seconds after the last attack before inAction is cleared, unless the character starts moving
    /// first.
    /// </summary>
    protected float inFightCd = 3.0f;
    public float currentRange = 1.5f;

    Item currentWeapon = null;
    /// <summary>
    /// Time when the current attack clip ends; until then hasAttacked stays true and attack() does
    /// nothing.
    /// </summary>
    float timeStamp = 0;
    bool hasAttacked;

    Animator anim;

    public AnimationClip hotSwapAttakAnim;
    public AnimationClip[] defaultAttackAnimSet;
    AnimationClip[] currentAttackAnimSet;
    AnimatorOverrideController animationOverrideController;

    protected float lastAttackTime;


    /// <summary>
    /// Only logs when a required component or the default clip set is missing; execution goes on
    /// regardless.
    /// </summary>
    private void Awake()
    {
        if (GetComponent<NavMeshAgent>() == null || GetComponent<CharacterStats>() == null || GetComponentInChildren<Animator>() == null || defaultAttackAnimSet == null)
        {
            Debug.Log("Check pre-runtime variables for missing variables.");
        }

    }

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        charStats = GetComponent<CharacterStats>();
        anim = GetComponentInChildren<Animator>();
        charStats.refreshEquipmentEvent += toChangeEquipment;


        currentAttackAnimSet = defaultAttackAnimSet;

        // Wrapping the base controller lets attack() replace hotSwapAttakAnim's clip on each swing
        // without changing the shared controller asset.
        animationOverrideController = new AnimatorOverrideController(anim.runtimeAnimatorController);
        anim.runtimeAnimatorController = animationOverrideController;
    }

    void Update()
    {
        if (timeStamp <= Time.time)
        {
            hasAttacked = false;
        }

        // Fraction of top speed, e.g. velocity 1.75 with speed 3.5 gives 0.5.
        float speedPercent = agent.velocity.magnitude/agent.speed;

        anim.SetFloat("speedPercent", speedPercent, 0.075f, Time.deltaTime);

        // Combat pose ends 3 s after the last attack, or as soon as speed passes 10% of maximum.
        if (Time.time > lastAttackTime + inFightCd || speedPercent > 0.1f)
        {
            anim.SetBool("inAction", false);
        }

        if (hasFocus)
        {

            // Runs every frame while focused, so the destination follows a moving target; the
            // half-second wait inside does not delay the next call.
            StartCoroutine(SetInteractionDestination(interactable.getInteractPosition()));
        
        }

        if (hasFocus == true && interactable.tag == targetTag)
        {
            // One subscription a target; defocus takes it back.
            interactable.GetComponent<CharacterStats>().onDeathEvent -= onTargetDeath;
            interactable.GetComponent<CharacterStats>().onDeathEvent += onTargetDeath;
            // Turning starts 0.25 beyond attack range. With currentRange 1.5 it turns within 1.75,
            // and it attacks within 1.5 once nearly stopped. focus() sets stoppingDistance to
            // 1.25, so the agent halts inside that range.
            if (Vector3.Distance(interactable.transform.position, transform.position) <= currentRange + 0.25f)
            {
                StartCoroutine(lookAt(interactable.transform.position));

            }
            if (Vector3.Distance(interactable.transform.position, transform.position) <= currentRange && speedPercent < 0.05f)
            {
                attack();
            }
        }


        // Calls weaponRoll when nothing is in hand during combat, or when nothing is on the back
        // outside it.
        if (anim.GetBool("inAction") == true)
        {
            if (charStats.inHand == null)
            {
                charStats.weaponRoll();
            }
        }
        else
        {
            if (charStats.onBack == null)
            {
                charStats.weaponRoll();
            }
        }
    }

    public Interactable queryFocus()
    {
        if (interactable != null)
        {
            return interactable;
        }
        return null;
    }

    /// <summary>
    /// For a targetTag object, stoppingDistance goes 0.25 below range so the agent stops close
    /// enough to attack. For other objects it keeps its current value, which is 0 after defocus.
    /// </summary>
    public void focus(Interactable obj)
    {
        if (obj.transform.gameObject.tag == targetTag)
        {
            agent.stoppingDistance = currentRange - 0.25f;
        }
        hasFocus = true;
        interactable = obj;
    }

    /// <summary>
    /// Removes the death listener before dropping the reference, since the target may outlive this
    /// focus.
    /// </summary>
    public void defocus()
    {
        if (interactable != null && interactable.GetComponent<CharacterStats>() != null)
        {
            interactable.GetComponent<CharacterStats>().onDeathEvent -= onTargetDeath;
        }
        agent.stoppingDistance = 0f;
        hasFocus = false;
        interactable = null;
    }

    /// <summary>
    /// Each call turns 12.5% of the remaining angle; Update starts it every frame to give a smooth
    /// turn. Height is ignored.
    /// </summary>
    IEnumerator lookAt(Vector3 enemyPos)
    {
        Vector3 direction = enemyPos - transform.position;
        direction.y = 0;

        Quaternion targetRot = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, 0.125f);
        yield return null;

    }

    IEnumerator SetInteractionDestination(Vector3 destination)
    {
        SetDestination(destination);
        yield return new WaitForSecondsRealtime(0.5f);

    }

    public void SetDestination(Vector3 destination)
    {
        agent.SetDestination(destination);
    }

    void attack()
    {
        if (hasAttacked == false)
        {
            anim.SetTrigger("attack");

            // The int overload excludes the maximum, so the index runs from 0 to Length-1.
            int randomAttackIndex = Random.Range(0, currentAttackAnimSet.Length);

            animationOverrideController[hotSwapAttakAnim] = currentAttackAnimSet[randomAttackIndex];

            // A 1.2 s clip started at t=10 blocks the next attack until t=11.2.
            timeStamp = Time.time + currentAttackAnimSet[randomAttackIndex].length;
            hasAttacked = true;

            anim.SetBool("inAction", true);

            lastAttackTime = Time.time;
        }
    }

    /// <summary>
    /// Reads CharacterStats from the focused object each time; it does nothing when focus is empty.
    /// </summary>
    public void damageEvent()
    {
        if (interactable != null)
        {
            CharacterStats enemyCharStats = interactable.GetComponent<CharacterStats>();
            charStats.outDamage(enemyCharStats);
        }
    }

    /// <summary>
    /// Only the Player-tagged character changes range and clips. With no weapon, range becomes 1,
    /// not the field's initial 1.5.
    /// </summary>
    void toChangeEquipment(Item weapon)
    {
        if (gameObject.tag == "Player")
        {
            if (weapon != null)
            {
                currentRange = weapon.WeaponStats.range;
                currentAttackAnimSet = weapon.WeaponStats.clips;
            }
            else
            {
                currentRange = 1f;
                currentAttackAnimSet = defaultAttackAnimSet;
            }
        }
    }

    /// <summary>
    /// Unsubscribes from the dead target, which is the focused one, drops focus and plays this
    /// character's onDeath trigger.
    /// </summary>
    void onTargetDeath()
    {
        if(anim != null)
        {
            interactable.GetComponent<CharacterStats>().onDeathEvent -= onTargetDeath;
            hasFocus = false;
            anim.SetTrigger("onDeath");
        }
    }
}
