/*
 * Deactivates its own GameObject once it has stayed enabled for time seconds; OnEnable restarts
 * the count, so each activation gets a full period.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    public float time;

    private bool isActive;

    float duration;

    private void OnEnable()
    {
        duration = 0;
        isActive = true;
    }

    private void OnDisable()
    {
        isActive = false;
    }

    void Update()
    {
        if (isActive)
        {
            if (duration >= time)
            {
                gameObject.SetActive(false);
            }
            else
            {
                duration += Time.deltaTime;
            }
        }
    }
    
}
