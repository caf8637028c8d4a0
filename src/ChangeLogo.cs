/*
 * On start, every logo in logosObjects is hidden and one is shown at random. Logo selections
 * arrive through MouseDownLogo.HandlerLogoSelected, which passes a clone carrying the clicked
 * logo's name. If the component is idle, it hides all logos and stores the clone together with the
 * position of the array logo that has the same name. Update then eases the clone toward that
 * position and its scale toward 1. On arrival the real logo is shown, the clone is destroyed, and
 * the logo goes to MouseDown's part-selected handlers as the coloring target.
 */
using UnityEngine;

public class ChangeLogo : MonoBehaviour 
{
	public GameObject[] logosObjects;

	/// <summary>
	/// The clone being moved; it is set on selection and read by Update only while moveLogosStage
	/// is 1.
	/// </summary>
	GameObject selectedLogoObj;

	Vector3 finalPositionOfMovableLogo = Vector3.zero;

	/**
	 * 0- wait
	 * 1 - moving after selecting
	 */ 
	int moveLogosStage = 0;

	// Use this for initialization
	void Start () 
	{
		DeactivateAll ();	
		ActivateRandom ();
		SubscribeHandlers ();
	}

	void Subscriber_MouseDownLogo_HandlerLogoSelected(GameObject _logoGoSelected)
	{
		// Selections that arrive during a move are ignored, so a second click cannot replace the
		// clone in flight.
		if (moveLogosStage == 0) 
		{
			DeactivateAll ();
			
			moveLogosStage = 1;
			// The clone keeps the clicked logo's name, so this finds the array logo it should land
			// on. If no name matches, the target is the zero vector and an error is logged.
			finalPositionOfMovableLogo = GetLogoFinalPosition (_logoGoSelected.name);
			this.selectedLogoObj = _logoGoSelected;
		}

	}
	
	void DeactivateAll()
	{
		for (int i = 0; i < logosObjects.Length; i++) 
		{
			logosObjects[i].SetActive(false);
		}
	}

	void ActivateByName(string _name)
	{
		bool wasActivatedByName = false;
		for (int i = 0; i < logosObjects.Length; i++) 
		{	
			if (logosObjects[i].name == _name)
			{
				wasActivatedByName = true;
				logosObjects[i].SetActive(true);
				break;
			}
		}
		if (wasActivatedByName == false) 
		{
			Debug.LogError ("Cant find logo of this name");		
		}
	}


	void ActivateRandom()
	{
		// The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
		// Length-1.
		logosObjects [Random.Range (0, logosObjects.Length)].SetActive (true);	
	}

	public Vector3 GetLogoFinalPosition (string _logoName)
	{
		bool wasFindLogoName = false;
		Vector3 logoFinalPosition = Vector3.zero;
		foreach (GameObject go in logosObjects)
		{
			// If names are duplicated, the first match in array order wins.
			if (go.name == _logoName)
			{
				logoFinalPosition = go.transform.position;
				wasFindLogoName = true;
				break;
			}
		}
		//if logo of this name wasnt find
		if (wasFindLogoName == false){
			Debug.LogError ("Wrong logo name or cant find logo name");		
		}
		return logoFinalPosition; 
	}

	void Update () 
	{
		// Each frame covers 30% of the remaining gap. A 1-unit gap becomes 0.7, then 0.49, and
		// falls below 0.01 after 13 frames, so the speed depends on frame rate.
		if (moveLogosStage == 1) 
		{
			//move
			selectedLogoObj.transform.position = 
				Vector3.Lerp (selectedLogoObj.transform.position, 
				              this.finalPositionOfMovableLogo, 
				              0.3f);

			selectedLogoObj.transform.localScale = Vector3.Lerp (selectedLogoObj.transform.localScale, new Vector3 (1, 1, 1), 0.3f);

			if (Vector3.Distance (selectedLogoObj.transform.position, this.finalPositionOfMovableLogo) < 0.01f)
			{
				moveLogosStage = 0;
				// The real logo is shown at the target before the clone goes, so no frame is left
				// without a logo.
				ActivateByName (selectedLogoObj.name);
				// Destroy takes effect after the current frame, so the clone's name can still be
				// read on the next lines.
				Destroy (selectedLogoObj);

				SelectForColoring (selectedLogoObj.name);
			}
		}
	}

	void SelectForColoring(string _name)
	{
		bool wasActivatedByName = false;
		for (int i = 0; i < logosObjects.Length; i++) 
		{	
			if (logosObjects[i].name == _name)
			{
				wasActivatedByName = true;

				// Notifies the part-selected subscribers, such as LevelManager, so later color
				// picks recolor this logo without a blink.
				MouseDown.SimulateHandlerPartselected_WithNoEffect (logosObjects [i]);

				break;
			}
		}
		if (wasActivatedByName == false) 
		{
			Debug.LogError ("Cant find logo of this name");		
		}
	}

	void SubscribeHandlers()
	{
		MouseDownLogo.HandlerLogoSelected += this.Subscriber_MouseDownLogo_HandlerLogoSelected;
	}
}
