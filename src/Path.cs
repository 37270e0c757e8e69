/*
 * Patrols the motor's character through the positions of this object's children, in child order,
 * looping back to the first. It switches to attacking when the Player-tagged object is within
 * range on the horizontal plane, and returns to patrol once it leaves. Node positions are read
 * once in Start; later child movement is ignored. motor must be assigned before OnEnable runs.
 */
using UnityEngine;

public class Path : MonoBehaviour
{
    public MotorBehaviour motor;
    /// <summary>
    /// Starts true so the first Update sends the character to node 0.
    /// </summary>
    bool hasReached = true;
    
    public float range = 2f;

    enum states
    {
        patrol,
        attack
    }

    states state = states.patrol;

    CharacterStats charStats;
    Interactable player;
    Vector3[] nodes;

    int index = 0;


    private void OnEnable()
    {
        charStats = motor.GetComponent<CharacterStats>();
        charStats.onDeathEvent += OnCharDeath;
    }

    private void OnDisable()
    {
        charStats.onDeathEvent -= OnCharDeath;
    }

    void Start()
    {
        // At least one child is expected, since patrol reads nodes[index-1].
        nodes = new Vector3[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            nodes[i] = this.transform.GetChild(i).position;
        }
        player = GameObject.FindWithTag("Player").GetComponent<Interactable>();
    }

    void Update()
    {
        if (state == states.patrol)
        {
            if (hasReached == true)
            {

                if (index >= nodes.Length)
                {
                    index = 0;
                }

                motor.SetDestination(nodes[index]);

                // index now points one past the current goal, which is why the goal is read at
                // index-1. With 3 nodes, after heading to node 2 index is 3, and the next arrival
                // wraps it to 0.
                index += 1;
                hasReached = false;
                Debug.Log(hasReached);
            }

            Vector3 currentPosNoY = new Vector3(motor.transform.position.x, 0, motor.transform.position.z);
            Vector3 playerPosNoY = new Vector3(player.transform.position.x, 0, player.transform.position.z);

            Vector3 currentGoalPos = new Vector3(nodes[index-1].x, 0, nodes[index-1].z);


            // Arrival counts within 0.25 horizontally, ignoring height differences.
            if (Vector3.Distance(currentPosNoY, currentGoalPos) < 0.25f)
            {
                hasReached = true;
            }

            if (Vector3.Distance(currentPosNoY, playerPosNoY) < range)
            {
                // Setting the destination to its own position halts the agent before combat.
                this.motor.SetDestination(this.motor.transform.position);
                motor.interactable = player;
                state = states.attack;
            }
        }

        if (state == states.attack)
        {
            // Called every frame while attacking, which keeps MotorBehaviour chasing and attacking
            // the player.
            motor.focus(player);

            Vector3 currentPosNoY = new Vector3(motor.transform.position.x, 0, motor.transform.position.z);
            Vector3 playerPosNoY = new Vector3(player.transform.position.x, 0, player.transform.position.z);

            if (Vector3.Distance(currentPosNoY, playerPosNoY) >= range)
            {
                motor.defocus();
                // Patrol resumes at the stored index, not at node 0.
                hasReached = true;
                state = states.patrol;
            }
        }

    }

    void OnDrawGizmos()
    {
        Vector3 first = this.transform.GetChild(0).position;
        Vector3 prev = first;

        foreach(Transform child in this.gameObject.transform)
        {
            Gizmos.DrawSphere(child.position, 0.1f);
            Gizmos.DrawLine(child.position, prev);
            prev = child.position;
        }

        // Closes the loop from the last child back to the first.
        Gizmos.DrawLine(prev, first);
    }

    /// <summary>
    /// Destroys this path object when the watched character dies.
    /// </summary>
    void OnCharDeath()
    {
        Destroy(gameObject);
    }

}
