using UnityEngine;

public class MouseDownLogo : MonoBehaviour 
{
	public delegate void DelegateGo(GameObject go);
	public static DelegateGo HandlerLogoSelected;

	// Use this for initialization
	void Start () 
    {
		
	}
	
	void Update () 
    {
	}

	void OnMouseDown ()
	{
		//instaltiate clone of logo, root gameObject go
		GameObject clone_rootPart = Instantiate (gameObject, gameObject.transform.position, Quaternion.identity) as GameObject;
		// Keeps the name without Unity's "(Clone)" suffix, so ChangeLogo can match it to its slot
		// by name.
		clone_rootPart.name = gameObject.name;

		if (HandlerLogoSelected != null) 
		{
			HandlerLogoSelected(clone_rootPart);
		}
	}
}
