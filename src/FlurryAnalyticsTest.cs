/*
 * Test screen that draws six immediate-mode GUI buttons, each sending a plain, parameterised or
 * timed event through the FlurryAnalytics singleton, with the running platform's name appended to
 * every event name; Escape quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsTest : MonoBehaviour
{
	/// <summary>
	/// Three buttons share the shorter screen side less 40 pixels of margin; on a 1080 by 1920
	/// screen that is (1080 - 40) / 3 = 346 in integer math. It is evaluated once when the
	/// component is created.
	/// </summary>
	private float _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40)/3, _buttonHeight = 60;

	/// <summary>
	/// OnGUI can run several times per frame, but GUI.Button returns true only for the event that
	/// completes the click, so one press logs one event.
	/// </summary>
	void OnGUI()
	{
		// Buttons sit in two rows at y 100 and 200, three per row at x 10, 20 + width and 30 + 2 ×
		// width, leaving 10-pixel gaps.
		if(GUI.Button(new Rect(10,100,_buttonWidth, _buttonHeight), "Log Event"))
		{
			FlurryAnalytics.Instance().LogEvent("TEST_EVENT_NO_PARAMS_" + Application.platform.ToString());
		}

		if(GUI.Button(new Rect(20 + _buttonWidth,100,_buttonWidth, _buttonHeight), "Log Event\n(With params)"))
		{
			Dictionary<string,string> _params = new Dictionary<string,string>();
			_params.Add("key0", "val0");
			_params.Add("key1", "val1");
			_params.Add("key2", "val2");

			FlurryAnalytics.Instance().LogEvent("TEST_EVENT_WITH_PARAMS_" + Application.platform.ToString(), _params, false);
		}

		// This event and the timed one with params use the same name as End Timed Event, which is
		// what lets that button close them.
		if(GUI.Button(new Rect(30 + _buttonWidth*2,100,_buttonWidth, _buttonHeight), "Log Timed Event"))
		{
			FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
		}

		if(GUI.Button(new Rect(10,200,_buttonWidth, _buttonHeight), "Log Timed Event\n(With params)"))
		{
			Dictionary<string,string> _params = new Dictionary<string,string>();
			_params.Add("key0", "val0");
			_params.Add("key1", "val1");
			_params.Add("key2", "val2");

			FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString(), _params);
		}

		if(GUI.Button(new Rect(20 + _buttonWidth,200,_buttonWidth, _buttonHeight), "End Timed Event"))
		{
			FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
		}

		if(GUI.Button(new Rect(30 + _buttonWidth*2,200,_buttonWidth, _buttonHeight), "End Timed Event\n(With params)"))
		{
			Dictionary<string,string> _params = new Dictionary<string,string>();
			_params.Add("end_key0", "end_val0");
			_params.Add("end_key1", "end_val1");
			_params.Add("end_key2", "end_val2");
			FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_WITH_PARAMS_" + Application.platform.ToString(), _params);
		}
	}
	
	void Update ()
	{
		// On Android the Escape key code also reports the back button.
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
}
