/*
 * Counts elapsed time in fixed steps from a coroutine; nothing is counted until Reset is called,
 * and each Reset restarts from zero.
 */
using System.Collections;
using UnityEngine;

public class TimerComponent : MonoBehaviour
{
    [SerializeField]
    private float tick = 0.1f;

    private WaitForSeconds _tick;

    private float elapsedTime;

    public float ElapsedTime
    {
        get
        {
            return elapsedTime;
        }
    }

    public void Reset()
    {
        elapsedTime = 0;
        _tick = new WaitForSeconds(tick);

        StopAllCoroutines();

        StartCoroutine(Ticking());
    }

    private IEnumerator Ticking()
    {
        while(true)
        {
            yield return _tick;

            // Adds one step, so ElapsedTime moves in multiples of tick: 0.1, 0.2, 0.3.
            elapsedTime += tick;
        }
    }
}
