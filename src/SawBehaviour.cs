/*
 * Drives a spinning saw. When moving, Start picks one of the first six objects tagged "wall",
 * places the saw there and gives it a random speed along that wall's up direction. After a
 * 0.8-second delay, Update moves it every frame. The sprite shows one of three blood stages chosen
 * by blood, which playerController increments on each hit, and the saw removes itself on entering
 * a trigger tagged sawdestroy.
 */
using UnityEngine;

public class SawBehaviour : MonoBehaviour {

    public bool moving = true;
    public Sprite[] saw;
    private GameObject[] walls;
    private SpriteRenderer myrend;

    public float rotateSpeed = 1;
    private int wall;
    private float speed;
    private float speedmax = 9;
    private float speedmin = 5;
    private float xmin = -3;
    private float xmax = 3;
    private float x;
    private GameObject myWall;
    private Vector2 velo;
    private float staytime = 0.8f;
    public int blood;

    private float angle;

    void Start()
    {

        myrend = gameObject.GetComponent<SpriteRenderer>();

        if (moving)
        {
            walls = GameObject.FindGameObjectsWithTag("wall");
            speed = Random.Range(speedmin, speedmax);
            x = Random.Range(xmin, xmax);
            // The int range gives 0 to 5, so at least six objects tagged "wall" must exist or the
            // index below throws.
            wall = Random.Range(0, 6);
            myWall = walls[wall];

            transform.position = new Vector3(myWall.transform.position.x, myWall.transform.position.y, 0.2f);

            // Velocity in units per second; Update scales it by each frame's deltaTime.
            velo = myWall.transform.up * speed;
        }

    }

    void Update()
    {

        // Added once per frame without deltaTime, so the spin rate follows the frame rate.
        angle += rotateSpeed;

        // The clamp keeps saw[blood] within indices 0 to 2, so the saw array needs at least three
        // sprites.
        if (blood > 2)
        {
            blood = 2;
        }
        myrend.sprite = saw[blood];

        staytime -= Time.deltaTime;

        transform.eulerAngles=new Vector3(0,0,angle);

        // Spawned saws spin in place for the first 0.8 seconds before they start travelling.
        if (staytime <= 0 && moving)
        {
            transform.position = new Vector3(transform.position.x + velo.x * Time.deltaTime, transform.position.y + velo.y * Time.deltaTime, 0.2f);
        }



    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "sawdestroy")
        {
            GameObject.Destroy(gameObject);
        }
    }



}
