/*
 * Runs the move from title to gameplay and handles the back and exit flow. Playbtn_Clicked sets
 * start. Update then turns the main camera toward (-70, 180, 0) at rotspeeed degrees per second.
 * Within 0.1° it enables the gameplay UI, orbit control, animation and music. On scene 0, Escape
 * closes a showing interstitial or raises the exit panel, and after play it reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour {

    public float rotspeeed = 5.0f;
    bool start;
    Quaternion newrot;
	public GameObject Audio;
	public Animation SpaceAnim;
	public MouseRotating camerafollow;
	public GameObject startAsteroid;
	public GameObject Logo;
	public GameObject LeverGUI;
	public GameObject LocalLogo;
	public GameObject MainPanel;
	public GameObject XmlCanvas;
	public bool exited;
	public GameObject exitPanel;
	public GameObject playbtn;
	public GameObject backbtn;
	public AudioSource HornSound;
	/// <summary>
	/// Static flags keep their values across scene reloads, so Start resets them every time.
	/// </summary>
	public static bool exitapp;
	public static bool backpressed;
	public static bool isplaybtnclicked=false;

	// Use this for initialization
	void Start () {
		newrot = Quaternion.Euler (new Vector3 (-70, 180, 0));
		SpaceAnim.Stop ();
		Audio.GetComponent<AudioSource> ().Stop ();
		isplaybtnclicked = false;
		exitapp=false;
		backpressed=false;
	}
	public void PausePlayTemp()
	{
		// Toggles between paused and normal speed; any time scale other than 1 becomes 1.
		Time.timeScale = Time.timeScale == 1 ? 0 : 1;
	}
	public void Playbtn_Clicked()
	{
		isplaybtnclicked = true;
		XmlCanvas.SetActive (false);
		playbtn.SetActive (false);
		backbtn.SetActive (true);
		Camera.main.farClipPlane = 200;
		start = true;
		if(LocalLogo.activeInHierarchy){
			LocalLogo.SetActive (false);
		}

	}

	public void Horn(){
		HornSound.Play ();
	}

	public void Back(){
		if (!playbtn.activeInHierarchy) {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		}
		else {
			ShowExitScreen ();
		}
	}
	// Update is called once per frame
	void Update () {

		//For Android back button//
		if (Input.GetKeyDown (KeyCode.Escape) && !isplaybtnclicked && Application.loadedLevel < 1) {
			// Before play, Escape first closes an open interstitial and only asks to exit when
			// none is showing.
			if(ButtonIconScript.interstitialAdsShowing){
				backpressed=true;
				XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			}else{
				exitapp = true;
			}
		}
		else if (Input.GetKeyDown (KeyCode.Escape) && isplaybtnclicked && Application.loadedLevel < 1) {
			Application.LoadLevel (0);
		}
		if(exitapp){
			exitapp = false;
			backpressed=false;
			// exited stops the panel from reopening until CancelExit clears it.
			if(!exited){
				exited=true;

				exitPanel.SetActive(true);
				XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			}
		}
		if (start) {
			Camera.main.transform.localRotation = Quaternion.RotateTowards (Camera.main.transform.localRotation,  newrot , Time.deltaTime*rotspeeed);
		}
		// This check does not depend on start, so after arrival these activations repeat every
		// frame; the isPlaying check keeps the music from restarting.
		if (Quaternion.Angle (Camera.main.transform.localRotation, newrot) <= 0.1f) {
			start =false;
			MainPanel.SetActive(true);
			LeverGUI.SetActive(true);
			camerafollow.enabled = true;
			SpaceAnim.Play();
			backbtn.SetActive(true);
			if(!Audio.GetComponent<AudioSource>().isPlaying){
				Audio.GetComponent<AudioSource>().Play ();
			}			startAsteroid.SetActive(false);
			Logo.SetActive(false);
		}
	}
	private void ShowExitScreen()
	{
		exitPanel.SetActive(true);
	}
	public void Exit()
	{
		Application.Quit ();
	}
	public void CancelExit()
	{
		exited = false;
		exitPanel.SetActive (false);
	}
}
