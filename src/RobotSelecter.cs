/*
 * Cycles through Robots on each click and shows only the selected robot and its button image. The
 * panels for robots named object_throw or Roller appear only while that robot is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotSelecter : MonoBehaviour {

	public GameObject[] Robots;
	private int counter = 0;

	public Animator RobotChangePallete;
	public GameObject ObjectThrowBtn;
	public GameObject RollerColorPanel;
	public Image RobotChangeBtn;
	public Sprite[] RobotsImages;
	void OnMouseDown()
	{

		EnableRobot ();

	}

	void EnableRobot()
	{
		// Wraps past the last robot; with 3 robots, counter goes 0, 1, 2, 0. ChangeRobot toggles
		// the palette, and the next line then forces it closed.
		if (counter == Robots.Length - 1) {
			counter = 0;
		} else {
			counter++;
		}
		ChangeRobot (counter);
		RobotChangePallete.SetBool("ShowRobots",false);

	}

	public void ChangeRobot(int robot_no)
	{
		for (int i = 0; i < Robots.Length; i++) {
			if (i == robot_no) {
				Robots [i].SetActive (true);
				RobotChangeBtn.sprite= RobotsImages[i];
				if(Robots[i].name=="object_throw"){
					ObjectThrowBtn.SetActive (true);
				}else{
					ObjectThrowBtn.SetActive (false);
				}
				if(Robots[i].name=="Roller"){
					RollerColorPanel.SetActive (true);
				}else{
					RollerColorPanel.SetActive (false);
				}
			} else {
				Robots[i].SetActive (false);
			}
		}
			Toggle_RobotPanel();
	}
	public void Toggle_RobotPanel(){
		RobotChangePallete.SetBool ("ShowRobots", !RobotChangePallete.GetBool ("ShowRobots"));

	}
}
