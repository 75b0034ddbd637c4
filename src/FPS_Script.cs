using UnityEngine;
using UnityEngine.UI;

public class FPS_Script : MonoBehaviour {
	public Text fpsText;
	
	private float lastInterval;
	private int frames = 0;
	private float updateInterval = 1.0f;
	
	// Use this for initialization
	void Start () {
		// realtimeSinceStartup ignores Time.timeScale, so the readout keeps updating while the
		// game is paused.
		lastInterval = Time.realtimeSinceStartup;	
		frames = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		
		// Trigger the action, if interval elapsed
		if ( timeNow > lastInterval + updateInterval) {
			
			// calculate new sratistics
			float fps = frames / (timeNow - lastInterval);
			// For example, 50 frames over 1.0 s gives 50.00 FPS and 20.0 ms. The lower bound keeps
			// the division finite.
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
			
			fpsText.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
			
			// reset interval variables for the coming call
			frames = 0;
			
			lastInterval = timeNow;
		}
	}
}
