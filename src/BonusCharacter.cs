/*
 * Passes move or stop commands to this character's controller, stopping it whenever the game is
 * not in gameplay. On an obstacle hit it makes the character fall and removes it from the shared
 * bonus-character list and camera target group, and losing the last one starts game over.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusCharacter : MonoBehaviour
{
    private CharacterController characterController;

    /// <summary>
    /// While true, obstacle hits are ignored.
    /// </summary>
    private bool invulnerability = false;
    private SkinnedMeshRenderer meshRenderer;

    private void Awake()
    {
        characterController = GetComponent<CharacterController>();
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    public void Move(bool value)
    {
        // The game-state check comes first, so passing true cannot restart movement outside
        // gameplay.
        if (GameManager.instance.gameState != GameManager.GameState.Gameplay)
        {
            characterController.Stop();
            return;
        }

        if (value)
        {
            characterController.Move();
        }
        else
        {
            characterController.Stop();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle" && !invulnerability)
        {
            characterController.Fall();
            BonusCharacterController.instance.bonusCharacters.Remove(this);
            BonusCharacterController.instance.targetGroup.RemoveMember(transform);
            if (BonusCharacterController.instance.bonusCharacters.Count <= 0)
            {
                GameManager.instance.StartGameOver();
            }
        }
    }
}
