using UnityEngine;

/// <summary>
/// Base for world objects the player walks to; Interaction fires every frame while the player
/// focuses this object and stands within radius.
/// </summary>
public class Interactable : MonoBehaviour
{
    public float radius = 0.5f;
    protected GameObject player;
    public Transform interactPosition;

    protected virtual void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    protected virtual void Update()
    {
        if (player != null)
        {
            //get player motor to check whether interactable is the current focus of is
           MotorBehaviour motor = player.GetComponent<MotorBehaviour>();
           if (motor.queryFocus() == this)
            {
          
                //if player in range, call the interaction function
                if (Vector3.Distance(interactPosition.position, player.transform.position) <= radius)
                {
                    Interaction();
                }
            }
        }   
    }

    /// <summary>
    /// Empty by default; subclasses supply the effect.
    /// </summary>
    public virtual void Interaction()
    {

    }

    //getter for the set interaction position
    public Vector3 getInteractPosition()
    {
        return interactPosition.position;
    }

    /// <summary>
    /// Draws the trigger radius in the editor; needs interactPosition assigned.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(interactPosition.position, radius);
    }
}
