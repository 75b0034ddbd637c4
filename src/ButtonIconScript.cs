using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the interstitial of the ad list once the list is downloaded. Off Android, a click passes
/// the parental gate first.
/// </summary>
public class ButtonIconScript : MonoBehaviour
{
	public static bool interstitialAdsShowing;
	public GameObject InterstitialPanel;
	public Image InterstitialImage;

	void OnEnable()
	{
		XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
	}
	void OnDisable()
	{
		XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
	}

	void HandlefinishedDownloadingXML(bool finished)
	{
		if (finished)
			StartCoroutine (XmlDownloaderUnityScript.instance.DownloadInterstitial (new System.Action<Sprite> ((_sprite) =>
				{
					if (_sprite != null) {
						InterstitialImage.sprite = _sprite;
						InterstitialPanel.SetActive (true);
						interstitialAdsShowing = true;
					}
				})));
	}

	/// <summary>
	/// The panel's image button passes true, its close button false.
	/// </summary>
	public void InterstialAdClickedOrClosed(bool clicked)
	{
		InterstitialPanel.SetActive (false);
		interstitialAdsShowing = false;
		if (clicked) {
			if (Application.platform == RuntimePlatform.Android) {
				XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl ();
			} else {
				XmlDownloaderUnityScript.instance.Clicked_Adtype = "Interstitial";
				if (XmlDownloaderUnityScript.show_ParentalGate != null)
					XmlDownloaderUnityScript.show_ParentalGate ();
			}
		}
	}
}
