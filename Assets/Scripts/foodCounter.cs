using UnityEngine;

public class foodCounter : MonoBehaviour
{

    /// <summary>
    /// Number of live instances: plus one in Start, minus one in OnDestroy. Being static, it
    /// persists across scene loads.
    /// </summary>
    public static int Count;
    bool counted;

    public void Start()
    {
        Count += 1;
        counted = true;
    }

    public void OnDestroy()
    {
        // Food destroyed before its Start was never counted.
        if (counted)
            Count -= 1;
    }

}
