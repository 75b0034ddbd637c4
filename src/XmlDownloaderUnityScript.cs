using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.Networking;

/// <summary>
/// Downloads the cross-promotion ad list (banners and one interstitial) and hands their images to
/// BannerAdsScript and ButtonIconScript. Image addresses in the list are relative to the list's own.
/// </summary>
public class XmlDownloaderUnityScript : MonoBehaviour
{
	public static XmlDownloaderUnityScript instance;
	public static System.Action<bool> finishedDownloadingXML;
	public static System.Action show_ParentalGate;
	[SerializeField]
	string xmlUrl;
	public string Clicked_Adtype;
	AdList adList;
	int bannerIndex;

	[XmlRoot("Ads")]
	public class AdList
	{
		[XmlElement("Banner")]
		public List<Ad> Banners;
		public Ad Interstitial;
	}

	public class Ad
	{
		public string Image, Link, DisplayText;
	}

	void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		UnityWebRequest request = UnityWebRequest.Get (xmlUrl);
		yield return request.SendWebRequest ();
		if (request.error == null) {
			try {
				adList = (AdList)new XmlSerializer (typeof(AdList)).Deserialize (new StringReader (request.downloadHandler.text));
			} catch (System.InvalidOperationException e) {
				Debug.Log ("ad list unreadable: " + e.Message);
			}
		}
		if (finishedDownloadingXML != null)
			finishedDownloadingXML (adList != null);
	}

	/// <summary>
	/// Each call takes the next banner of the list, wrapping. Calls back (null, null, null) when
	/// there is no list, no banner or the image fails.
	/// </summary>
	public IEnumerator DownloadBanner(System.Action<Sprite, string, string> callback)
	{
		if (adList == null || adList.Banners == null || adList.Banners.Count == 0) {
			callback (null, null, null);
			yield break;
		}
		Ad banner = adList.Banners [bannerIndex];
		bannerIndex = (bannerIndex + 1) % adList.Banners.Count;
		yield return StartCoroutine (DownloadImage (banner.Image, (_sprite) => {
			if (_sprite != null)
				callback (_sprite, banner.Link, banner.DisplayText);
			else
				callback (null, null, null);
		}));
	}

	public IEnumerator DownloadInterstitial(System.Action<Sprite> callback)
	{
		if (adList != null && adList.Interstitial != null)
			yield return StartCoroutine (DownloadImage (adList.Interstitial.Image, callback));
	}

	IEnumerator DownloadImage(string image, System.Action<Sprite> callback)
	{
		UnityWebRequest request = UnityWebRequest.Get (new System.Uri (new System.Uri (xmlUrl), image).AbsoluteUri);
		yield return request.SendWebRequest ();
		Texture2D texture = new Texture2D (2, 2);
		if (request.error == null && texture.LoadImage (request.downloadHandler.data))
			callback (Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f)));
		else
			callback (null);
	}

	public void NavigateToInterstitialUrl()
	{
		Application.OpenURL (adList.Interstitial.Link);
	}
}
