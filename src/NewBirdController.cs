/*
 * Flies this object toward the object tagged CounterPosition once starttime has passed, and
 * destroys it five seconds after Start.
 */
using UnityEngine;

public class NewBirdController : MonoBehaviour {
    public  Transform target;
    public  float starttime;
    private float time;
    public float movespeed = 3f;

	// Use this for initialization
	void Start ()
    {
        target = GameObject.FindGameObjectWithTag("CounterPosition").transform;
        Destroy(this.gameObject , 5f);    
	}
	
	// Update is called once per frame
	void Update () 
	{
        time += Time.deltaTime;

        if (time > starttime)
        {

            // Each frame covers a fraction deltaTime * movespeed * 0.5 of the rest, about 0.025 at
            // 60 fps and speed 3, so it slows near the target.
            transform.position = Vector3.Slerp(transform.position ,target.position, Time.deltaTime * movespeed * 0.5f);
        }
	}
}
