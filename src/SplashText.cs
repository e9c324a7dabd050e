/*
 * Makes splashText fully transparent on start, then fades it to opaque over 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashText : MonoBehaviour {

	public Text splashText;
	
	IEnumerator Start ()
	{		
		splashText.canvasRenderer.SetAlpha(0.0f);
		
		FadeIn ();
		
		yield return new WaitForSeconds (3.5f);
	}
	
	void FadeIn()
	{
		splashText.CrossFadeAlpha(1.0f, 1.5f, false);
	}
}
