using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    //the charge bar for button 2 (the punch)
    public Image Button2Charge;

    //number of frames to wait before decrementing "seconds" by 1
    private int timerCounter;

    //number of seconds that currently remain on the clock. Has bearings on "minutes"
    private int seconds;

    //current red team score
    private int redPoints;

    //current blue team score
    private int bluePoints;

    //after a team earns this many points, they win and the session ends
    public int maxScore = 3;


    //the timer that tracks the game instance's time remaining
    public Text timer;

    //the number of updates the game should run relative to real time. Used for timer
    private int updatesPerSecond = 50;

    //the beginning minutes on the clock. Initial value and decrements are tracked here.
    private int minutes = 5;

    //score HUD and status bar
    public Text bluePointsText;
    public Text redPointsText;


    public Image blueBar;
    public Image  redBar;

    //set bar status for both teams to zero
    private void Start()
    {
        blueBar.transform.localScale = new Vector3(0, 0.5f, 1);
        redBar.transform.localScale = new Vector3(0, 0.5f, 0);

        redPointsText.text = "0";
        bluePointsText.text = "0";
    }

    //updates button2 to reflect current charge at the end of each update.
    public void setButton2Progress(float progress)
    {
        // Progress scales the bar's height: 0 is empty and 1 is full.
        Button2Charge.rectTransform.localScale = new Vector3(1, progress, 1);
    }

    //update red or blue score based on game event
    public void updateScore(bool forRedTeam)
    {
        if (forRedTeam)
        {
            redPointsText.text = "" + redPoints;
            // Bar width is the share of maxScore, e.g. 2 of 3 points gives 0.67. maxScore must
            // stay above zero.
            redBar.transform.localScale = new Vector3((float)redPoints / maxScore, 0.5f, 1);
        } else
        {
            bluePointsText.text = "" + bluePoints;
            blueBar.transform.localScale = new Vector3((float)bluePoints / maxScore, 0.5f, 1);
        }
    }

    public void FixedUpdate()
    {
        //decrement time
        if (--timerCounter <= 0)
        {
            // 50 matches Unity's default fixed step of 0.02 seconds. With another step length, the
            // clock runs off real time.
            timerCounter = updatesPerSecond;
            if (--seconds < 0)
            {
                seconds = 59;
                if (--minutes < 0)
                {
                    Debug.Log("Ending Game...");
                }
            }
            timer.text = "" + minutes + ":" + seconds;
        }
    }

    //updates score based on relevant game events
    public void Update()
    {
        // Totals are rebuilt every frame from each Player's synced pointsScored. Every
        // Player-tagged object needs a FlagPositionSync.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        redPoints = 0;
        bluePoints = 0;

        foreach (GameObject player in players)
        {
            FlagPositionSync sync = player.GetComponent<FlagPositionSync>();
            if (sync.onRedTeam)
            {
                redPoints += sync.pointsScored;
            }
            else
            {
                bluePoints += sync.pointsScored;
            }
        }

        updateScore(true);
        updateScore(false);
    }
}
