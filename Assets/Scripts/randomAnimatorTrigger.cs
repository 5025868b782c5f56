/*
 * Fires random Animator triggers at random intervals. After waiting startTime, a coroutine loops
 * forever. Each pass picks either a uniformly random trigger or one weighted by each entry's
 * probability, then waits a random time between minTime and maxTime. Weighted picks use cumulative
 * ranges that calculateProbabilitySum stores on each ProbabilityString. While only the component
 * is disabled, the loop keeps timing but fires nothing.
 */
using UnityEngine;
using System.Collections;


public class randomAnimatorTrigger : MonoBehaviour
{

    public Animator anim;
    public ProbabilityString[] triggers;
    public float minTime = 10.0f;
    public float maxTime = 15.0f;
    public float startTime = 30.0f;
    public bool useProbability = true;
    private float timeToNext = 0.0f;

    private int triggerLen;
    private int triggerRnd;

    private float probabilityResult;
    private float overallProbability;
    public bool actualizeProbabilities;

    private bool _enabled;

    void Start()
    {
        if (triggers != null)
        {
            triggerLen = triggers.Length;
            if (triggerLen == 0)
            {
                Debug.LogError("The script randomAnimatorTrigger on '" + gameObject.name + "' has no triggers!");
            }
            else
            {
                calculateProbabilitySum();
            }
        }
        else
        {
            Debug.LogError("The script randomAnimatorTrigger on '" + gameObject.name + "' has no triggers!");
        }

        if (anim == null)
        {
            Debug.LogError("The script  randomAnimatorTrigger on '" + gameObject.name + "' has no animator!");
        }

        StartCoroutine(triggerCoroutine());

        _enabled = true;
    }

    private void calculateProbabilitySum()
    {
        overallProbability = 0;
        foreach (ProbabilityString p in triggers)
        {
            // Raises tiny, zero or negative weights to 0.001 so every trigger keeps a range that
            // is not empty.
            if (p.probability <= 0.001f)
                p.probability = 0.001f;
            // Each entry gets the half-open range from the sum before it up to the sum including
            // it; for example, weights 1 and 3 give [0,1) and [1,4) with a total of 4.
            p.__probabilitySumMin = overallProbability;
            overallProbability += p.probability;
            p.__probabilitySumMax = overallProbability;
        }
    }

    
    IEnumerator triggerCoroutine()
    {
        yield return new WaitForSeconds(startTime);
        while (true)
        {
            if ((anim != null) && (triggers != null) && (_enabled))
            {
                if (useProbability == false)
                {
                    triggerRnd = UnityEngine.Random.Range(0, triggerLen);
                    anim.SetTrigger(triggers[triggerRnd].trigger);
                }
                else
                {
                    // With actualizeProbabilities set, weights edited at runtime are picked up
                    // before every draw.
                    if (actualizeProbabilities)
                        calculateProbabilitySum();
                    
                    probabilityResult = UnityEngine.Random.Range(0.0f, overallProbability);
                    foreach (ProbabilityString p in triggers)
                    {
                        // The ranges don't overlap, so at most one trigger fires per draw.
                        if ((probabilityResult >= p.__probabilitySumMin) && (probabilityResult < p.__probabilitySumMax))
                        {
                            anim.SetTrigger(p.trigger);
                        }
                    }
                }
            }
            timeToNext = UnityEngine.Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(timeToNext);
        }
    }

    void OnDisable()
    {
        _enabled = false;
    }

    void OnEnable()
    {
        _enabled = true;
    }

}

/// <summary>
/// Holds one trigger name with its weight; calculateProbabilitySum overwrites the two sum fields
/// with the entry's cumulative range.
/// </summary>
[System.Serializable]
public class ProbabilityString
{
    public string trigger = "tr";
    [Range(0.001f, 100f)]
    public float probability = 1.0f;

    public float __probabilitySumMin = 0.0f;
    public float __probabilitySumMax = 0.0f;

}
