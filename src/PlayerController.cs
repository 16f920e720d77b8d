/*
 * Drives a forward-moving player: FixedUpdate pushes it ahead each physics step, Update turns it
 * from screen-half taps or arrow keys, and trigger contacts with enemies, walls and cheese end the
 * run or collect cheese. Two coroutines started in Start run side by side, one adding a point
 * every half second and one refilling the boost gauge, which BoostSpeed empties and restarts.
 * Cheese count, high score, an instruction flag and a death counter live in PlayerPrefs; Awake
 * reads them, and deaths, pickups and finished rewarded ads write them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class PlayerController : MonoBehaviour
{
    [HideInInspector]
    public bool PlayerAlive = true;
    public float speed;
    public int angle;
    public Text Score;
    public int score;
    public Text finalscore;
    public Text HighScore;
    public Text CheeseCount;
    int cheeseCount;
    int highScore;
    bool boostSpeed;
    public Transform[] cheesePos = new Transform[12];

    Animator anim;
    Animator CamAnim;
    Animator GrassAnim;
    public GameObject MenuPanel;
    public GameObject ReplayPanel;
    public GameObject Fadein;
    public GameObject StartAnim;
    public GameObject Rat;
    public GameObject Cats;

    /// <summary>
    /// Awake sets this to the most recent PlayerController so other scripts can reach it without a
    /// reference.
    /// </summary>
    public static PlayerController instance = null;
    AudioSource Source;
    public AudioClip deadclip;
    public AudioClip cheeseClip;

    /// <summary>
    /// These counters are static, so they persist across scene loads within one app session, unlike
    /// ads, which is saved to PlayerPrefs.
    /// </summary>
    private static int advertise;
    private static int rewardedCount;

    //boost
    float fillAmount;
    public Image Boost;
    public Button BoostButton;
    public GameObject BoostButt;
    //boost
    int boosted;
    int inst;
    int ads;

    private void Awake()
    {
        // Each value is read with a default of 0 and written straight back, so both keys exist
        // after the first launch.
        cheeseCount = PlayerPrefs.GetInt("CheeseCount", 0);
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        PlayerPrefs.SetInt("CheeseCount", cheeseCount);
        PlayerPrefs.SetInt("HighScore", highScore);
        CheeseCount.text = "X" + cheeseCount.ToString();

        instance = this;
        HighScore.text = "HighScore :" + PlayerPrefs.GetInt("HighScore", 0);
        CheeseCount.text = PlayerPrefs.GetInt("CheeseCount", 0).ToString();
        inst = PlayerPrefs.GetInt("Inst", 0);
        ads = PlayerPrefs.GetInt("Ads", 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        BoostButton.interactable = false;
        CamAnim = Camera.main.GetComponent<Animator>();
        anim = GetComponent<Animator>();
        Source = GetComponent<AudioSource>();
        StartCoroutine("ScoreIncreaser");
        StartCoroutine("BoostIncreaser");
    }


    /// <summary>
    /// Only i == 1 does anything: it hides the menu and enables following, the rat, the cats, the
    /// score and the boost button.
    /// </summary>
    public void Buttons(int i)
    {
        if (i == 1)
        {

            MenuPanel.SetActive(false);
            Camera.main.GetComponent<CameraFollow>().enabled = true;
            StartAnim.SetActive(false);
            Rat.SetActive(true);
            Cats.SetActive(true);
            Score.gameObject.SetActive(true);
            HighScore.gameObject.SetActive(false);
            BoostButt.SetActive(true);
            // The instruction shows for 3.5 seconds only while Inst is 0; Inst is then set to 1,
            // so later runs skip it.
            if (PlayerPrefs.GetInt("Inst") == 0)
            {
                GameManager.instance.Instruction.SetActive(true);
                Invoke("DisableInst", 3.5f);

            }
            PlayerPrefs.SetInt("Inst", 1);
        }
    }

    void DisableInst()
    {
        GameManager.instance.Instruction.SetActive(false);
    }

    void CatCaughtRat()
    {
        ReplayPanel.SetActive(true);
        HighScore.gameObject.SetActive(true);
    }
    void OnTriggerEnter(Collider other)
    {
        // The PlayerAlive check stops a second enemy contact from counting the same death twice.
        if (other.gameObject.tag == "Enemy" && PlayerAlive)
        {
            advertise += 1;
            rewardedCount += 1;
            // Ads is read before this death's increment below; once it is above 10, an ad plays on
            // the 6th, 12th and later catches of the session, with a coin flip between a plain and
            // a rewarded ad.
            if (PlayerPrefs.GetInt("Ads") > 10 && advertise % 6 == 0)
            {
                if (Random.Range(0, 2) == 1)
                {
                    Advertisement.Show();
                }

                else
                {
                    ShowRewardedAd();
                }

            }
            ads += 1;
            PlayerPrefs.SetInt("Ads", ads);
            BoostButt.SetActive(false);
            PlayerAlive = false;
            Score.gameObject.SetActive(false);
            // The replay panel waits 2 seconds, while the death animation and camera shake play.
            Invoke("CatCaughtRat", 2f);
            Source.clip = deadclip;
            Source.Play();
            anim.SetBool("dead", true);

            CamAnim.SetBool("Shake", true);
            finalscore.text = Score.text;
            Score.text = string.Empty;
            Handheld.Vibrate();
            PlayerPrefs.SetInt("CheeseCount", cheeseCount);

            // The record changes only when strictly beaten, and the new value is then passed to
            // GameManager.PostScore.
            if (score > highScore)
            {
                highScore = score;
                PlayerPrefs.SetInt("HighScore", highScore);
                HighScore.text = "HighScore :" + highScore;
                GameManager.instance.PostScore(highScore);
            }

        }
        // Wall hits end the run at once, with no sound, animation or ad counting, and are not
        // gated by PlayerAlive.
        if (other.gameObject.tag == "walls")
        {
            PlayerAlive = false;
            ReplayPanel.SetActive(true);
            finalscore.text = Score.text;
            PlayerPrefs.SetInt("CheeseCount", cheeseCount);
            if (score > highScore)
            {
                highScore = score;
                PlayerPrefs.SetInt("HighScore", highScore);
                GameManager.instance.PostScore(highScore);
            }
        }
        if (other.CompareTag("Cheese"))
        {
            Source.clip = cheeseClip;
            Source.Play();
            cheeseCount += 1;
            CheeseCount.text = "X" + cheeseCount.ToString();
            other.gameObject.SetActive(false);
            // The integer Random.Range excludes its upper bound, so the index is 0 to Length-1;
            // one cheese object is reused by moving it to a random spawn point.
            other.transform.position = cheesePos[Random.Range(0, cheesePos.Length)].position;
            other.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Empties the gauge and restarts BoostIncreaser from zero; boosted = 1 lets FixedUpdate
    /// schedule the 3-second UnBoost exactly once.
    /// </summary>
    public void BoostSpeed()
    {
        boostSpeed = true;
        boosted = 1;
        BoostButton.interactable = false;
        Boost.fillAmount = 0;
        fillAmount = 0;
        StopCoroutine("BoostIncreaser");
        StartCoroutine("BoostIncreaser");

    }
    /// <summary>
    /// Each 0.1 s step adds 0.035, so fillAmount passes 1 after 29 steps (1.015), about 2.9 s, and
    /// re-enables the button; the loop stops after 32 steps (1.12).
    /// </summary>
    IEnumerator BoostIncreaser()
    {
        while (fillAmount < 1.1f)
        {
            Boost.fillAmount = fillAmount;
            fillAmount += .035f;
            yield return new WaitForSeconds(.1f);
            if (fillAmount > 1)
            {
                BoostButton.interactable = true;
            }
        }
    }
    void UnBoost()
    {
        boostSpeed = false;
    }

    public void loadgame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep; boosting adds 3 units per
    /// second to speed.
    /// </summary>
    void FixedUpdate()
    {
        if (PlayerAlive)
        {
            if (boostSpeed)
            {
                transform.Translate(Vector3.forward * (speed + 3f) * Time.deltaTime);
                // Clearing boosted right away keeps later physics steps from queuing more UnBoost
                // calls.
                if (boosted == 1)
                {
                    boosted = 0;
                    Invoke("UnBoost", 3f);
                }

            }
            else
            {
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }

        }
    }

    IEnumerator ScoreIncreaser()
    {

        // The score rises by 2 per second and keeps running until the coroutine is stopped or the
        // object is disabled.
        while (true)
        {
            score++;
            Score.text = "Score: " + score.ToString();
            yield return new WaitForSeconds(0.5f);

        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            var point = Input.mousePosition.x;
            // A press exactly at the middle, or at either screen edge, turns neither way.
            if (point < Screen.width / 2 && point > 0)
            {
                Left();
                Debug.Log(" Go left");
            }
            if (point > Screen.width / 2 && point < Screen.width)
            {
                Right();
                Debug.Log("Go Right");
            }
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Left();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Right();
        }
    }


    void Right()
    {
        // angle is the turn rate in degrees per second around the vertical axis.
        transform.Rotate(Vector3.up * angle * Time.deltaTime);
    }

    void Left()
    {
        transform.Rotate(-Vector3.up * angle * Time.deltaTime);
    }

    public void ShowRewardedAd()
    {
        // If the rewarded video isn't ready, nothing is shown and no reward is given.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad adds 10 cheese and saves the total; skipped or failed ads are
            // just logged.
            case ShowResult.Finished:
                cheeseCount = cheeseCount + 10;
                CheeseCount.text = cheeseCount.ToString();
                PlayerPrefs.SetInt("CheeseCount", cheeseCount);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
