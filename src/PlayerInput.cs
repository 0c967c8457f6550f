/*
 * Drives the player's CharacterController from input and handles obstacle hits. Move forwards
 * input only during GameState.Gameplay and stops the character otherwise. Touching an
 * Obstacle-tagged trigger makes the character fall and stops camera tracking; three seconds later
 * it revives, tracking resumes, and further hits are ignored for another three seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerInput : MonoBehaviour
{
    CharacterController characterController;
    bool invulnerability;
    SkinnedMeshRenderer meshRenderer;
    Coroutine returnToTrack;

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        gameObject.name = PlayerPrefs.GetString("playerName", "New Player");
    }

    public void Move(bool value)
    {
        if(GameManager.instance.gameState != GameManager.GameState.Gameplay)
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
            CameraController.instance.StopTracking();
            // Restarting the recovery timer keeps a single pending revive, so repeated hits delay
            // it rather than stacking revives.
            if (returnToTrack != null)
            {
                StopCoroutine(returnToTrack);
            }
            returnToTrack = StartCoroutine(ReturnToTrack());
        }
    }

    IEnumerator ReturnToTrack()
    {
        yield return new WaitForSeconds(3f);

        // Started before reviving so the character is already protected when it returns to the
        // track.
        StartCoroutine(InvulnerabilityEffect());
        characterController.Revive();
        CameraController.instance.StartTracking();
    }

    IEnumerator InvulnerabilityEffect()
    {
        invulnerability = true;

        yield return new WaitForSeconds(3f);

        invulnerability = false;
    }

}
