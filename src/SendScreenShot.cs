/*
 * Captures the screen into a texture at the end of a frame, then posts it with the user's text to
 * a web endpoint. A lazily created singleton owns the static texture and both flags.
 * RenderScreenToTexture must run and its coroutine finish before SendOrderToEMail; otherwise it
 * only logs an error.
 */
using UnityEngine;
using System.Collections;

public class SendScreenShot : MonoBehaviour
{
	static SendScreenShot instance;

	public static SendScreenShot Instance {
        get {
            // The first access creates a GameObject to host the component, which runs the
            // coroutines below.
            if( instance == null ) {
                GameObject go = new GameObject( "go_singletone_SendScreenShot" );
                instance = go.AddComponent<SendScreenShot>();
            }
            return instance;
        }
    }

	public bool screenRenderedToTexture;
	static Texture2D tex;
	public void RenderScreenToTexture()
	{
		// Frees the previous capture before allocating one sized to the current screen.
		if (tex != null)
		{
			Destroy(tex);
		}
		tex = new Texture2D(Screen.width, Screen.height);
		screenRenderedToTexture = false;

		StartCoroutine("Coroutine_RenderScreenToTexture");
	}
	IEnumerator Coroutine_RenderScreenToTexture()
	{
		// Waiting until rendering finishes lets ReadPixels copy the completed frame.
		yield return new WaitForEndOfFrame();

		// Cleared by each RenderScreenToTexture call, so every order captures the screen anew.
		if(screenRenderedToTexture == false)
		{
			tex.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
			tex.Apply();

			screenRenderedToTexture = true;
		}

	}

	public bool orderWasSendSuccessfully;
	public void SendOrderToEMail(string _inputText)
	{
		if (screenRenderedToTexture)
		{
			byte[] bytes = tex.EncodeToPNG();

			// Base64 turns the PNG bytes into text so they fit a form field.
			string strImage64 = System.Convert.ToBase64String(bytes);

			StartCoroutine(SendPNG_string_to_email(strImage64, _inputText));
					}
		else
		{
			Debug.LogError("error");
		}
	}
	
	IEnumerator SendPNG_string_to_email(string bytesStr, string _inputText)
	{
				WWWForm form = new WWWForm();

		form.AddField("pngStr", bytesStr);
		form.AddField("inputText", _inputText);

		WWW www = new WWW("https://orders.example/hats_designer_A/send_mail.php", form);
						// Suspends until the request completes.
						yield return www;
						
						if (www.error == null)
						{
			// The capture has been sent.
			screenRenderedToTexture = false;

			orderWasSendSuccessfully = true;
			Debug.Log("orderWasSendSuccessfully");
						}
						else
						{
			Debug.LogError("error");
						}
					}
}
