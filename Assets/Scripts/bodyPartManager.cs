/*
 * Builds and maintains the snake's body chain. Start reads the body prefabs from the selected
 * head's headBasedConfiguration, creates two dummy bodies under the Player object and starts a
 * coroutine that polls every 0.2 seconds. When the body count reaches maxBodyParts, that poll has
 * moveHead clear the following bodies, then raises the limit and the speed and plays boost
 * effects; it also consumes the diet power-up flag. addElement links a new moveBody into the
 * doubly linked chain hanging off moveHead, unless a gluttony power-up is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bodyPartManager : MonoBehaviour
{
    /// <summary>
    /// alternating cycles through every body prefab in order; OneTwoTwo puts prefab 0 at the front
    /// only for an empty chain or a single prefab, and otherwise inserts prefab 1 as the second
    /// element.
    /// </summary>
    public enum bodySpawnOrder { alternating, OneTwoTwo };

    private headBasedConfiguration hbc;
    public moveHead mh;
    private GameObject player;
    public int maxBodyParts = 10;
    /// <summary>
    /// Index into hbc.bodyParts for the next alternating spawn; it wraps back to 0 on reaching
    /// cntMax.
    /// </summary>
    private int cnt = 0;
    /// <summary>
    /// Set from bodyParts.Length in Start. It stays 0 when no prefabs are configured, so cnt
    /// returns to 0 after every spawn.
    /// </summary>
    private int cntMax;
    public AudioClip[] soundOnBoost;
    public GameObject dummyBody;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if several exist, the last one to awake is the one
    /// referenced.
    /// </summary>
    public static bodyPartManager instance;
    public bodySpawnOrder spawnOrder = bodySpawnOrder.alternating;

    /// <summary>
    /// Passed to mh.speedIncrease each time the body limit is reached.
    /// </summary>
    public float speedMultiplierOnLengthDestroy = 1.1f;
    public float scoreIncreaseOnLenghtDestroy = 0.2f;
    /// <summary>
    /// The diet challenge counts only if at least this many elements existed before the diet
    /// removed them.
    /// </summary>
    public int minBodypartsForDietChallenge = 4;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

	// Use this for initialization
	void Start ()
    {
		// Without a selected head only a warning is logged, and hbc stays null and cntMax stays 0.
		if(preGameManager.selectedObject != null)
        {
            hbc = preGameManager.selectedObject.GetComponent<headBasedConfiguration>();
            if (hbc == null)
                Debug.LogError("Can't spawn snake, snake head has no 'headBasedConfiguration'.");
            else
            {
                if (hbc.bodyParts.Length != 0) { cntMax = hbc.bodyParts.Length; }
                else
                    Debug.LogError("Can't spawn bodyparts, in 'headBasedConfiguration' they are not defined.");
            }
        }
		else
		{
			Debug.LogWarning("Can't spawn snake, because no snake-head was selected.");
		}

        // The player must be looked up before generateDummyBody, which parents the dummies under
        // it.
        player = GameObject.FindGameObjectWithTag("Player");
        generateDummyBody();
        StartCoroutine(cyclicBodyCountTest());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Polls every 0.2 seconds rather than every frame. Example: with maxBodyParts 10, reaching 10
    /// elements clears the body and raises the limit to 11, so the next clear needs 11 elements.
    /// </summary>
    IEnumerator cyclicBodyCountTest()
    {
        while (true)
        {
            int nrOfElements = mh.countElements();
            // Published before the limit check, so the display shows the pre-clear values, e.g.
            // 10/10, until the next tick.
            BodyValueShow.actBodyNr = nrOfElements;
            BodyValueShow.maxBodyNr = maxBodyParts;

            if (nrOfElements >= maxBodyParts)
            {
                // The bodies are destroyed first and the tail is reset afterwards; the speed,
                // score and sound effects follow.
                mh.destroyFollowingBodies(false);
                mh.resetTail(false,false);
                if (xpLevelingExecuter.speedupGluttonyEnabled)
                {
                    PowerUpManager.setAbilityGluttony(xpLevelingExecuter.speedupGluttonyDuration);
                }
                maxBodyParts++;
                mh.speedIncrease(speedMultiplierOnLengthDestroy);
                staticAnimatorTrigger.setSceneAnimatorTrigger("speedup");

                if(soundOnBoost != null && soundOnBoost.Length > 0)
                {
                    // The integer Random.Range excludes its upper bound, so the index is always
                    // within 0..Length-1.
                    int rand = Random.Range(0,soundOnBoost.Length);
                    if(soundOnBoost[rand] != null)
                    {
                        AudioSource.PlayClipAtPoint(soundOnBoost[rand], Camera.main.transform.position);
                    }
                    else
                    {
                        Debug.LogWarning ("Audioclip soundOnBoost @bodyPartManager not linked.");
                    }
                }

                // The score multiplier is raised only when a scoreCounter exists in the scene.
                if (scoreCounter.instance != null)
                {
                    scoreCounter.instance.increaseScoreMultiplier(scoreIncreaseOnLenghtDestroy);
                }
            }

            // The diet flag is handled at most once per tick and then cleared. The count is taken
            // before destroying, so the challenge sees the length that was removed.
            if (PowerUpManager.isDiet)
            {
                int elem = mh.countElements();
                mh.destroyFollowingBodies(false);
                mh.resetTail(false, false);
                PowerUpManager.isDiet = false;
                if(elem >= minBodypartsForDietChallenge)
                {
                    challenge_bigDiet.Static_addChVal(1);
                }
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Does nothing in the mini-game scene. Two copies of dummyBody are made: the first becomes
    /// moveHead's __dummyBody, and the second, renamed "PreBody", becomes __preBody, after which
    /// informForPreBody is called. If no player was found, the copies are left unparented and
    /// unassigned.
    /// </summary>
    void generateDummyBody()
    {
        if (!MiniGameController.miniGameSzene)
        {
            GameObject dummy1 = Instantiate(dummyBody);
            GameObject dummy2 = Instantiate(dummyBody);

            if (player != null)
            {
                moveHead mv = player.GetComponentInChildren<moveHead>();

                dummy1.transform.SetParent(player.transform);
                dummy2.transform.SetParent(player.transform);

                if (dummy1 != null)
                {
                    mv.__dummyBody = dummy1.GetComponent<moveBody>();
                }
                else
                {
                    Debug.LogError("Dummy body initialization failed.");
                }

                if (dummy2 != null)
                {
                    dummy2.name = "PreBody";
                    mv.__preBody = dummy2.GetComponent<moveBody>();
                    mv.informForPreBody();
                }
                else
                {
                    Debug.LogError("Pre body initialization failed.");
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while either gluttony flag is set. Every branch reads the current front
    /// element's transform, so mh.firstBodyElement must already exist. spawnposition is used only
    /// by the alternating order.
    /// </summary>
    public void addElement(Vector3 spawnposition, bool useSpawnposition = false)
    {
        if (PowerUpManager.isGluttony == false && PowerUpManager.isGluttonyAbility == false)
        {
            if (spawnOrder == bodySpawnOrder.alternating)
            {
                // The new element spawns where the head was last, unless a spawn position was
                // requested.
                GameObject elem = Instantiate(hbc.bodyParts[cnt], mh.oldPosition, Quaternion.identity);

                if (useSpawnposition)
                {
                    elem.transform.position = spawnposition;
                }
                // Example with 3 prefabs: successive spawns use indices 0, 1, 2, 0, 1, and so on.
                cnt++;
                if (cnt >= cntMax)
                {
                    cnt = 0;
                }
                elem.transform.SetParent(player.transform);
                // The new element becomes the front of the chain, and the links are repaired in
                // both directions so the old front points back to it.
                moveBody oldhead = mh.firstBodyElement;
                mh.firstBodyElement = elem.GetComponent<moveBody>();
                moveBody newHead = elem.GetComponent<moveBody>();
                newHead.nextBodyElement = oldhead;
                mh.firstBodyElement.prevBodyElement = null;
                mh.firstBodyElement.nextBodyElement.prevBodyElement = mh.firstBodyElement;
                mh.firstBodyElement.head = mh;
                // The element is spawned inactive and takes the old front's rotation so it faces
                // the same way.
                newHead.gameObject.SetActive(false);
                newHead.transform.rotation = oldhead.transform.rotation;
                mh.informForBodyElement();
                oldhead.enableParticleSystem();
            }
            else
            {
                // The element count decides whether the new piece goes to the front or is slotted
                // in second.
                int elemCnt = mh.countElements();
                // With an empty chain, or only one prefab, this branch inserts prefab 0 at the
                // front, the same way as the alternating order.
                if (elemCnt == 0 || hbc.bodyParts.Length < 2)
                {
                    GameObject elem = Instantiate(hbc.bodyParts[0], mh.oldPosition, Quaternion.identity);

                    elem.transform.SetParent(player.transform);
                    moveBody oldhead = mh.firstBodyElement;
                    mh.firstBodyElement = elem.GetComponent<moveBody>();
                    moveBody newHead = elem.GetComponent<moveBody>();
                    newHead.nextBodyElement = oldhead;
                    mh.firstBodyElement.prevBodyElement = null;
                    mh.firstBodyElement.nextBodyElement.prevBodyElement = mh.firstBodyElement;
                    mh.firstBodyElement.head = mh;
                    newHead.gameObject.SetActive(false);
                    newHead.transform.rotation = oldhead.transform.rotation;
                    mh.informForBodyElement();
                    oldhead.enableParticleSystem();
                }
                else
                {
                    // Otherwise prefab 1 is inserted directly behind the first element, at that
                    // element's old position. Example: [A] becomes [A, B], then [A, B2, B]; the
                    // front piece never changes.
                    GameObject elem = Instantiate(hbc.bodyParts[1], mh.firstBodyElement.oldPosition, Quaternion.identity);

                    elem.transform.SetParent(player.transform);
                    moveBody oldhead = mh.firstBodyElement.nextBodyElement;
                    mh.firstBodyElement.nextBodyElement = elem.GetComponent<moveBody>();
                    moveBody newHead = elem.GetComponent<moveBody>();
                    newHead.nextBodyElement = oldhead;
                    mh.firstBodyElement.nextBodyElement.prevBodyElement = mh.firstBodyElement;
                    mh.firstBodyElement.nextBodyElement.nextBodyElement.prevBodyElement = mh.firstBodyElement.nextBodyElement;
                    mh.firstBodyElement.nextBodyElement.head = mh;
                    newHead.gameObject.SetActive(false);
                    newHead.transform.rotation = oldhead.transform.rotation;
                    // The first body element is informed here instead of the head, because the new
                    // piece follows that element.
                    mh.firstBodyElement.informForBodyElement();
                    oldhead.enableParticleSystem();
                }
            }
        }
    }
}
