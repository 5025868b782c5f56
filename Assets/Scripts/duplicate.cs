using UnityEngine;

/// <summary>
/// Creates a defined number of copies of the linked object
/// </summary>

public class duplicate : MonoBehaviour {

    public GameObject original;
    GameObject tmp;
    public int anzahl = 5;

    // Use this for initialization
    void Start () {
        if(original != null)
        {
            // anzahl copies are added next to the original, e.g. 5 gives six objects in total.
            for(int i=0;i < anzahl; i++)
            {
                tmp = Instantiate(original, original.transform.position, original.transform.rotation);
                // Each copy shares the original's position, rotation and parent.
                tmp.transform.parent = original.transform.parent;
            }
        }
	}
}
