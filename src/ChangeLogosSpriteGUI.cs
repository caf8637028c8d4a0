/*
 * On start, this object is placed at the world position of the screen's upper-right corner,
 * lowered by MainGUI.TopOffsetYAndroidForAdd (40) pixels. Its own z is kept.
 */
using UnityEngine;

public class ChangeLogosSpriteGUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		//position of GUI, region3
		int topOffceYAnd = MainGUI.TopOffsetYAndroidForAdd;
		// Screen y counts up from the bottom, so Screen.height - 40 is 40 pixels below the top
		// edge.
		Vector3 upperLeftCornerScreenPosition = new Vector3 (0, Screen.height - topOffceYAnd, 0);
		Vector3 upperRightCornerScreenPosition = new Vector3 (Screen.width, Screen.height - topOffceYAnd, 0);
		Vector3 lowerLeftCornerScreenPosition = new Vector3 (0, 0, 0);
		Vector3 lowerRightCornerScreenPosition = new Vector3 (Screen.width, 0, 0);

		Vector3 upperLeftCornerWorldPosition = Camera.main.ScreenToWorldPoint(upperLeftCornerScreenPosition);
		Vector3 upperRightCornerWorldPosition = Camera.main.ScreenToWorldPoint(upperRightCornerScreenPosition);
		Vector3 lowerLeftCornerWorldPosition = Camera.main.ScreenToWorldPoint(lowerLeftCornerScreenPosition);
		Vector3 lowerRightCornerWorldPosition = Camera.main.ScreenToWorldPoint(lowerRightCornerScreenPosition);

		// Only the upper-right corner is used. Copying just x and y keeps the object's depth
		// unchanged.
		transform.position = new Vector3(upperRightCornerWorldPosition.x, upperRightCornerWorldPosition.y, transform.position.z);

	}

	// Update is called once per frame
	void Update () 
	{

	}

}
