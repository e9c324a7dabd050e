using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {

	public Image splashImage;
	//string of the scene we want to play after the splash screen is over
	public string loadLevel;
	
	IEnumerator Start ()
	{		
		// Start fully transparent so the fade-in runs from zero instead of jumping from the alpha
		// set on the Image.
		splashImage.canvasRenderer.SetAlpha(0.0f);
		
		FadeIn ();
		
		// 3.5 s is the 1.5 s fade-in followed by 2 s fully shown.
		yield return new WaitForSeconds (3.5f);
		
		FadeOut ();
		
		// Waits out the whole 2.5 s fade-out, so the next scene loads only once the image is
		// invisible.
		yield return new WaitForSeconds (2.5f);

		//change scene
		SceneManager.LoadScene (loadLevel);
	}
	
	void FadeIn()
	{
		splashImage.CrossFadeAlpha(1.0f, 1.5f, false);
	}

	void FadeOut()
	{
		splashImage.CrossFadeAlpha(0.0f, 2.5f, false);
	}
}
