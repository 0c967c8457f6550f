/*
 * Routes UI move input to PlayerInput on normal levels or to BonusCharacterController on bonus
 * levels, finding each target by type on first use and reusing the cached reference afterwards.
 */
using UnityEngine;

public class PlayerInputUI : MonoBehaviour
{
    PlayerInput playerInput;
    BonusCharacterController bonusController;

    public void Move(bool value)
    {
        if(GameManager.instance.levelType == GameManager.LevelType.Normal)
        {
            if(playerInput == null)
            {
                playerInput = GameObject.FindObjectOfType<PlayerInput>();
            }
            playerInput.Move(value);
        }
        else
        {
            if(bonusController == null)
            {
                bonusController = GameObject.FindObjectOfType<BonusCharacterController>();
            }
            bonusController.Move(value);
        }
    }
}
