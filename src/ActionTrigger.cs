/*
 * Reacts to characters entering this trigger collider, once per character. A jump trigger starts a
 * jump animation chosen at random, and a ladder trigger switches the ladder animation on or off
 * and sets the speed limit, depending on whether it is the exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionTrigger : MonoBehaviour
{
    public enum TriggerType
    {
        Jump,
        Ladder
    }

    public TriggerType triggerType;
    public bool isExit;

    private List<CharacterController> pastCharacters = new List<CharacterController>();

    private void OnTriggerEnter(Collider other)
    {
        CharacterController controller = other.GetComponent<CharacterController>();

        // Each controller is recorded on its first entry, so re-entering the same trigger does
        // nothing.
        if (pastCharacters.Contains(controller)) return;
        pastCharacters.Add(controller);

        if (controller != null)
        {
            switch (triggerType)
            {
                case TriggerType.Jump:
                    controller.Move();
                    controller.SwitchControll(0);
                    // The integer overload of Range excludes its upper bound, so the jump ID is 0
                    // to 4.
                    int randomJump = Random.Range(0, 5);
                    controller.anim.SetInteger("Jump ID", randomJump);
                    controller.anim.SetTrigger("Jump");
                    break;
                case TriggerType.Ladder:
                    // An entry trigger slows the character to a 0.4 speed limit, and the exit
                    // trigger puts it back to 1.
                    if (isExit)
                    {
                        controller.anim.SetBool("On Ladder", false);
                        controller.SpeedLimit(1f);
                    }
                    else
                    {
                        controller.anim.SetBool("On Ladder", true);
                        controller.SpeedLimit(0.4f);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
