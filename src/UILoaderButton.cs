/*
 * Button handlers that forward to the shared LevelLoader instance.
 */
using UnityEngine;

public class UILoaderButton : MonoBehaviour
{
    public void LoadLevel(int levelID)
    {
        LevelLoader.instance.LoadLevel(levelID);
    }

    public void LoadGame()
    {
        LevelLoader.instance.LoadGame();
    }
}
