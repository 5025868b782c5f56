/*
 * Runs a timed tap-counting mini game. UI_startGame starts the countDown coroutine, which sets the
 * started flag; while the game runs and is not paused, FixedUpdate reads taps from the touch
 * field, adds points to the score and builds a decaying click speed that sets the food particle
 * rate and decides whether the spawned heads may play their eat animation. Awake flattens the
 * spawn points of every sub list into one array, and heads and bodies are registered through
 * addSpawnedHead and spawnBody, with each head getting its own parent object and movement
 * coroutine. When time runs out, miniGameOver stores a new high score, picks the coin reward tier
 * and pays it out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it holds the most recently awoken controller.
    /// </summary>
    public static MiniGameController instance = null;
    public miniGameSubSpawnList[] spawnLists;

    /// <summary>
    /// Global list of spawn points in spawnLists order. Slots past the collected points stay null.
    /// </summary>
    private GameObject[] __spawnPoints;

    public int maxNrOfSpawnPoints = 100;
    public float minigameDuration = 30.0f;
    public string randomEatTrigger = "eat";
    public float minRandomTime = 2.0f;
    public float maxRandomTime = 3.0f;

    [Range(0.05f, 0.3f)]
    public float scoreLerp = 0.2f;

    [Range(1, 30)]
    public float lerpBoost = 10.0f;

    public float hoursToLockButton = 20.0f;

    /// <summary>
    /// Static flag that is true from Awake until OnDestroy.
    /// </summary>
    public static bool miniGameSzene;

    /// <summary>
    /// Indexed by the head index that addSpawnedHead returns. spawnBody reads it to find the head a
    /// body belongs to.
    /// </summary>
    private GameObject[] __spawnedElements;

    private Animator[] __headAnimators;

    public GameObject spawnParent;
    public Vector3 bodySpawnDeltaPosition;

    public appleConfig[] foodSpawnConfig;

    public coinReward[] coinRewards;

    bool __minigameStarted = false;

    public AnimationCurve moveCurve;
    public Text scoreText;
    public Text lerpScoreText;
    public Text timeLeftText;
    public Text startCoundownText;

    public Text maxScoreValue;
    public Text RewardValue;
    public Text nextRewardValue;
    public Text nextScoreForNextReward;

    /// <summary>
    /// __score is a float because points per click can be fractional. __lerpingScore is the
    /// displayed value that trails behind it.
    /// </summary>
    float __score = 0.0f;
    int __maxScore = 0;
    float __lerpingScore;

    public MoneyCounter moneycounter;
    public TimedButton timedButton;

    /// <summary>
    /// The click speed gains the acceleration on each physics step, and both values decay toward
    /// zero by clickSpeedLerp.
    /// </summary>
    float __clickspeed = 0.0f;
    float __clickAcceleration = 0.0f;

    [Range(0.0f, 1.0f)]
    public float __actClickSpeed = 0.0f;

    [Range(0.05f, 0.3f)]
    public float clickSpeedLerp = 0.1f;

    [Range(0.0f, 1.0f)]
    public float minimumSpeedForAnimation = 0.2f;

    [Range(1.0f, 20.0f)]
    public float factorToParticleSystem = 10.0f;

    bool doPlayAnimation= false;
    public ParticleSystem foodParticle;
    public Animator gameOverAnimator;

    ParticleSystem.EmissionModule emmitor;
    ParticleSystem.MinMaxCurve minMax;

    /// <summary>
    /// Started flag from the previous physics step, used to detect the step on which the game
    /// begins.
    /// </summary>
    bool __oldMinigameStartet = false;

    public string gameoverTrigger = "gameover";

    public TouchButtonField klickerTouchbutton;

    bool pressed = false;
    bool oldPressed = false;

    int clicksPerCycle = 0;

    /// <summary>
    /// The default of 10 gives 1 point per click when no progress score is stored.
    /// </summary>
    int __progressScore = 10;

    public float __pointsPerClick = 1;
    /// <summary>
    /// Count of heads registered so far and the next free slot in __spawnedElements.
    /// </summary>
    int elementIndex = 0;

    public bool __doStartGame = false;

    public GameObject activateOnGameover;
    public GameObject deActivateOnGameover;
    public GameObject activateOnNewHighscore;

    public string progressScoreKey = "progressScore";
    public string KeyKlickerMaxScore = "klMax";

    public float timeToGiveReward = 2.0f;

    public int __reward = 0;

    public GameoverReward gameoverAdManagement;

    private void FixedUpdate()
    {
        // On the first physics step after the start, getClicks is called once and its result is
        // not scored.
        if (__minigameStarted && !__oldMinigameStartet)
            klickerTouchbutton.getClicks();

        __oldMinigameStartet = __minigameStarted;
        // Taps are counted only while a PauseScript instance exists and is not paused. Without
        // one, nothing is scored.
        if (__minigameStarted && PauseScript.instance != null && !PauseScript.instance.paused)
        {
            countTouches();
        }

        // The lerp aims lerpBoost above the score and is then clamped to it, so it reaches the
        // score instead of only approaching it. With score 100, lerpBoost 10 and scoreLerp 0.2:
        // from 0 it goes to 22, and from 99 it would go to 101.2, which is clamped to 100.
        __lerpingScore = Mathf.Lerp(__lerpingScore, __score + lerpBoost, scoreLerp);

        if (__lerpingScore > __score)
        {
            __lerpingScore = __score;
        }

        if (lerpScoreText != null)
        {
            lerpScoreText.text = ( (int) (__lerpingScore) ).ToString();
        }

        // Tapping during a step has already added 0.05 to the acceleration in countTouches. With
        // clickSpeedLerp 0.1, that single step gives a speed of 0.05 × 0.9 = 0.045 and an
        // acceleration of 0.045, and both keep shrinking by 10% per step without further taps.
        __clickspeed += __clickAcceleration;
        __clickspeed = Mathf.Lerp(__clickspeed, 0.0f, clickSpeedLerp);
        __clickAcceleration = Mathf.Lerp(__clickAcceleration, 0.0f, clickSpeedLerp);

        __actClickSpeed = __clickspeed;

        // randomAnimation only fires the eat trigger while this flag is set.
        if( __actClickSpeed > minimumSpeedForAnimation)
        {
            doPlayAnimation = true;
        }
        else
        {
            doPlayAnimation = false;
        }

        // Sets the emission rate from the click speed through the emission module. With a speed of
        // 0.5 and a factor of 10, the constant rate is 5.
        emmitor = foodParticle.emission;
        minMax.constantMax = factorToParticleSystem * __actClickSpeed;
        minMax.constantMin = factorToParticleSystem * __actClickSpeed;
        emmitor.rate = minMax;
    }

    void countTouches()
    {
        // Each click is worth __pointsPerClick. The acceleration rises by a fixed 0.05 whenever
        // there is at least one click, however many there were.
        clicksPerCycle = klickerTouchbutton.getClicks();

        __score = __score + __pointsPerClick * clicksPerCycle;

        if(clicksPerCycle > 0 )
            __clickAcceleration = __clickAcceleration + 0.05f;

        if (scoreText != null)
        {
            scoreText.text = ((int)(__score)).ToString();
        }


       
    }

    public GameObject getSpawnPoint( int posIndex)
    {
        // An out-of-range index logs a warning and falls back to slot 0. An index inside the array
        // but past the collected points returns null.
        if (posIndex < 0 || posIndex >= __spawnPoints.Length)
        {
            Debug.LogWarning("The needed spawnposition " + posIndex.ToString() + " is not available in the list. Please provide enough spawnpoints.");
            posIndex = 0;
        }

        return __spawnPoints[posIndex];
    }

    private void Awake()
    {
        instance = this;

        miniGameSzene = true;

        // Both arrays have a fixed size of maxNrOfSpawnPoints. The total number of points across
        // all lists and the number of heads must fit within it.
        __spawnPoints = new GameObject[maxNrOfSpawnPoints];
        __spawnedElements = new GameObject[maxNrOfSpawnPoints];

        int i = 0;
        // Points are concatenated list by list, so an index is global across all sub lists.
        foreach(miniGameSubSpawnList subSpawner in spawnLists)
        {
           
            foreach(GameObject spawnPoint in subSpawner.spawnPoints)
            {
                __spawnPoints[i] = spawnPoint;
                i++;
            }
        }
    }


    /// <summary>
    /// Turns each food object on once the number of registered heads reaches its minSnakeCnt, and
    /// off otherwise. For example, with minSnakeCnt 3 and two heads, the object is turned off.
    /// </summary>
    public void setAllSpawned()
    {
        Debug.Log("Nr of spawned elements: " + elementIndex.ToString());

        foreach( appleConfig configElement in foodSpawnConfig)
        {
            if ( elementIndex >= configElement.minSnakeCnt)
                configElement.objectToActivate.SetActive(true);
            else
                configElement.objectToActivate.SetActive(false);
        }
    }

    /// <summary>
    /// Runs for the life of this component, once per head. While the game is started, it moves the
    /// head's group along moveCurve on local z relative to its starting pose. At the end of each
    /// random interval, it fires the eat trigger and restarts the curve, but only while the game is
    /// started and the clicking is fast enough.
    /// </summary>
    IEnumerator randomAnimation(GameObject element, GameObject snakeGroup)
    {

        Animator anim = element.GetComponent<Animator>();
        float dt = 1.0f;
        float targetTime = 0.0f;
        float now = 0.0f;

        // A new scene object keeps a frozen copy of the group's starting transform, so
        // TransformPoint keeps using the original pose while the group itself moves.
        GameObject originalPos = new GameObject("localCopy");
        originalPos.transform.position = snakeGroup.transform.position;
        originalPos.transform.rotation = snakeGroup.transform.rotation;
        originalPos.transform.localScale = snakeGroup.transform.localScale;

        Vector3 transformedPosition = Vector3.zero;

        Vector3 curveVector = new Vector3(0, 0, 0);

        float movementTime = 0;

        while (true)
        {
            dt = Random.Range(minRandomTime, maxRandomTime);
            targetTime = Time.realtimeSinceStartup + dt;

            while ( now < targetTime)
            {
                yield return null;
                now = Time.realtimeSinceStartup;

                if ( __minigameStarted)
                {
                    movementTime = movementTime + Time.deltaTime;
                    curveVector.z = moveCurve.Evaluate(movementTime);
                    transformedPosition = originalPos.transform.TransformPoint(curveVector);
                    snakeGroup.transform.position = transformedPosition;
                }
                else
                {
                    // While the game is not running, the time is pushed far past the curve's keys.
                    // Once the game starts, the curve is evaluated there until the first eat
                    // trigger resets it to 0.
                    movementTime = 9999.0f;
                }

            }

            if (__minigameStarted && doPlayAnimation)
            {
                if(anim != null)
                {
                    anim.SetTrigger(randomEatTrigger);
                }

                movementTime = 0.0f;
            }

            
        }

       
    }

    /// <summary>
    /// Wraps the head in a new parent named by its index, placed under spawnParent at the head's
    /// position. The head faces the point at -bodySpawnDeltaPosition in startPosition's space, and
    /// the parent copies that rotation. The returned index is the headIndex that spawnBody expects.
    /// </summary>
    public int addSpawnedHead(GameObject element, GameObject startPosition)
    {
        GameObject snakeParent = new GameObject("miniSnake" + elementIndex.ToString());
        snakeParent.transform.parent = spawnParent.transform;
        snakeParent.transform.position = element.transform.position;

        Vector3 worldLookAt = startPosition.transform.TransformPoint(-bodySpawnDeltaPosition);

        element.transform.LookAt(worldLookAt);

        snakeParent.transform.rotation = element.transform.rotation;

        element.transform.parent = snakeParent.transform;
        
        __spawnedElements[elementIndex] = element;

        int retElement = elementIndex;
        elementIndex = elementIndex + 1;

        StartCoroutine(randomAnimation(element, snakeParent));

        return retElement;
    }

    /// <summary>
    /// The game starts only when a PauseScript instance exists. countDown sets the started flag
    /// synchronously, before its first yield.
    /// </summary>
    public void UI_startGame()
    {

        if (PauseScript.instance != null)
        {
            PauseScript.instance.unPause();
           
            StartCoroutine(countDown());
            __score = 0;
            __lerpingScore = 0;
        }
        
    }

    public void spawnBody(GameObject element, GameObject startPosition, int bodyIndex, int headIndex)
    {

        // Places the body bodyIndex steps along bodySpawnDeltaPosition in startPosition's local
        // space. For example, index 2 with a delta of (0,0,1) gives local (0,0,2). The body faces
        // the start position and is parented to its head, or to spawnParent if that head slot is
        // empty.
        Vector3 worldSpawnPosition = startPosition.transform.TransformPoint( bodySpawnDeltaPosition * bodyIndex);

        GameObject aux = Instantiate(element);

        aux.transform.position = worldSpawnPosition;
        aux.transform.LookAt( startPosition.transform.position);

        if (__spawnedElements[headIndex] != null)
        {
            aux.transform.SetParent( __spawnedElements[headIndex].transform);
        }
        else
            aux.transform.SetParent(spawnParent.transform);
    }

    public void addSpawnedSubElement(GameObject element)
    {
        element.transform.parent = spawnParent.transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Points per click are the stored progress score divided by 10. For example, 25 gives 2.5
        // points.
        if ( SecurePlayerPrefs.HasKey(progressScoreKey) )
        {
            __progressScore = SecurePlayerPrefs.GetInt(progressScoreKey, true);
            __pointsPerClick = __progressScore / 10.0f;
        }
        else
        {
            __pointsPerClick = 1;
        }
        __maxScore = SecurePlayerPrefs.GetInt(KeyKlickerMaxScore, true);

        if (maxScoreValue != null)
        {
            maxScoreValue.text = __maxScore.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Setting this public flag starts one game on the next frame, and the flag is then
        // cleared.
        if (__doStartGame)
        {
            __doStartGame = false;
            UI_startGame();
        }
    }

    void setCoundDown(int time)
    {
        if (startCoundownText != null)
        {
            if (time > 0)
            {
                startCoundownText.text = time.ToString();
            }
            else
            {
                startCoundownText.text = string.Empty;
            }
        }
    }

    IEnumerator countDown()
    {
        // The duration is rounded to whole seconds, so 30.4 gives 30 one-second ticks.
        int minigameTimeCycles = Mathf.RoundToInt(minigameDuration);

        if (timeLeftText != null)
            timeLeftText.text = minigameTimeCycles.ToString();

        __minigameStarted = true;

        while (minigameTimeCycles > 0 )
        {
            yield return new WaitForSeconds(1);
            minigameTimeCycles--;

            if (timeLeftText != null)
                timeLeftText.text = minigameTimeCycles.ToString();
        }

        if (timeLeftText != null)
            timeLeftText.text = string.Empty;

        miniGameOver();
    }

    void miniGameOver()
    {
        if (gameoverAdManagement != null)
            gameoverAdManagement.testForReward();
        
        __minigameStarted = false;

        // Compares the score against the stored maximum that is read again here.
        __maxScore = SecurePlayerPrefs.GetInt(KeyKlickerMaxScore, true);
        int scoreToCompare = (int)__score;
        if ( scoreToCompare > __maxScore )
        {
            SecurePlayerPrefs.SetInt(KeyKlickerMaxScore, scoreToCompare, true);
            __maxScore = scoreToCompare;

            if (activateOnNewHighscore != null)
                activateOnNewHighscore.SetActive(true);
        }

        if( activateOnGameover != null)
        {
            activateOnGameover.SetActive(true);
        }

        if (deActivateOnGameover != null)
        {
            deActivateOnGameover.SetActive(false);
        }

        if (maxScoreValue != null)
        {
            maxScoreValue.text = __maxScore.ToString();
        }

        // getReward also fills the reward texts. The coins go to CoinBank at once and to the money
        // counter after timeToGiveReward, with lerping.
        int moneyReward = getReward( scoreToCompare);

        CoinBank.addCoins(moneyReward);

        timedButton.setNewTargetTime(hoursToLockButton);

        StartCoroutine(delayedReward(moneyReward));

        if ( gameOverAnimator != null)
        {
            gameOverAnimator.SetTrigger(gameoverTrigger);
        }
    }

    IEnumerator delayedReward(int rew)
    {
        yield return new WaitForSeconds(timeToGiveReward);
      
        moneycounter.addMoney(rew, true);
    }

    /// <summary>
    /// Scans the tiers in array order and keeps the last one whose threshold the score meets, so
    /// tiers need ascending scores. With tiers (100,5), (200,10) and (400,20), a score of 250 pays
    /// 10, and the next tier shown is 20 coins at 400. A score below every tier pays 0 and shows
    /// the first tier; a score at or past the last tier shows "NA".
    /// </summary>
    int getReward( int score)
    {
        int ret = 0;
        int retIndex = -1;
        int indexHelper = 0;

        foreach( coinReward curRew in coinRewards)
        {
            if (score >= curRew.score)
            {
                ret = curRew.reward;
                retIndex = indexHelper;
            }
            indexHelper = indexHelper + 1;
        }

        if (RewardValue != null)
        {
            RewardValue.text = ret.ToString();
        }

        int nextIndex = retIndex + 1;
        if( nextIndex < coinRewards.Length)
        {

            if ( nextRewardValue != null)
            {
                nextRewardValue.text = coinRewards[nextIndex].reward.ToString();
            }

            if (nextScoreForNextReward != null)
            {
                nextScoreForNextReward.text = coinRewards[nextIndex].score.ToString();
            }
        }
        else
        {
            if (nextRewardValue != null)
            {
                nextRewardValue.text = "NA";
            }

            if (nextScoreForNextReward != null)
            {
                nextScoreForNextReward.text = "NA";
            }
        }

        return ret;
    }

    /// <summary>
    /// A food object, and the head count at which setAllSpawned turns it on.
    /// </summary>
    [System.Serializable]
    public class appleConfig
    {
        public int minSnakeCnt;
        public GameObject objectToActivate;
    }

    /// <summary>
    /// A score threshold and the coins that getReward pays for reaching it.
    /// </summary>
    [System.Serializable]
    public class coinReward
    {
        public int score;
        public int reward;
    }

    /// <summary>
    /// Clears the static reference and the scene flag.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        miniGameSzene = false;
    }


}
