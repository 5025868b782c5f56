/*
 * Reacts to trigger contacts on the snake head according to the other collider's tag. Obstacles,
 * body parts and moving obstacles end the game. Food grows the body and adds score and challenge
 * progress. Coins add money. Power-ups are removed. Collectables unlock and notify the game-over
 * manager. The game-over, score and money managers are read from their static instances in Start.
 * A moving-obstacle hit also probes the surroundings with raycasts to choose a directional trigger
 * for the collision animators.
 */
using UnityEngine;
#pragma warning disable 090

/// <summary>
/// Handles all colliion events. on Eat, Play EatSoundffects, add a Body Element and Score
/// </summary>
public class triggerEvents : MonoBehaviour {
    public string triggerOnEat = "eating";
    public string triggerOnGameover = "gameover";
    public string collectableTrigger = "collectable";
    public moveHead mH;
    Gameovermanager gom;
    public bodyPartManager bpm;
    scoreCounter sc;
    public AudioClip[] soundsOnEat;
    private Vector3 soundsPosition;
    public AudioClip[] soundsOnCoin;
    public Animator anim;
    MoneyCounter mc;
    public bool desintegrateBodyOnGameover;
    public Animator collisionAnimator;
    public Animator collectableAnimator;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it holds the most recently awakened instance, or
	/// null once that one is gone.
	/// </summary>
	public static triggerEvents instance = null;
	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}


    void Start(){
        gom = Gameovermanager.instance;
		sc = scoreCounter.instance;
		mc = MoneyCounter.instance;
	}

    /// <summary>
    /// Inside a mini-game scene this returns at once, so collisions there never end the game. The
    /// smashed flag only matters when the body is set to disintegrate.
    /// </summary>
    void createGameover(bool smashed=false){
        if(MiniGameController.miniGameSzene) return;

        mH.kill(); 
        gom.setGameover();
		if (anim!=null)
			anim.SetTrigger(triggerOnGameover);

		if (desintegrateBodyOnGameover)
			mH.resetTail(true, smashed);
    }


    void OnTriggerEnter(Collider other) {
        // Once the game is over every contact is ignored, so a second collision cannot run the
        // game-over sequence again.
        if (Gameovermanager.gameover)
            return;
        // Is it an Obstacle
        if (other.gameObject.tag == "Obstacle" || other.gameObject.tag == "Body") {
            createGameover();
        }
        if (other.gameObject.tag == "MovingObstacle") {
            // A moving obstacle smashes the body and then works out which side the hit came from.
            createGameover(true);
            calculateCollisionDirection(other);

        }
        // Is it food
		if (other.gameObject.tag == "Food" ) {
            // Remove food object from scene
			other.gameObject.tag = "Untagged";
            Destroy(other.gameObject);
            // Get Distance between head and food
            Vector3 distanceHeadFood = other.gameObject.transform.position - transform.position;
            playEatSound();
			//play effect
			if (anim != null)
				anim.SetTrigger (triggerOnEat);
            // Add Element at heads position
			bpm.addElement(distanceHeadFood);
            // Add Score
			sc.addScore(1.0f);

			//mission chalenge
			challenge_eat.Static_addChVal(1);
			// Eating only counts toward this challenge while the point multiplier is at least 1.5.
			if (PowerUpManager.PointMultiplierFactor >= 1.5f) {
				challenge_scoreMultiFood.Static_addChVal(1);
			}

		}
        // Is it a coin
		if (other.gameObject.tag == "Coin" ) {
            Destroy(other.gameObject);
            playCoinSound();
            int mcMultiplier = StaticPlayerStats.loadCoinMultiplier();
            // For example, a stored multiplier of 2, one ability coin and a featuring factor of 1
            // gives 2 × (1 + 1) × 1 = 4 coins. The same amount goes to both the on-screen counter
            // and the coin bank.
            int addedMoney = mcMultiplier * (1 + xpLevelingExecuter.additionaAbilityCoins) * featuringController.featuringFactor;
            mc.addMoney(addedMoney);

            CoinBank.addCoinsNoEncryption(addedMoney);
        }
        // Is it PowerUp collectable
		if (other.gameObject.tag == "PowerUp" ) {
            Destroy(other.gameObject);
        }
        //Is it Coll
		if (other.gameObject.tag == "Collectable" )
		{
			// A collectable without a CollectableConf is left untouched and keeps its tag.
			CollectableConf cc = other.gameObject.GetComponent<CollectableConf>();
			if (cc != null)
			{
				other.gameObject.tag = "Untagged";
				cc.OnCollect();
				cc.unlock();

				achievement_CollectableUnlockCharacters.static_addAchievementValue(1);

				setCollectableAnimator();
						
				//Show messages only in gameplay szene
				if (gom != null)
					gom.prepareForCollectable(cc.name, cc.number, cc.maxCollectables);
			}
		}
	}

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so the index is always 0 to count-1. An
    /// empty array plays nothing, and an unset entry only logs a warning.
    /// </summary>
    private void playEatSound() {
        if (soundsOnEat != null) {
            int soundsCount = soundsOnEat.Length;
            if (soundsCount > 0)
            {
            int randomSound = Random.Range(0, soundsCount);
            soundsPosition = Camera.main.transform.position;
            if (soundsOnEat[randomSound] != null) {
                AudioSource.PlayClipAtPoint(soundsOnEat[randomSound], soundsPosition);
            } else {
                Debug.LogWarning("Audioclip  for Eat @moveHead not linked.");
            }
            }
        }
    }

    private void playCoinSound() {
        if (soundsOnCoin != null) {
            int soundsCount = soundsOnCoin.Length ;
            if (soundsCount > 0)
            {
           		int randomSound = Random.Range(0, soundsCount);
            	soundsPosition = Camera.main.transform.position;
	            if (soundsOnCoin[randomSound] != null) {
	                AudioSource.PlayClipAtPoint(soundsOnCoin[randomSound], soundsPosition);
	            } else {
	                Debug.LogWarning("Audioclip  for Coin @moveHead not linked.");
	            }
            }

        }
    }

    /// <summary>
    /// Five rays (up, right, left, forward, back, with none downward) each start 3 units behind the
    /// head along their direction and reach 5 units. The vector from its origin to the nearest hit
    /// is kept. If nothing is hit, the vector stays zero.
    /// </summary>
    private void calculateCollisionDirection(Collider other) {
        // determine direction of Collsion
        float testOffset = 3f;
        Vector3 shortestDiretion = new Vector3(0f, 0f, 0f);
        float distance;
        // 999 exceeds any distance a 5-unit ray can return, so the first hit always replaces it.
        float shortestDistance = 999f;
        RaycastHit hit;
        if (Physics.Raycast(transform.position - testOffset * Vector3.up, Vector3.up, out hit, 5f)) {
            Debug.DrawLine(transform.position, hit.point);
            distance = (hit.point - (transform.position - testOffset * Vector3.up)).magnitude;
            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortestDiretion = (hit.point - (transform.position - testOffset * Vector3.up));
            }
        }
        if (Physics.Raycast(transform.position - testOffset * Vector3.right, Vector3.right, out hit, 5f)) {
            Debug.DrawLine(transform.position, hit.point);
            distance = (hit.point - (transform.position - testOffset * Vector3.right)).magnitude;
            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortestDiretion = (hit.point - (transform.position - testOffset * Vector3.right));
            }
        }
        if (Physics.Raycast(transform.position - testOffset * Vector3.left, Vector3.left, out hit, 5f)) {
            Debug.DrawLine(transform.position, hit.point);
            distance = (hit.point - (transform.position - testOffset * Vector3.left)).magnitude;
            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortestDiretion = (hit.point - (transform.position - testOffset * Vector3.left));
            }
        }
        if (Physics.Raycast(transform.position - testOffset * Vector3.forward, Vector3.forward, out hit, 5f)) {
            Debug.DrawLine(transform.position, hit.point);
            distance = (hit.point - (transform.position - testOffset * Vector3.forward)).magnitude;
            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortestDiretion = (hit.point - (transform.position - testOffset * Vector3.forward));
            }
        }
        if (Physics.Raycast(transform.position - testOffset * Vector3.back, Vector3.back, out hit, 5f)) {
            Debug.DrawLine(transform.position, hit.point);
            distance = (hit.point - (transform.position - testOffset * Vector3.back)).magnitude;
            if (distance < shortestDistance) {
                shortestDistance = distance;
                shortestDiretion = (hit.point - (transform.position - testOffset * Vector3.back));
            }
        }

        // A zero vector maps to the local origin, and normalizing that stays zero. This leaves 'no
        // hit' as the only case failing the 0.2 check, since any other normalized vector has
        // length 1.
        Vector3 hittedPoint = transform.position + shortestDiretion;
        Vector3 relativeHittedPoint = transform.InverseTransformPoint(hittedPoint);
        relativeHittedPoint.Normalize();

        if (relativeHittedPoint.magnitude > 0.2f) {
            // The larger horizontal axis picks the side, unless the vertical part outweighs it.
            // For example, local (0.6, 0.8, 0) has |x| > |z| but |y| > |x|, so it gives fromUp.
            if (Mathf.Abs(relativeHittedPoint.x) > Mathf.Abs(relativeHittedPoint.z)) {
                if (Mathf.Abs(relativeHittedPoint.y) > Mathf.Abs(relativeHittedPoint.x)) {
                    // hit from above
                    setCollisionAnimator("fromUp");
                } else if (relativeHittedPoint.x > 0) {
                    // hit from right
                    setCollisionAnimator("fromRight");
                } else {
                    // hit from left
                    setCollisionAnimator("fromLeft");
                }
            } else {
                if (Mathf.Abs(relativeHittedPoint.y) > Mathf.Abs(relativeHittedPoint.z)) {
                    // hit from above
                    setCollisionAnimator("fromUp");
                } else if (relativeHittedPoint.z > 0) {
                    // hit from front
                    setCollisionAnimator("fromFront");
                } else {
                    // hit from back
                    setCollisionAnimator("fromBack");
                }
            }

        } else {
            // use an undirected trigger as default
            setCollisionAnimator("fromSomewhere");
        }

    }

    /// <summary>
    /// The trigger goes to this object's animator and to the tail's moving-obstacle animator, each
    /// skipped when missing.
    /// </summary>
    private void setCollisionAnimator(string trigger) {
        if (collisionAnimator != null) {
            collisionAnimator.SetTrigger(trigger);
        }
        if (mH != null && mH.tail != null && mH.tail.movingObstacleAnim != null) {
            mH.tail.movingObstacleAnim.SetTrigger(trigger);
        }

    }

    private void setCollectableAnimator() {
        if (collectableAnimator != null) {
            collectableAnimator.SetTrigger(collectableTrigger);
        }
    }



}
