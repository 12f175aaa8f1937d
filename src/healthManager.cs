/*
 * Runs the rounds. Each frame it turns the hps values that players write into health-bar fills and
 * counts fallen players. Once three or more are down, it runs a three-second countdown that
 * credits the survivor one win and then restarts the round. Restart resets the players, replays
 * the fight banner and advances the round announcement. When a player passes two wins, it stores
 * that index in dataHub, spawns gameOverObject and switches Update to shrinking this object's
 * height. shortpause, copied by each playerController every frame, stays true during the countdown
 * so no health is lost then.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthManager : MonoBehaviour {

	/// <summary>
	/// Indexed by player number minus one and written by playerController; health, victories and
	/// wincount are indexed in step and must be at least as long.
	/// </summary>
	public float [] hps;
	public string winscreen;
	public Image [] health;
    public GameObject[] victories;
    private GameObject[] players;
	public int []wincount;
	/// <summary>
	/// Recounted every frame; reset below three, but at three or more it is left until Restart
	/// clears it.
	/// </summary>
	public int loosers;
    public float fillamount;
    public bool shortpause;
    private Text countdown;
    private float sizer = 2;
    public bool gameOver = false;
    private float speed = 100;
    private float timer = 3;
    private int fontsize;
    /// <summary>
    /// countround allows one win credit per countdown, and onceinalifetime re-arms it on the first
    /// GameOver call after a Restart.
    /// </summary>
    private bool countround = true;
    private float scaling = 1;
    private int healthmax;
    private bool onceinalifetime;
    private GameObject fight;
    private Vector2 fightsize;
    private Text fighttext;
    private bool doscale;
    private int winningplayer = -1;
    public GameObject gameOverObject;
    private int round;
    public AudioClip[] audioRoundAnnouncements;
    public AudioClip[] audioCounting;

    void Start () {

        round = 0;

        countdown = GetComponentInChildren<Text>();
        fontsize = countdown.fontSize;
        players = GameObject.FindGameObjectsWithTag("Player");
        // The first tagged player's starting health becomes the bar denominator.
        healthmax = players[0].GetComponent<playerController>().health;
        fight = GameObject.Find("fight");
        fightsize = fight.transform.localScale;
        fighttext = fight.GetComponent<Text>(); 
        // GameObject.Find only sees active objects, so "fight" must start active; it is hidden
        // only after its scale and text are captured.
        fight.SetActive(false);

        if (audioRoundAnnouncements.Length > round)
            GameManager.GM.playAudio(Vector3.zero, audioRoundAnnouncements[round]);
    }

	void Update () {


        if (!gameOver)
        {

                // After a Restart, the banner grows by scaling per second and loses alpha at 1 per
                // second. It is hidden after about a second, then restored to its original scale
                // and full alpha for the next round.
                if (doscale)
                {

                    fight.transform.localScale = new Vector2(fight.transform.localScale.x + Time.deltaTime * scaling, fight.transform.localScale.y + Time.deltaTime * scaling);
                    fighttext.color = new Color(fighttext.color.r, fighttext.color.g, fighttext.color.b, fighttext.color.a - Time.deltaTime * 1);
                    if (fighttext.color.a <= 0)
                    {
                        fighttext.transform.localScale = fightsize;
                        doscale = false;
                        fighttext.color = new Color(fighttext.color.r, fighttext.color.g, fighttext.color.b, 1);
                        fight.SetActive(false);

                    }

            }

            for (int i = 0; i < hps.Length; i++)
            {

                // A fourth win ends the match.
                if (wincount[i] > 2)
                {

                    dataHub.Winner = i;
                    Instantiate(gameOverObject);
                    gameOver = true;
                }

                if (wincount[i] > 0)
                {
                    

                    Image[] winningimages = victories[i].GetComponentsInChildren<Image>();

                    // Enables the first wincount images under victories[i], which therefore needs
                    // at least that many Image children.
                    for (int j = 0; j < wincount[i];j++)
                    {
                        winningimages[j].enabled = true;
                    }

                }

                if (hps[i] > 0)
                {

                    // For example, with hps 3 and healthmax 5, the fill is 0.6.
                    if (health[i] != null)
                        health[i].fillAmount = hps[i] / healthmax;

                }
                if (hps[i] <= 0)
                {

                    if (health[i] != null)
                        health[i].fillAmount = 0;

                    loosers++;


                }



            }

            // Fewer than three down means the round continues, and the count starts from zero next
            // frame.
            if (loosers < 3)
            {

                loosers = 0;
            }


            // With four players, three down leaves one survivor, who is passed to GameOver every
            // frame until the countdown ends; when the last ones fall together, -1 passes no one.
            if (loosers >= 3)
            {

                winningplayer = -1;
                for (int i = 0; i < hps.Length; i++)
                {

                    if (hps[i] > 0)
                    {
                        winningplayer = i;

                    }

                }

                GameOver(winningplayer);

            }

        }
        else
        {
            // Shrinks height at 0.9 units per second, so a height of 1 reaches 0 in about 1.1
            // seconds.
            transform.localScale = GameManager.GM.approach_vec3(transform.localScale, new Vector3(1, 0, 1), 0.9f*Time.deltaTime);
        }

    }


    void GameOver(int playerwin)
    {

        shortpause = true;
        timer -= Time.deltaTime;

        string prev = countdown.text;

        // Shows the truncated timer plus one: 2.4 shows "3" and 1.9 shows "2".
        countdown.text = ((int)timer + 1).ToString();

        // Plays a count clip when the shown digit changes, indexed by the truncated timer. The
        // first frame changes "" to "3" and plays audioCounting[2].
        if (countdown.text != prev && audioCounting.Length>(int)timer)
            GameManager.GM.playAudio(Vector3.zero, audioCounting[(int)timer]);
         


        if (onceinalifetime)
        {
            countround = true;
            onceinalifetime = false;

        }

        // The win-credit check below still runs in the frame that restarts.
        if (timer <= 0)
        {


            Restart();

        }

        // Credits at most once per countdown, on the first frame that has a survivor.
        if (countround && playerwin >= 0)
        {
            wincount[playerwin]++;
            countround = false;
        }
    }

    void Restart()
    {
        shortpause = false;
        loosers = 0;
        timer = 3.0f;
        onceinalifetime = true;
        fight.SetActive(true);

        doscale = true;
        round++;
        if (audioRoundAnnouncements.Length > round)
            GameManager.GM.playAudio(Vector3.zero, audioRoundAnnouncements[round]);

        for (int i = 0; i < players.Length; i++)
        {
            playerController controller = players[i].GetComponent<playerController>();

            controller.Reset();
            controller.alive = true;
            controller.state = "idle";
            // Health is written to hps at once, so the next Update does not count these players as
            // down before their own Update runs.
            controller.health = 5;
            hps[controller.player - 1] = controller.health;
            

        }

        // Cleared so the next countdown's first digit counts as a change and plays its clip.
        countdown.text = "";
    }

}
