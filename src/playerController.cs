/*
 * Runs one fighter. It reads this player's own axis and button names, moves and turns a
 * Rigidbody2D, and cycles a string state through idle, run, light, heavy, dodge, damage and death.
 * A shared timer returns the fighter to idle when it runs out. Health is copied every frame into
 * healthManager.hps at index player - 1, and shortpause is read back to block health loss during
 * the round countdown. Trigger callbacks handle spikes, gaps, saws and hits from other players.
 * Damage gates on invincibility, turns the collider off for the protection time, and spawns blood
 * and screen shake.
 */
using UnityEngine;

public class playerController : MonoBehaviour
{
    /// <summary>
    /// Used as player - 1 to index hps, starting and startangle, so each of those arrays needs an
    /// entry for every player number in use.
    /// </summary>
    [Range(1, 4)]
    public int player;
    public bool alive = true;
    public float movespeed;
    public float deadzone;
    public int health = 5;
    public string state = "idle";
    private bool shortpause;
    private Rigidbody2D rb2d;
    private Animator anim;
    public float protectiontime;
    public float invincibletime;
    private UnityEngine.UI.Text winner;
    private healthManager handlehealth;
    private int myplayer;
    public string vertical1;
    public string horizontal1;
    public string dashr1;
    public string dashl1;
    public string weakAttack;
    public string heavyAttack;
    private bool inspike;
    private bool inhazard;
    private Collider2D mycol;
    /// <summary>
    /// While positive, the collider stays disabled, so no triggers or hits register.
    /// </summary>
    public float myprotect;
    /// <summary>
    /// While positive, Damage does nothing.
    /// </summary>
    public float myinvincible;
    private float dodgeTimer = 0.125f;
    private float lightTimer = 0.125f;
    private float heavyTimer = 0.2f;
    private float damageTimer = 0.2f;
    /// <summary>
    /// -1 marks no timed state; any other value counts down and then forces idle.
    /// </summary>
    public float timer = 0;
    public Vector3[] starting;
    public float[] startangle;

    public GameObject bloodSplash;

    public AudioClip[] audioHPHit;
    public AudioClip[] audioLPHit;
    public AudioClip[] audioDamaged;
    public AudioClip[] audioDead;
    public AudioClip[] audioDodge;
    public AudioClip[] audioAttack;


    void Start()
    {

        mycol = gameObject.GetComponent<Collider2D>();
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
        
        // Requires a scene object named "player health" carrying healthManager; its hps array must
        // already be sized when this Start runs.
        handlehealth = GameObject.Find("player health").GetComponent<healthManager>();
        myplayer = player - 1;

        handlehealth.hps[myplayer] = health;

        myprotect = 0;
        gameObject.transform.position = starting[myplayer];

        gameObject.transform.eulerAngles = new Vector3(0, 0, startangle[myplayer]);
    }

    void Update()
    {
        shortpause = handlehealth.shortpause;


        // A dead fighter is stopped and intangible until Restart sets alive again; the protection
        // check below then re-enables the collider.
        if (alive == false)
        {

            mycol.enabled = false;
            rb2d.velocity = new Vector2(0, 0);

        }

        if (alive)
        {

            if (myprotect > 0)
            {

                myprotect -= Time.deltaTime;

            }

            if (myinvincible > 0)
            {

                myinvincible -= Time.deltaTime;

            }

            // The collider is switched off during protection, so a fighter cannot be re-hit by
            // spikes or saws right after taking damage.
            if (myprotect > 0)
            {

                mycol.enabled = false;
            }

            if (myprotect <= 0)
            {

                mycol.enabled = true;
            }

            handlehealth.hps[myplayer] = health;

            // Setting alive false keeps this block from running again, and the z of 0.65 pushes
            // the body behind living fighters.
            if (health <= 0)
            {
                GameManager.GM.playAudio(transform.position, audioDead);

                transform.position = new Vector3(transform.position.x, transform.position.y, 0.65f);
                state = "death";
                anim.Play("death");
                alive = false;
                rb2d.velocity = Vector2.zero;
            }

            // A starting timer of 0 decrements below zero on the first frame and sets idle with
            // -1. A heavy attack sets 0.2, so idle returns about 0.2 seconds later.
            if (timer != -1)
            {


                timer -= Time.deltaTime;

                if (timer <= 0)
                {
                    state = "idle";
                    anim.Play("idle");
                    timer = -1;
                }
            }

            // Friction removes 10 × deltaTime of the velocity each frame, keeping about 83% per
            // frame at 60 fps. Attacks, dodges and damage are excluded so their lunge or knockback
            // carries through.
            if (state != "light" && state != "heavy" && state != "dodge" && state != "damage")
            {
                rb2d.velocity = rb2d.velocity - rb2d.velocity * 10 * Time.deltaTime;
            }

            // Inputs are read only when no timed state is running (timer is 0 or -1). If several
            // buttons go down in one frame, the later checks override the earlier ones, so dash
            // right wins.
            if (timer <= 0)
            {
                if (Input.GetButtonDown(heavyAttack))
                {
                    GameManager.GM.playAudio(transform.position, audioAttack, 1);
                    state = "heavy";
                    timer = heavyTimer;
                    // Lunges along the facing direction; the move code below keeps transform.up
                    // pointing where the fighter last ran.
                    rb2d.velocity = transform.up * 20;
                    if (Random.Range(0, 2) == 0)
                        anim.Play("punch_heavy_R");
                    else
                        anim.Play("punch_heavy_L");
                }

                if (Input.GetButtonDown(weakAttack))
                {
                    GameManager.GM.playAudio(transform.position, audioAttack, 0.7f, 0.8f);
                    state = "light";
                    timer = lightTimer;
                    rb2d.velocity = transform.up * 15;
                    if (Random.Range(0, 2) == 0)
                        anim.Play("punch_light_R");
                    else
                        anim.Play("punch_light_L");
                }

                if (Input.GetButtonDown(dashl1))
                {
                    state = "dodge";
                    timer = dodgeTimer;
                    rb2d.velocity = transform.right * -10;
                    anim.Play("dodge_L");
                    GameManager.GM.playAudio(transform.position, audioDodge);
                }

                if (Input.GetButtonDown(dashr1))
                {
                    state = "dodge";
                    timer = dodgeTimer;
                    rb2d.velocity = transform.right * 10;
                    anim.Play("dodge_R");
                    GameManager.GM.playAudio(transform.position, audioDodge);
                }

                if (state == "idle" || state == "run")
                {
                    var input = new Vector2(Input.GetAxisRaw(horizontal1), Input.GetAxisRaw(vertical1));


                    // Steering applies only while current speed is at most movespeed, so faster
                    // knockback is not overwritten by stick input.
                    if (input.magnitude > deadzone)
                        if (rb2d.velocity.magnitude <= movespeed)
                        {

                            // Caps diagonal input: (1,1) with magnitude 1.41 becomes about (0.71,
                            // 0.71).
                            if (input.magnitude > 1)
                            {
                                input = input.normalized;
                            }

                            // With input up (0,1), SignedAngle is 0, giving a rotation of 180 and
                            // a velocity of (0, -movespeed), so transform.up also points down.
                            // With input (1,0), the angle is -90, the rotation 270, and both
                            // transform.up and velocity point along +x.
                            transform.localRotation = Quaternion.AngleAxis(180f - Vector2.SignedAngle(Vector2.up, input), transform.forward);
                            rb2d.velocity = new Vector2(movespeed * input.x, -movespeed * input.y);

                            state = "run";

                            anim.Play("run");

                        }

                    // Below 0.25, the fighter snaps to a stop and goes idle.
                    if (rb2d.velocity.magnitude < 0.25f)
                    {
                        rb2d.velocity = new Vector2(0, 0);
                        state = "idle";
                        anim.Play("idle");
                    }

                }

            }
        }

    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        // inspike limits damage to one hit per entry until OnTriggerExit2D clears it.
        if (coll.gameObject.tag == "Spikes" && inspike == false)
        {
            if (alive)
            {
                // Counts only contact with this object's PolygonCollider2D, not other colliders on
                // it.
                if (coll.IsTouching(GetComponent<PolygonCollider2D>()))
                {
                    coll.gameObject.GetComponent<SpikeControl>().MakeBloody();
                    // Knockback of 5 along the spike's up direction; the damage state set by Stun
                    // keeps it from being damped.
                    rb2d.velocity = coll.gameObject.transform.up * 5;
                    Stun();
                    Damage();

                    inspike = true;
                }
            }
        }

        if (coll.gameObject.tag == "gap")
        {
            if (alive)
            {
                if (coll.IsTouching(GetComponent<PolygonCollider2D>()))
                {
                    // Gaps only push the fighter away along their up direction and do no damage.
                    rb2d.velocity = coll.gameObject.transform.up * 6;

                }
            }
        }


        if (coll.gameObject.tag == "hazard" && inhazard == false)
        {
            if (alive)
            {
                if (coll.IsTouching(GetComponent<PolygonCollider2D>()))
                {
                    // Saws push along their right direction, and the blood increment advances the
                    // saw's sprite.
                    rb2d.velocity = coll.gameObject.transform.right * 7;
                    Stun();
                    Damage();
                    inhazard = true;
                    coll.gameObject.GetComponent<SawBehaviour>().blood++;
                }
            }
        }

    }

    void OnTriggerStay2D(Collider2D coll)
    {

        if (coll.gameObject.tag == "Player")
        {
            if (alive)
            {
                // Player hits deal no health loss here; they stun the target and hand over the
                // attacker's velocity as knockback.
                if (state == "heavy" || state == "light")
                {
                    if (coll.gameObject.GetComponent<playerController>().alive)
                    {

                        if (state == "heavy")
                            GameManager.GM.playAudio(transform.position, audioHPHit);
                        else
                            GameManager.GM.playAudio(transform.position, audioLPHit);

                        coll.gameObject.GetComponent<playerController>().Stun();
                        coll.gameObject.GetComponent<Rigidbody2D>().velocity = rb2d.velocity;
                        rb2d.velocity = new Vector2(0, 0);
                        // Ending the attack at once limits each light or heavy attack to one hit;
                        // a timer of 0 reaches idle with -1 on the next Update.
                        timer = 0;
                        state = "idle";


                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {

        if (col.gameObject.tag == "Spikes")
        {
            if (alive)
                inspike = false;
        }
        if (col.gameObject.tag == "hazard")
        {
            if (alive)
                inhazard = false;
        }

    }

    /// <summary>
    /// Only a living fighter is stunned, and the camera object named "PixelCamera2D" must exist
    /// with a CameraFXController.
    /// </summary>
    public void Stun()
    {
        if (alive)
        {
            Stun(damageTimer);
            GameObject PixelCamera = GameObject.Find("PixelCamera2D");
            PixelCamera.GetComponent<CameraFXController>().Screenshake(0.25f);
        }
    }

    /// <summary>
    /// Unlike the overload above, this does not check alive.
    /// </summary>
    public void Stun(float seconds) 
    {
        state = "damage";
        timer = seconds;
        anim.Play("damage");
    }

    public void Reset()
    {
        gameObject.transform.position = starting[myplayer];
        gameObject.transform.eulerAngles = new Vector3(0, 0, startangle[myplayer]);
        // Update overwrites this from healthManager on the next frame.
        shortpause = false;

    }

    void Damage()
    {

        // Everything below, including blood and shake, is skipped while invincible. During
        // shortpause the hit still plays effects and grants protection but costs no health.
        if (myinvincible <= 0)
        {
            GameManager.GM.playAudio(transform.position, audioDamaged);
            GameObject PixelCamera = GameObject.Find("PixelCamera2D");
            PixelCamera.GetComponent<CameraFXController>().Screenshake(0.3f + Random.Range(0, 0.1f));
            if (!shortpause)
            {
                health -= 1;
            }
                

            myprotect = protectiontime;

            // The splash is rotated 90 degrees clockwise from the fighter's facing.
            Object.Instantiate(bloodSplash, transform.position, Quaternion.Euler(transform.rotation.eulerAngles - new Vector3(0, 0, 90)));

            if (health < 0)
            {
                health = 0;
            }

            myinvincible = invincibletime;

        }



    }

}
