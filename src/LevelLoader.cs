/*
 * Loads scenes behind a transition: every entry point starts LoadWithTransition, which fires the
 * Animator's Load trigger, waits half a second, then loads the scene by build index. LoadGame
 * picks a random bonus scene when the saved player level has passed the level stored at the last
 * bonus, otherwise a random race scene. Callers reach it through the static instance set in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    [System.Serializable]
    public class Range
    {
        public int first;
        public int last;
    }

    public static LevelLoader instance;

    public Range raceScenes;
    public Range bonusScenes;

    Animator anim;
    [HideInInspector]public int selectedLevelID;

    private void Awake()
    {
        instance = this;

        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

    public void LoadLevel(int index)
    {
        StartCoroutine(LoadWithTransition(index));
    }

    public void LoadGame()
    {
        int lastBonusLevel = PlayerPrefs.GetInt("lastBonusLevel", 0);
        int latestLevel = PlayerPrefs.GetInt("playerLevel"); 

        // Bonus only when playerLevel exceeds the level saved at the last bonus, e.g. level 3
        // against stored 0 loads a bonus and stores 3, so the next call at level 3 loads a race.
        if(latestLevel > lastBonusLevel)
        {
            // Load bonus
            int index = Random.Range(bonusScenes.first, bonusScenes.last + 1);
            // The int overload of Random.Range excludes its maximum, so last + 1 keeps last
            // selectable.
            StartCoroutine(LoadWithTransition(index));
            PlayerPrefs.SetInt("lastBonusLevel", latestLevel);
        }
        else
        {
            // Load level
            int index = Random.Range(raceScenes.first, raceScenes.last + 1);
            StartCoroutine(LoadWithTransition(index));
        }
        
    }

    IEnumerator LoadWithTransition(int index)
    {
        anim.SetTrigger("Load");

        // Gives the transition animation half a second before the scene switches.
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene(index);
    }

    public void PlaySelectedLevel()
    {
        StartCoroutine(LoadWithTransition(selectedLevelID));
    }
}
