/*
 * Disables every listed component when GameManager raises OnGameOver; the handler is attached only
 * while this object is enabled.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public MonoBehaviour[] monoBehaviours;

    void OnEnable()
    {
        GameManager.OnGameOver += StopWorking;
    }

    void OnDisable()
    {
        GameManager.OnGameOver -= StopWorking;
    }

    void StopWorking()
    {
        foreach (MonoBehaviour item in monoBehaviours)
        {
            item.enabled = false;
        }
    }
}
