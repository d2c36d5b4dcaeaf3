/*
 * Spawns copies of a bird prefab at a given transform's position and staggers when each starts
 * flying. Start stores the prefab and this instance in static fields so the static CreateBirds can
 * run the spawning coroutine on it.
 */
using UnityEngine;
using System.Collections;

public class NewBirdCreator : MonoBehaviour {

    
    public static GameObject newbird;

    public GameObject Bird_To_Create;
    private static NewBirdCreator instance;

    static Vector3 spawnPosition;

	// Use this for initialization
	void Start ()
	{

        newbird = Bird_To_Create;
        instance = this;

	}

   /// <summary>
   /// Requires NewBirdCreator to have run Start, since instance and newbird are set
   /// there.
   /// </summary>
   public static void CreateBirds(int num , Transform t)
   {
       spawnPosition = t.position;
        instance.StartCoroutine(CreateNewBirds(num));
   }

    public static IEnumerator CreateNewBirds(int num)
   {

        float delay = 0f;

        for (int i = 0; i < num; i++)
        {

            Debug.Log("I : " + i);

            // All birds appear in the same frame; only their start delays differ, 0, 0.3 and 0.6 s
            // for three birds.
            GameObject bird = Instantiate(newbird, spawnPosition , Quaternion.identity);
            bird.GetComponent<NewBirdController>().starttime = delay;
            delay += 0.3f;
            
        }

        
        yield return new WaitForSeconds(0f);
   }
}
