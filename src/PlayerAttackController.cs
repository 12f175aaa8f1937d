/*
 * Dashes the player along its local up axis when the buttons named by weakAttack or heavyAttack
 * are pressed. It sets the playerController state and restores idle when the dash timer runs out.
 */
using UnityEngine;

public class PlayerAttackController : MonoBehaviour {
    public string weakAttack;
    public string heavyAttack;

    private Animator anim;
    private Rigidbody2D rb2d;

    private float dashTimer = 0;

    void Start () {
	    rb2d = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
    }

    void Update () {
        // Idle is set only on the frame the timer crosses zero; any new attack overwrites the
        // timer and restarts the dash.
        if (dashTimer > 0) {
            dashTimer -= Time.deltaTime;
            if (dashTimer <= 0) {
                transform.GetComponent<playerController>().state = "idle";
                anim.Play("idle");
            }
        }
        if (Input.GetButtonDown(heavyAttack)) {
            DoHeavyAttack();
        }
        // This is checked after the heavy attack, so if both are pressed in one frame, the weak
        // state, timer and speed win.
        if (Input.GetButtonDown(weakAttack)) {
            DoWeakAttack();
        }
    }

    private void DoHeavyAttack() {
        transform.GetComponent<playerController>().state = "heavy";
        dashTimer = 0.2f;
        
        rb2d.velocity = rb2d.transform.up*20;
    }

    private void DoWeakAttack() {
        transform.GetComponent<playerController>().state = "light";

        dashTimer = 0.125f;

        rb2d.velocity = rb2d.transform.up*15;
    }
}
