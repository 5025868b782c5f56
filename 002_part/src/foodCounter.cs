using UnityEngine;

public class foodCounter : MonoBehaviour
{

    /// <summary>
    /// Number of live instances: plus one in Start, minus one in OnDestroy. Being static, it
    /// persists across scene loads.
    /// </summary>
    public static int Count;

    public void Start()
    {
        Count += 1;
    }

    public void OnDestroy()
    {
        Count -= 1;
    }

}
