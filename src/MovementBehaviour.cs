/*
 * Turns mouse clicks into movement for the player. A right click over the world drops focus and
 * walks to the raycast hit point. A left click on an Interactable focuses it through
 * MotorBehaviour. Clicks over UI elements are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MovementBehaviour : MonoBehaviour
{
    public Camera cam = null;

    MotorBehaviour motor;

    void Start()
    {
        motor = GetComponent<MotorBehaviour>();
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        //ON CLICK TO NAVIGATE
        {
            if (EventSystem.current.IsPointerOverGameObject() == false)
            {
                // Focus is dropped even when the ray hits nothing, so a miss still stops any
                // chase.
                motor.defocus();
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    motor.SetDestination(hit.point);
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        //ON CLICK TO INTERACT
        {
            if (EventSystem.current.IsPointerOverGameObject() == false)
            {
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    //CHECK IF OBJECT IS "INTERACTABLE"
                    if (hit.transform.gameObject.GetComponent<Interactable>() != null)
                    {
                        // Clearing the old focus first removes its death listener before the new
                        // target is set.
                        if (motor.queryFocus())
                        {
                            motor.defocus();
                        }
                        motor.focus(hit.transform.gameObject.GetComponent<Interactable>());
                    }
                }
            }
        }
    }
}
