/*
 * Shows a banner ad in a top or bottom slot, refreshes its image through XmlDownloaderUnityScript,
 * and opens the ad's link when the banner is tapped. Images arrive through DownloadBanner
 * callbacks, which come from a 10-second repeating poll and from the downloader's
 * finishedDownloadingXML event. When a callback has no link, or the XML fails to load, a built-in
 * sprite and a fixed per-platform link are used instead. On Android a tap opens the link at once;
 * on other platforms parental_Submit must first get the right answer to a simple sum.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.Networking;

public class BannerAdsScript : MonoBehaviour
{
	private GoogleAnalyticsV4 googleAnalyticsV4;
	public string Analytics_appname;	
	/// <summary>
	/// Link opened on tap; a successful download or ShowDefaultImg sets it, so it stays null until
	/// one of them has run.
	/// </summary>
	string bannerLink;
	[SerializeField]
	Image bottomBanner,topBanner;
	[SerializeField]
	Sprite defaultBannerImg;
	public enum BannerType{Top,Bottom}
	public BannerType bannerType;
	/// <summary>
	/// Ad title from the download; it goes into analytics event names and, with spaces removed,
	/// into the campaign tags of the opened URL.
	/// </summary>
	string displayText=string.Empty;
	/// <summary>
	/// Copy of bannerLink taken at tap time, so a refresh while the parental question is open does
	/// not change the link that opens.
	/// </summary>
	string clickedUrl;
	public GameObject ParentalGate;


	public InputField parental_inputtext;

	int parental_result;
	public Text parental_questtext;
	
	/// <summary>
	/// The first poll fires 0.1 s after DisplayBannerAds, after this activation, so the
	/// activeInHierarchy check in showBannerAds sees the shown slot.
	/// </summary>
	void Start()
	{
		DisplayBannerAds();
		if (bannerType == BannerType.Bottom) {
			bottomBanner.gameObject.transform.parent.gameObject.SetActive (true);
			topBanner.gameObject.transform.parent.gameObject.SetActive (false);
		} else if (bannerType == BannerType.Top) {
			bottomBanner.gameObject.transform.parent.gameObject.SetActive (false);
			topBanner.gameObject.transform.parent.gameObject.SetActive (true);
		}
		googleAnalyticsV4 = GameObject.Find ("GAv4").gameObject.transform.GetComponent<GoogleAnalyticsV4> ();
	}
	void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so the static events never call a
		// disabled component.
		XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
		XmlDownloaderUnityScript.show_ParentalGate+=show_ParentalGate;

	}
	void OnDisable()
	{
		XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
		XmlDownloaderUnityScript.show_ParentalGate-=show_ParentalGate;

	}
	void showBannerAds()
	{
		// No download starts when neither slot's image is active in the hierarchy.
		if (bottomBanner.gameObject.activeInHierarchy || topBanner.gameObject.activeInHierarchy)
		StartCoroutine (XmlDownloaderUnityScript.instance.DownloadBanner (new System.Action<Sprite, string, string> ((_sprite, _urlToClick, _displaytxt) =>
			{
				// A null link means the downloader had no banner, so the default sprite and link
				// are used.
				if (_urlToClick != null)
				{
					Debug.Log("banner img downloaded");
					bottomBanner.sprite = _sprite;
					topBanner.sprite= _sprite;
					bannerLink = _urlToClick;
					// Both slots get the sprite; the images become fully opaque and their parent
					// backgrounds 60% opaque, as in ShowDefaultImg.
					Color color1 =bottomBanner.color;
					color1.a=1f;
					bottomBanner.color =color1;

					Color color2 =topBanner.color;
					color2.a=1f;
					topBanner.color =color2;

					Color color3 = bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color;
					color3.a = 0.6f;
					bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = color3;

					Color color4 = topBanner.transform.parent.gameObject.GetComponent<Image> ().color;
					color4.a = 0.6f;
					topBanner.transform.parent.gameObject.GetComponent<Image> ().color = color4;

					displayText = _displaytxt;
				}
				else{
						ShowDefaultImg();
				}
			})));
	}
		
	void show_ParentalGate()
	{
		DoParentalGateStuff ();
	}
	void DoParentalGateStuff()
	{
		ParentalGate.SetActive (true);
		
		parental_inputtext.text = string.Empty;
		
		// Random.Range with ints excludes the max, so the operands are 10–19 and 0–9 and the sum
		// is 10–28, always two digits; e.g. 14 + 7 = 21.
		int randomone = Random.Range(10,20);
		int randomtwo= Random.Range (0, 10);
		parental_questtext.text = string.Format ("{0} + {1} =",randomone,randomtwo);
		parental_result = randomone + randomtwo;
	}

	public void parental_Submit(){
	
		// Answers of any other length are ignored and left in the field; a wrong two-digit answer
		// clears the field for another try.
		if (parental_inputtext.text.Length == 2) {	
			if (int.Parse (parental_inputtext.text).Equals (parental_result)) {
				
				// Clicked_Adtype, set by the ad that opened the gate, picks which link a correct
				// answer opens.
				if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Banner") {
					NavigateToBannerUrl (clickedUrl);
				} else if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Interstitial") {
					XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl ();
				}

				ParentalGate.SetActive (false);
			} else {
				parental_inputtext.text = string.Empty;
			}
		} 
	}

	public void parental_goback(){
		ParentalGate.SetActive (false);
	}
	/// <summary>
	/// true means the XML is ready, so a banner download starts with the same callback as
	/// showBannerAds; false shows the default.
	/// </summary>
	void HandlefinishedDownloadingXML(bool finished)
	{

		if (finished) {
			StartCoroutine (XmlDownloaderUnityScript.instance.DownloadBanner (new System.Action<Sprite, string, string> ((_sprite, _urlToClick, _displaytxt) =>
				{
					if (_urlToClick != null)
					{
						Debug.Log("banner img downloaded");
						bottomBanner.sprite = _sprite;
						topBanner.sprite = _sprite;
						bannerLink = _urlToClick;
						Color color1 =bottomBanner.color;
						color1.a=1f;
						bottomBanner.color =color1;
						
						Color color2 =topBanner.color;
						color2.a=1f;
						topBanner.color =color2;


						Color color3 = bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color;
						color3.a = 0.6f;
						bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = color3;
						
						Color color4 = topBanner.transform.parent.gameObject.GetComponent<Image> ().color;
						color4.a = 0.6f;
						topBanner.transform.parent.gameObject.GetComponent<Image> ().color = color4;

						displayText = _displaytxt;

					}
					else{
						ShowDefaultImg();
					}
				})));
		} else {
			Debug.Log ("no xml file or no internet connection");
			ShowDefaultImg();
		}
	}

	void ShowDefaultImg()
	{
		Debug.Log ("Showing default img");
		bottomBanner.sprite = defaultBannerImg;
		topBanner.sprite = defaultBannerImg;
		
		Color color1 =bottomBanner.color;
		color1.a=1f;
		bottomBanner.color =color1;

		Color color2 =topBanner.color;
		color2.a=1f;
		topBanner.color =color2;

		Color color3 = bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color;
		color3.a = 0.6f;
		bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = color3;
		
		Color color4 = topBanner.transform.parent.gameObject.GetComponent<Image> ().color;
		color4.a = 0.6f;
		topBanner.transform.parent.gameObject.GetComponent<Image> ().color = color4;
		// Android gets one fallback link and every other platform gets another.
		if (Application.platform == RuntimePlatform.Android) {
			bannerLink = "https://play.google.com/store/apps/details?id=com.example.sampleapp&hl=en";
		} else {
			bannerLink = "https://itunes.apple.com/in/app/sample-app/id000000000?mt=8";
		}
	}
	
	/// <summary>
	/// Android opens the link at once; other platforms mark the click as a banner and show the
	/// parental question first.
	/// </summary>
	public void BannerAdsClicked()
	{
		clickedUrl = bannerLink;
		if (Application.platform == RuntimePlatform.Android) {
			NavigateToBannerUrl(clickedUrl);
		} else {
			XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
			show_ParentalGate ();
		}
	}
	
	void NavigateToBannerUrl(string urlLink)
	{
		FlurryAnalytics.Instance().LogEvent ("More Apps Small Banner Clicked - " + displayText);
		
		if (Application.platform == RuntimePlatform.Android) {
			googleAnalyticsV4.LogTiming (new TimingHitBuilder ().SetTimingCategory ("AdsLoadingIconads").SetTimingInterval (50).SetCampaignSource (Analytics_appname).SetCampaignMedium ("SmallBannerAds").SetCampaignContent (displayText.Replace (" ", string.Empty)).SetCampaignName (displayText));
			googleAnalyticsV4.LogEvent (new EventHitBuilder ().SetEventCategory ("Button Action").SetEventAction ("More Apps Small Banner Clicked - " + displayText));
			// The referrer carries URL-encoded utm fields: the app name, the medium and the title
			// with spaces removed; e.g. the title "Space Run" gives SpaceRun.
			string url = bannerLink+"&referrer=utm_source%3D"+Analytics_appname+"%26utm_medium%3DSmallBannerAds%26utm_content%3D"+displayText.Replace (" ", string.Empty)+"%26utm_campaign%3D"+displayText.Replace (" ", string.Empty);
			Application.OpenURL (url);
		} else {
			// The added parameters start with &, so they extend a query string already present in
			// the link.
			string url = urlLink+"&ct=SmallBannerAds-"+Analytics_appname+"&mt=8";
			Application.OpenURL (url);
		}
		
	}

	public void DisplayBannerAds()
	{
		// Polls every 10 s after a 0.1 s delay; HideBannerAds cancels it by the same method name.
		InvokeRepeating("showBannerAds", 0.1f, 10f);	
	}

	public void HideBannerAds()
	{
		CancelInvoke("showBannerAds");
	}

}
