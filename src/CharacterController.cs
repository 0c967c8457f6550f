using PathCreation;
using UnityEngine;

/// <summary>
/// The project's runner: follows the scene's path while it runs.
/// </summary>
public class CharacterController : MonoBehaviour
{
    public float speed = 5;
    // Bots run by themselves from the start.
    public bool runAtStart;
    [HideInInspector] public Vector3 offset;
    [HideInInspector] public Animator anim;

    VertexPath path;
    float distance;
    float speedLimit = 1;
    bool running;
    // What drives the runner: 0 is the path, 1 a fall.
    int controll;

    public bool IsDown
    {
        get { return controll != 0; }
    }

    private void Awake()
    {
        anim = GetComponent<Animator>();
        path = FindObjectOfType<PathCreator>().path;

        CharacterSkin skin = GetComponent<CharacterSkin>();
        if (skin != null)
        {
            skin.Init();
        }
    }

    private void Start()
    {
        if (runAtStart)
        {
            Move();
        }
    }

    private void Update()
    {
        if (controll != 0) return;

        if (running)
        {
            distance = Mathf.Min(distance + speed * speedLimit * Time.deltaTime, path.length);
        }
        transform.position = path.GetPointAtDistance(distance) + offset;
        transform.rotation = path.GetRotationAtDistance(distance);

        // At the end it stops and finishes once; the round ends when every player has finished.
        if (distance >= path.length && !GameManager.instance.finishedPlayers.Contains(this))
        {
            Stop();
            GameManager.instance.finishedPlayers.Add(this);
            if (GameManager.instance.finishedPlayers.Count == GameManager.instance.players.Count)
            {
                GameManager.instance.StartGameOver();
            }
        }
    }

    public void Move()
    {
        running = true;
    }

    public void Stop()
    {
        running = false;
    }

    public void Fall()
    {
        SwitchControll(1);
    }

    public void Revive()
    {
        SwitchControll(0);
    }

    public void SwitchControll(int id)
    {
        controll = id;
    }

    public void SpeedLimit(float limit)
    {
        speedLimit = limit;
    }

    public float GetCurrentPosNormilized()
    {
        return distance / path.length;
    }
}
