/*
 * Shows PlayBtn and turns on its Animator when ShowPlayBtn is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayBtnAnimTrigger : MonoBehaviour {
	public GameObject PlayBtn;

	void ShowPlayBtn(){
		PlayBtn.SetActive (true);
		PlayBtn.GetComponent<Animator> ().enabled = true;
	}
}
