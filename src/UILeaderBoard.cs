/*
 * Fills the leaderboard on normal levels by spawning one row per slot from GameManager's
 * finishedPlayers, which needs at least as many entries as slots. Places are numbered from 1;
 * bonus levels show nothing.
 */
using UnityEngine;

public class UILeaderBoard : MonoBehaviour
{
    public GameObject leaderInfoPrefab;
    public Transform[] infoPlaces;

    private void Awake()
    {
        if(GameManager.instance.levelType == GameManager.LevelType.Bonus)
        {
            return;
        }

        for (int i = 0; i < infoPlaces.Length; i++)
        {
            UILeaderInfo newInfo = Instantiate(leaderInfoPrefab, infoPlaces[i].transform).GetComponent<UILeaderInfo>();
            bool dead = false;
            bool player = false;

            // The third slot is always shown as eliminated.
            if(i == 2)
            {
                dead = true;
            }
            // The Player tag marks the local player's row for highlighting.
            if(GameManager.instance.finishedPlayers[i].tag == "Player")
            {
                player = true;
            }

            newInfo.SetLeaderInfo(i + 1, GameManager.instance.finishedPlayers[i].name, dead, player);
        }
    }
}
