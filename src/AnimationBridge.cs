/*
 * Relays animation events from a child object up to the nearest parent MotorBehaviour or JukeBox,
 * and does nothing when neither is found.
 */
using UnityEngine;

public class AnimationBridge : MonoBehaviour
{
    public void damageEvent()
    {
       MotorBehaviour motor =  this.gameObject.GetComponentInParent<MotorBehaviour>();
      if(motor != null)
        {
            motor.damageEvent();
        }
    }

    public void audioCall(string ident)
    {
        JukeBox jukeBox = this.gameObject.GetComponentInParent<JukeBox>();
        if(jukeBox != null)
        {
            jukeBox.audioCall(ident);
        }
    }
}
