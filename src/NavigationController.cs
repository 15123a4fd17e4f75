/*
 * A single object that survives scene loads and runs scene changes behind a full-screen black
 * panel. GoToScene turns input off and clears the localization text map. It then starts a
 * coroutine that may wait briefly, stops the music and slides the panel across the screen. Next it
 * loads the scene asynchronously, starts that scene's music, slides the panel away and turns input
 * back on. The static inProcess flag is set by each fade coroutine and cleared when a transition
 * finishes. Start runs a single fade-in when the game launches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NavigationController : MonoBehaviour {
	public static NavigationController instance = null;
	public GameObject fadeOutCanvasPrefab;
	private GameObject fadeOutCanvas;
	private Image blackSquare;
	public float fadeSpeed = 0.4f;
	public float mapDelay = 0.1f;
	public float clearLevelDelay = 2.5f;

	public static bool inProcess;

	void Awake ()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			// A duplicate destroys itself and returns early, so DontDestroyOnLoad is never applied
			// to it.
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	void Start ()
	{ // fade in to the first scene
		// The canvas must exist before any fade, because every fade coroutine uses blackSquare.
		CreateFadeOutCanvas ();
		StartCoroutine(FadeIn ());
		inProcess = false;
	}

	public void GoToScene(string name)
	{
		// Input stays off for the whole transition; GoToScene_Delayed turns it back on at the end.
		DisableEventSystem ();
		Localization.instance.textMap.Clear ();
		StartCoroutine(GoToScene_Delayed(name));
	}

	//* Object Creation
	void CreateFadeOutCanvas()
	{
		// Parented to this persistent object, so the canvas also survives scene loads.
		fadeOutCanvas = Instantiate (fadeOutCanvasPrefab, transform);
		// Takes the first Image found under the canvas as the panel that every fade drives.
		blackSquare = fadeOutCanvas.GetComponentInChildren<Image> ();
	}

	//* Enumerators
	IEnumerator FadeOut()
	{
		float i = 0;
		inProcess = true;
		fadeOutCanvas.SetActive (true);
		while (i < 1.0) {
			blackSquare.material.SetFloat ("_Fade", i);
			// The step is frame time divided by fadeSpeed, so fadeSpeed 0.4 makes the fade last
			// about 0.4 seconds.
			i += Time.deltaTime / fadeSpeed;
			yield return new WaitForFixedUpdate ();
		} 
		// The loop stops once i passes 1, so the end value is set explicitly.
		blackSquare.material.SetFloat ("_Fade", 1);
	}

	IEnumerator FadeOutEnter()
	{
		float i = 1;
		inProcess = true;
		blackSquare.material.SetFloat ("_Fade", 1);
		fadeOutCanvas.SetActive (true);
		RectTransform myRect = blackSquare.GetComponent<RectTransform> ();
		// The panel is pushed 20 units past the parent's width so it starts fully out of view. A
		// parent 800 wide gives 820.
		float width = blackSquare.transform.parent.GetComponent<RectTransform> ().rect.width + 20;
		myRect.offsetMin = new Vector2 (width, 0);
		myRect.offsetMax = new Vector2 (0, 0);
		while (i > 0) {
			yield return new WaitForEndOfFrame();
			// The left edge moves from width toward 0 as i falls. With width 820 and i at 0.5, the
			// edge sits at 410.
			myRect.offsetMin = new Vector2 (i * width, 0);
			i -= Time.deltaTime / fadeSpeed;
			yield return new WaitForFixedUpdate ();
		} 
		myRect.offsetMin = new Vector2 (0, 0);
	}

	IEnumerator FadeIn()
	{
		float i = 1;
		inProcess = true;
		fadeOutCanvas.SetActive (true);
		while (i > 0)
		{
			blackSquare.material.SetFloat ("_Fade", i);
			i -= Time.deltaTime / fadeSpeed;
			yield return new WaitForFixedUpdate ();
		}
		blackSquare.material.SetFloat ("_Fade", 0);
		fadeOutCanvas.SetActive (false);
	}

	IEnumerator FadeInEnter()
	{
		float i = 0;
		inProcess = true;
		blackSquare.material.SetFloat ("_Fade", 1);
		fadeOutCanvas.SetActive (true);
		RectTransform rect = blackSquare.GetComponent<RectTransform> ();
		blackSquare.transform.localScale = new Vector3 (1, 1, 1);
		// Offsets are reset so the panel covers the screen before it starts to slide away.
		rect.offsetMin = new Vector2 (0, 0);
		rect.offsetMax = new Vector2 (0, 0);
		float width = blackSquare.transform.parent.GetComponent<RectTransform> ().rect.width + 20;
		while (i < 1)
		{
			yield return new WaitForEndOfFrame();
			// Pulls the right edge in by i times width until the panel has moved fully off the
			// screen.
			rect.offsetMax = new Vector2 (-i * width, 0);
			i += Time.deltaTime / fadeSpeed;
			yield return new WaitForFixedUpdate ();
		}
		rect.offsetMax = new Vector2 (-width, 0);
		blackSquare.material.SetFloat ("_Fade", 0);
		fadeOutCanvas.SetActive (false);
	}

	IEnumerator GoToScene_Delayed(string name)
	{
		// Only these two scene names get the extra mapDelay wait before the transition.
		if (name == "Level" || name == "EndingScene")
		{
			yield return new WaitForSeconds (mapDelay);
		}
		// fade to black, load next scene
		if (SoundController.instance != null)
		{
			SoundController.instance.StopMusic ();
		}
		yield return FadeOutEnter();
		// Both EventsHandler flags are cleared while the screen is covered, before the new scene
		// loads.
		EventsHandler.deathProcessUnderway = false;
		EventsHandler.clearProcessUnderway = false;
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(name);
		// Yielding the AsyncOperation resumes this coroutine only once the scene has finished
		// loading.
		yield return asyncLoad;
		if (SoundController.instance != null)
		{
			SoundController.instance.PlayMusic (name);
		}
		yield return FadeInEnter();
		inProcess = false;
		// Passing true turns input and the event system back on.
		DisableEventSystem (true);
	}

	/// <summary>
	/// The state parameter works both ways: false turns input off and true turns it on. It sets
	/// GameController.keysActive and, when an EventSystem is found, its enabled flag; if none is
	/// found, only the keys flag changes.
	/// </summary>
	public static void DisableEventSystem(bool state = false)
	{
		GameController.keysActive = state;
		UnityEngine.EventSystems.EventSystem eventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem> ();
		if (eventSystem != null) {
			eventSystem.enabled = state;
		}
	}
}
