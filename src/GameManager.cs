/*
 * Keeps the round's state in a single static instance. Start gathers the racers and, in a normal
 * round, puts one tracker for each on the progress bar. StartGameOver ends the round, raises
 * OnGameOver and shows the board.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        Gameplay,
        GameOver
    }

    public enum LevelType
    {
        Normal,
        Bonus
    }

    public static GameManager instance;
    public static event System.Action OnGameOver;

    public GameState gameState = GameState.Gameplay;
    public LevelType levelType;
    /// <summary>
    /// CharacterController ends the round once finishedPlayers holds as many runners as this list.
    /// </summary>
    public List<CharacterController> players = new List<CharacterController>();
    public List<CharacterController> finishedPlayers = new List<CharacterController>();

    [SerializeField] GameObject trackerPrefab;
    [SerializeField] Transform progressBar;
    // Holds the UILeaderBoard; inactive until the round ends.
    [SerializeField] GameObject gameOverPanel;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Only runners active at Start are counted, so a prefab under an inactive holder is left
        // out.
        players.AddRange(FindObjectsOfType<CharacterController>());

        // A bonus round's camera follows the middle of the crowd.
        if (levelType == LevelType.Bonus)
        {
            BonusCharacterController.instance.ChangeCameraTarget();
            return;
        }

        // One icon per racer on the progress bar, the player's larger.
        foreach (CharacterController player in players)
        {
            Tracker tracker = Instantiate(trackerPrefab, progressBar).GetComponent<Tracker>();
            // A runner tagged "Player" gets an icon 1.5 times the normal size.
            tracker.SetUp(player, player.GetComponent<CharacterSkin>().skin, player.tag == "Player" ? 1.5f : 1f);
        }
    }

    public void StartGameOver()
    {
        gameState = GameState.GameOver;
        // Raised before the board is shown; having no subscribers is allowed.
        OnGameOver?.Invoke();
        gameOverPanel.SetActive(true);
    }
}
