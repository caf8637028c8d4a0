using UnityEngine;

public class ShowAddMonobeh : MonoBehaviour {

	public GoogleMobileAds.Api.Gender genderTarget;

	// Use this for initialization
	void Start () {
		GoogleMobileAdsInterstitional.Instance.RequestAdd (genderTarget);
		// Only this component is removed after the single ad request; its GameObject stays in the
		// scene.
		Destroy (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
