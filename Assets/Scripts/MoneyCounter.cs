/*
 * Keeps a coin total and shows it in every linked Text. Start loads the total from CoinBank, and
 * each addMoney call raises it, refreshes the texts and writes it to PlayerPrefs. The shown number
 * either jumps straight to the total, firing one coin animation trigger per coin added, or climbs
 * toward it in a coroutine. __actMoney is the real total and __displaydMoney is the value shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour
{
    private string keyMoney = "mm";

    public Text[] moneyText;

    public static MoneyCounter instance;

    private int __actMoney;

    [Range(0.01f, 0.9f)]
    public float lerpSpeed = 0.1f;

    /// <summary>
    /// The lerp aims this many coins above the total so the displayed value actually reaches it.
    /// </summary>
    private int __overShoot = 5;

    private float __displaydMoney;

    public float timeBetweenAnimation = 0.5f;

    public Animator coinAnimator;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // load already calls addMoney(0), so Start runs it twice. Each call snaps the display to
        // the total and saves it.
        load();
        actualizeUI();

        addMoney(0);
    }


    public void addMoney( int money, bool lerping = false)
    {
        __actMoney += money;

        if (!lerping)
        {
            __displaydMoney = __actMoney;
            StartCoroutine(animateCoins(money));
        }
        else
        {
            StartCoroutine(lerpingIncrease());
        }


        actualizeUI();

        save();
    }

    IEnumerator animateCoins( int nrOfCoins )
    {
        // Without an animator there is no wait, so one message is logged per coin in the same
        // frame.
        while( nrOfCoins > 0)
        {
            if (coinAnimator != null)
            {
                coinAnimator.SetTrigger("coins");
                yield return new WaitForSeconds(timeBetweenAnimation);
            }
            else
            {
                Debug.Log("add coin animation");
            }
            nrOfCoins--;
        }

        yield return null;
    }

    IEnumerator lerpingIncrease()
    {
       
        // Steps every 0.1 s and is clamped so it ends exactly on the total. With 100 shown, a
        // total of 122 and lerpSpeed 0.1, the first step gives 100 + 27 × 0.1 = 102.7, which is
        // shown as 103.
        while( __displaydMoney < __actMoney)
        {
            __displaydMoney = Mathf.Lerp(__displaydMoney, __actMoney + __overShoot, lerpSpeed);

            if (__displaydMoney > __actMoney)
                __displaydMoney = __actMoney;

            actualizeUI();

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void save()
    {
        // The total is written to the PlayerPrefs key in keyMoney, while load reads it from
        // CoinBank.getCoins.
        PlayerPrefs.SetInt(keyMoney, __actMoney);
    }

    public void load()
    {
        __actMoney = CoinBank.getCoins();
        addMoney(0);
    }

    private void actualizeUI()
    {
        if( moneyText != null)
        {
            foreach(var money in moneyText)
            {
                money.text = Mathf.RoundToInt(__displaydMoney).ToString();
            }
        }
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
