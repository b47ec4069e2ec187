/*
 * Persistent splash singleton that loads the Start scene additively on Awake. Its FadeOut
 * coroutine fades the first Image found on it or its children to transparent over about one
 * second, then destroys the splash object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashManager : SingletonMonoBehaviour<SplashManager>
{	
	protected override void Awake ()
	{	
		base.Awake ();
		DontDestroyOnLoad (gameObject);
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Start", LoadSceneMode.Additive);
	}

	public IEnumerator FadeOut ()
	{
		Image img = GetComponentInChildren<Image> ();

		float x = 0;
		while (x < 1) {
			x += Time.deltaTime;
			img.color = new Color (1, 1, 1, 1 - x);
			yield return 0;	
		}

		DestroyObject (gameObject);
	}
	
}
