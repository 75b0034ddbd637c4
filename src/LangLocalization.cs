/*
 * Picks a translation set by the device's system language at start. For a listed language it shows
 * the localized logo and play button and fills the exit dialog texts from that language's array;
 * for any other language it shows the main logo instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangLocalization : MonoBehaviour
{
    public GameObject MainLogo, LocalLogo, PlayBtn, Exittxt, yesbtntxt, nobtntxt;
    public string[] French, Spanish, Chinese, Japanese, Korean, German, Italian, Portuguese, Danish, Greek, Indonesian, 
    Norwegian, Russian, Swedish, Turkish, Vietnamese;

    void Start()
    {
        // Matches on the SystemLanguage enum name, so all three Chinese variants share the Chinese
        // array.
        switch (Application.systemLanguage.ToString())
        {
            case "French": Localize(French); break;
            case "Spanish": Localize(Spanish);  break;
            case "Chinese": case "ChineseSimplified": case "ChineseTraditional": Localize(Chinese);  break;
            case "Japanese": Localize(Japanese);  break;
            case "Korean": Localize(Korean); break;
            case "German": Localize(German); break;
            case "Italian": Localize(Italian); break;
            case "Portuguese": Localize(Portuguese); break;
            case "Danish": Localize(Danish); break;
            case "Greek": Localize(Greek); break;
            case "Indonesian": Localize(Indonesian); break;
            case "Norwegian": Localize(Norwegian); break;
            case "Russian": Localize(Russian); break;
            case "Swedish": Localize(Swedish); break;
            case "Turkish": Localize(Turkish); break;
            case "Vietnamese": Localize(Vietnamese); break;
            // This path leaves PlayBtn and the dialog texts as the scene set them.
            default:
            LocalLogo.SetActive(false);
            MainLogo.SetActive(true);
            break;

        }
    }
    /// <summary>
    /// LangArray needs at least four entries: [0] logo text, [1] exit prompt, [2] yes label, [3] no
    /// label. Each target needs a Text component, and PlayBtn needs an Animator.
    /// </summary>
    void Localize(string[] LangArray)
    {
        PlayBtn.SetActive(true);
        PlayBtn.GetComponent<Animator>().enabled = true;
        LocalLogo.SetActive(true);
        MainLogo.SetActive(false);

        LocalLogo.GetComponent<Text>().text = LangArray[0];

        Exittxt.GetComponent<Text>().text = LangArray[1];
        yesbtntxt.GetComponent<Text>().text = LangArray[2];
        nobtntxt.GetComponent<Text>().text = LangArray[3];

    }
}
