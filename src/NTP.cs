/*
 * Each frame pins this object's screen x at Screen.width − spritetexture.width·offset/size and
 * keeps its screen y and depth; e.g. 1080 − 256·2/4 = 952.
 */
using UnityEngine;

public class NTP : MonoBehaviour { 
		public Texture2D spritetexture;
		public Camera cam;
		public  int size;
		public  float offset;
		
		void Start () {
		}

		void Update () {
			float width = Screen.width-((spritetexture.width)*offset/size);
			Vector3 v3Pos = cam.WorldToScreenPoint( transform.position );
		transform.position = cam.ScreenToWorldPoint(new Vector3(width, v3Pos.y,v3Pos.z));
		}
	}
