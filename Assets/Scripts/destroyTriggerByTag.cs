/*
 * Destroys any object whose tag equals destroyTag when it enters this object's trigger.
 */
using UnityEngine;

public class destroyTriggerByTag : MonoBehaviour {

    public string destroyTag = "MovingObstacle";

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == destroyTag)
        {
            Destroy(other.gameObject);
        }
    }

}
