// The start of the program: Unity, the host, can't run here, so this builds the start scene in code
// as the game's scene holds it, points the ad list at stubs/ads/ads.xml and runs it through the
// engine stand-in's host part, printing what each step shows.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

string root = AppContext.BaseDirectory;
while (!Directory.Exists(Path.Combine(root, "stubs", "ads")))
    root = Path.GetDirectoryName(root);
Host.Reset();

GameObject Obj(string name, bool active = true, Transform parent = null, params Type[] components)
{
    var o = new GameObject(name, components);
    o.transform.SetParent(parent);
    o.SetActive(active);
    return o;
}

var camera = Obj("Main Camera", true, null, typeof(Camera), typeof(MouseRotating));
camera.tag = "MainCamera";
camera.transform.rotation = Quaternion.Euler(0, 180, 0);
camera.GetComponent<MouseRotating>().enabled = false;
Obj("GAv4", true, null, typeof(GoogleAnalyticsV4));

// The XmlCanvas: ad list, interstitial, banners and the parental gate.
var canvas = Obj("XmlCanvas", false);
var download = canvas.AddComponent<XmlDownloaderUnityScript>();
var interstitial = canvas.AddComponent<ButtonIconScript>();
var banners = canvas.AddComponent<BannerAdsScript>();
Host.Set(download, "xmlUrl", new Uri(Path.Combine(root, "stubs", "ads", "ads.xml")).AbsoluteUri);
interstitial.InterstitialPanel = Obj("InterstitialPanel", false, canvas.transform);
interstitial.InterstitialImage = Obj("InterstitialImage", true, interstitial.InterstitialPanel.transform, typeof(Image)).GetComponent<Image>();
var bottomBanner = Obj("BottomBanner", true, Obj("BottomBannerBack", true, canvas.transform, typeof(Image)).transform, typeof(Image)).GetComponent<Image>();
var topBanner = Obj("TopBanner", true, Obj("TopBannerBack", true, canvas.transform, typeof(Image)).transform, typeof(Image)).GetComponent<Image>();
Host.Set(banners, "bottomBanner", bottomBanner);
Host.Set(banners, "topBanner", topBanner);
Host.Set(banners, "defaultBannerImg", Sprite.Create(new Texture2D(320, 50), new Rect(0, 0, 320, 50), new Vector2(0.5f, 0.5f)));
banners.Analytics_appname = "ExampleApp";
banners.bannerType = BannerAdsScript.BannerType.Bottom;
banners.ParentalGate = Obj("ParentalGate", false, canvas.transform);
banners.parental_inputtext = Obj("Answer", true, banners.ParentalGate.transform, typeof(InputField)).GetComponent<InputField>();
banners.parental_questtext = Obj("Question", true, banners.ParentalGate.transform, typeof(Text)).GetComponent<Text>();

// The start screen.
var start = Obj("StartScreen", false).AddComponent<StartScript>();
start.Audio = Obj("Music", true, null, typeof(AudioSource));
start.HornSound = Obj("Horn", true, null, typeof(AudioSource)).GetComponent<AudioSource>();
start.SpaceAnim = Obj("Space", true, null, typeof(Animation)).GetComponent<Animation>();
start.camerafollow = camera.GetComponent<MouseRotating>();
start.startAsteroid = Obj("Asteroid");
start.Logo = Obj("Logo");
start.LocalLogo = Obj("LocalLogo", false, null, typeof(Text));
start.LeverGUI = Obj("LeverGUI", false);
start.MainPanel = Obj("MainPanel", false);
start.XmlCanvas = canvas;
start.exitPanel = Obj("ExitPanel", false);
start.playbtn = Obj("PlayBtn", true, null, typeof(Animator));
start.backbtn = Obj("BackBtn", false);
var local = start.gameObject.AddComponent<LangLocalization>();
local.MainLogo = start.Logo;
local.LocalLogo = start.LocalLogo;
local.PlayBtn = start.playbtn;
local.Exittxt = Obj("ExitText", true, start.exitPanel.transform, typeof(Text));
local.yesbtntxt = Obj("YesText", true, start.exitPanel.transform, typeof(Text));
local.nobtntxt = Obj("NoText", true, start.exitPanel.transform, typeof(Text));
canvas.SetActive(true);
start.gameObject.SetActive(true);

// The default banner image is 320 x 50; the ad list's are 640 x 100.
for (int i = 0; i < 100 && !(ButtonIconScript.interstitialAdsShowing && bottomBanner.sprite != null && bottomBanner.sprite.texture.width == 640); i++)
    Host.Frame();
Console.WriteLine("Banner shown: " + bottomBanner.sprite.texture.width + "x" + bottomBanner.sprite.texture.height + " image from the ad list, bottom banner on: " + bottomBanner.transform.parent.gameObject.activeSelf);
Console.WriteLine("Interstitial shown: " + ButtonIconScript.interstitialAdsShowing + ", image " + interstitial.InterstitialImage.sprite.texture.width + "x" + interstitial.InterstitialImage.sprite.texture.height);
interstitial.InterstialAdClickedOrClosed(false);
Console.WriteLine("Interstitial closed: panel on " + interstitial.InterstitialPanel.activeSelf);

banners.BannerAdsClicked();
string question = banners.parental_questtext.text;
string[] terms = question.Split(' ');
banners.parental_inputtext.text = (int.Parse(terms[0]) + int.Parse(terms[2])).ToString();
Console.WriteLine("Parental gate asks \"" + question + "\", answered " + banners.parental_inputtext.text);
banners.parental_Submit();
Console.WriteLine("Opened " + Host.LastOpenedUrl + "; gate on " + banners.ParentalGate.activeSelf);

start.Playbtn_Clicked();
float seconds = 0;
while (!start.MainPanel.activeSelf && seconds < 60)
{
    Host.Frame();
    seconds += 0.02f;
}
Console.WriteLine("Play pressed: after " + seconds.ToString("f1") + " s the camera faces " + camera.transform.eulerAngles + ", main panel on " + start.MainPanel.activeSelf + ", music playing " + start.Audio.GetComponent<AudioSource>().isPlaying + ", logo on " + start.Logo.activeSelf);
