/*
 * Toggles the Animator's Active bool every attackTime seconds, first after beginAt times
 * attackTime, e.g. beginAt 0.5 with 2 starts at 1 second.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
    public float attackTime = 2;
    [Range(0, 1)]public float beginAt;

    float timer;
    Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        InvokeRepeating("UpdateTrap", beginAt * attackTime, attackTime);
    }

    void UpdateTrap()
    {
        anim.SetBool("Active", !anim.GetBool("Active"));
    }
    
}
