/*
 * Drives one Animator bool on this object: it is switched on at start or by StartAnim, and
 * switched off once FinishedAnimLoop has been called more than numbOfLoops times.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
public class AnimatonControlScript : MonoBehaviour {
    [SerializeField]
    string parameterName;
    [SerializeField]
    int numbOfLoops = 1;
    int currentLoop;
    Animator myCurrentAnim;
	// Use this for initialization
	void Start () {
        myCurrentAnim = GetComponent<Animator>();
        // Only a name of two or more characters is set at start.
        if (parameterName.Length > 1)
            myCurrentAnim.SetBool(parameterName, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartAnim(string _name)
    {
        // FinishedAnimLoop later clears whichever name was set here last.
        parameterName = _name;
        myCurrentAnim.SetBool(_name, true);
    }

    public void FinishedAnimLoop()
    {
        currentLoop++;
        // With numbOfLoops 1 the bool is cleared on the second call; currentLoop is never reset,
        // so every later call clears it again.
        if (currentLoop > numbOfLoops)
            myCurrentAnim.SetBool(parameterName, false);
    }

    public void FinishedSplRing()
    {
        myCurrentAnim.SetBool("Scale", false);
        myCurrentAnim.SetBool("Descale", false);
    }
}
