/*
 * Makes splashImage fully transparent on start, then fades it to opaque over 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashOthers : MonoBehaviour {

	public Image splashImage;
	
	IEnumerator Start ()
	{		
		splashImage.canvasRenderer.SetAlpha(0.0f);
		
		FadeIn ();
		
		yield return new WaitForSeconds (1.5f);
	}
	
	void FadeIn()
	{
		splashImage.CrossFadeAlpha(1.0f, 1.5f, false);
	}
}
