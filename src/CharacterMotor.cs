/*
 * Adds nothing to MotorBehaviour and uses its behaviour unchanged.
 */
using UnityEngine;

public class CharacterMotor : MotorBehaviour
{
    

}
