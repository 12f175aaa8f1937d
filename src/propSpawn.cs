/*
 * Scatters props once at start. Each prefab gets count[i] copies at random positions within a
 * fixed rectangle at z 0.5, with random angles from 0 to 180 degrees. count must be at least as
 * long as props, and null prefabs are skipped.
 */
using UnityEngine;

public class propSpawn : MonoBehaviour {

    public GameObject[] props;

    public int[] count;

    private float ymin = -2.56f;
    private float ymax = 4.71f;
    private float xmin = -4.66f;
    private float xmax = 2.7f;

    private float anglemin = 0;
    private float anglemax = 180;

    void Start () {

       for(int i=0;i< props.Length;i++)
        {
            for (int j = 0; j < count[i]; j++)
             {
                 if(props[i]!=null)
                Instantiate(props[i], new Vector3(Random.Range(xmin, xmax), Random.Range(ymin, ymax), 0.5f), Quaternion.Euler(0,0,Random.Range(anglemin, anglemax)));
             }

        }

    }
	
	void Update () {
		
	}
}
