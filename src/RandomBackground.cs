/*
 * Shows a random background sprite at Start and reloads the active scene when R is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RandomBackground : MonoBehaviour {

    public Image BgImage;
    public Sprite[] bgimages;  
	
	
	void Start()
	{
        // The integer upper bound is exclusive, so every index is valid.
        BgImage.sprite = bgimages[Random.Range(0, bgimages.Length)];

	}

  void Update()
	{
		// Pressing R reloads the scene once.
		if (Input.GetKeyDown(KeyCode.R))
			restart ();	  
	}

	public void restart()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
}
