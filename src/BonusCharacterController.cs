/*
 * Singleton that spawns the bonus characters as its children on Awake and registers each one in
 * the list and the Cinemachine target group. Move commands go out to every character in the list,
 * and BonusCharacter removes entries from both the list and the group as characters fall.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class BonusCharacterController : MonoBehaviour
{
    public static BonusCharacterController instance;
    public CinemachineTargetGroup targetGroup;
    [SerializeField]
    private GameObject bonusCharacterPrefab;
    [SerializeField]
    private Transform[] spawnPoints;

    /// <summary>
    /// Must not exceed the length of spawnPoints, because clone i takes spawnPoints[i] as its
    /// offset.
    /// </summary>
    public int characters = 20;
    public List<BonusCharacter> bonusCharacters = new List<BonusCharacter>();

    private void Awake()
    {
        instance = this;
        // The group is found by searching the scene, which replaces any value set in the
        // Inspector.
        targetGroup = FindObjectOfType<CinemachineTargetGroup>();
        SpawnCharacters();
    }

    private void SpawnCharacters()
    {
        for (int i = 0; i < characters; i++)
        {
            GameObject clone = Instantiate(bonusCharacterPrefab,transform);
            bonusCharacters.Add(clone.GetComponent<BonusCharacter>());
            targetGroup.AddMember(clone.transform, 1, 4);
            clone.GetComponent<CharacterController>().offset = spawnPoints[i].localPosition;
        }
    }

    public void Move(bool value)
    {
        foreach (var character in bonusCharacters)
        {
            character.Move(value);
        }
    }

    public void ChangeCameraTarget()
    {
        if (bonusCharacters.Count <= 0)
        {
            GameManager.instance.StartGameOver();
            return;
        }

        // Targets the middle entry by integer division, so with 5 characters left, index 2 is
        // followed.
        CameraController.instance.SetTarget(bonusCharacters[bonusCharacters.Count / 2].transform);
    }
}
