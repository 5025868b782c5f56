using UnityEngine;

/// <summary>
/// Holds no fields or logic, so adding it changes nothing at runtime.
/// </summary>
public class MeshBoneBend : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
