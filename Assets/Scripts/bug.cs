/*
 * Moves the object in a random walk every 0.05 seconds, drifting toward targetPosition, or toward
 * the moveHead instance when no target is set. Each step adds random x/z jitter and a pull of
 * length TargetFollowing, blends the step with the previous one, and snaps the object to the
 * ground found by a downward raycast. Height and rotation are then blended with their previous
 * values for smoothing.
 */
using UnityEngine;

public class bug : MonoBehaviour
{
    [Range(0f, 1f)]
    public float movement = 0.1f;
    [Range(0f, 0.2f)]
    public float TargetFollowing = 0.1f;

    [Range(0.1f, 0.9f)]
    public float lerpRotation = 0.3f;
    [Range(0.1f, 0.9f)]
    public float lerpHeight = 0.7f;
    [Range(0f, 0.9f)]
    public float lerpMovement = 0;
    /// <summary>
    /// The previous step's speed, rotation and height serve as lerp targets on the next tick.
    /// </summary>
    private Vector3 oldSpeed = new Vector3(0, 2, 0);
    private Quaternion oldRotation = Quaternion.Euler(Vector3.zero);
    public float heigthOffset;
    public Vector3 rayCastOffset = new Vector3(0, 2, 0);

    private float oldHeigth, heigth;
    private GameObject Player;
    public Transform targetPosition;

    private Vector3 rnd, dist, rot, speed;

    void Start()
    {
        oldHeigth = heigth = getHeigthAtPoint(transform.position).y;
        StartCoroutine(bugMovement());
    }

    void Update()
    {
    }

    System.Collections.IEnumerator bugMovement()
    {
        while (true)
        {
            rnd = Vector3.zero;
            rnd.x = Random.Range(-movement, movement);
            rnd.z = Random.Range(-movement, movement);

            // dist comes from the previous tick, so the pull toward the target lags one step and
            // is zero on the first tick.
            speed += rnd;
            speed += dist;
            speed.y = 0;

            // With lerpMovement 0 the new speed is kept unchanged; higher values keep more of the
            // last step.
            speed = Vector3.Lerp(speed,oldSpeed,lerpMovement);

            transform.position = transform.position + speed;
            
            // The decay is applied after moving, so the next tick starts from 90% of this step's
            // speed.
            speed = Vector3.Lerp(speed, Vector3.zero, 0.1f);
            transform.position = getHeigthAtPoint(transform.position);
            transform.LookAt(transform.position+speed);

            heigth = transform.position.y;
            // Mathf.Lerp with lerpHeight 0.7 gives 30% of the ground height plus 70% of the
            // previous height, which damps jumps on uneven terrain.
            heigth = Mathf.Lerp(heigth, oldHeigth, lerpHeight);
            transform.position = new Vector3(transform.position.x, heigth, transform.position.z);

            rot.x = 0;
            rot.y = transform.eulerAngles.y;
            rot.z = 0;
            // Slerping toward the previous rotation undoes part of the LookAt, so turns are spread
            // over several ticks.
            transform.rotation = Quaternion.Slerp(transform.rotation, oldRotation, lerpRotation);

            if (Player == null)
            {
                if (moveHead.instance != null)
                    Player = moveHead.instance.gameObject;
            }
            if(targetPosition == null)
            {
                if(Player != null)
                {
                    dist = Player.transform.position - transform.position;
                    dist.Normalize();
                    dist = dist * TargetFollowing;
                }
            }
            else
            {
                dist = targetPosition.position - transform.position;
                dist.Normalize();
                dist = dist * TargetFollowing;
            }
            // Stored after all adjustments, so the next tick blends against the final values of
            // this one.
            oldSpeed = speed;
            oldRotation = transform.rotation;
            oldHeigth = transform.position.y;

            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Casts a ray downward from point plus rayCastOffset and lowers the y value by the hit
    /// distance. Example: point y=5, offset y=2, ground at y=1 gives a distance of 6, so y becomes
    /// 5-6+2=1, plus heigthOffset. With no hit, y instead rises by offset.y plus heigthOffset.
    /// </summary>
    public Vector3 getHeigthAtPoint(Vector3 point)
    {
        RaycastHit hit;
        float toMove = 0;
        if (Physics.Raycast(point + rayCastOffset, Vector3.down, out hit))
        {
            Debug.DrawLine(point + rayCastOffset, hit.point);
            toMove = hit.distance;
        }

        return new Vector3(point.x, point.y - toMove + rayCastOffset.y + heigthOffset, point.z);
    }
}
