/*
 * Draws the level GUI with IMGUI: a row of color swatches and an order button. Escape quits the
 * app. A three-state flow runs as follows. The order button moves from LEVEL_GUI to
 * WAIT_FOR_RENDERING_SCREEN and asks SendScreenShot to render. Once screenRenderedToTexture is
 * set, ORDER_GUI hands drawing to OrderGUI until it reports PRESSD_CONTINUE. Swatch clicks
 * broadcast the swatch's color through HandlerColorSelected.
 */
using UnityEngine;

public class MainGUI : MonoBehaviour {

	const int ColorTextureWidthPC = 40;
	const int ColorTextureWidthAndroid = 40;
	public static DelegateColor HandlerColorSelected;

	public Texture2D[] colorTextures;
	GUIStyle styleButtonEmpty;

	public delegate void DelegateColor(Color color);
	enum EnCurentGUIState
	{
		LEVEL_GUI,
		WAIT_FOR_RENDERING_SCREEN,
		ORDER_GUI
	};
	/// <summary>
	/// Unset, this defaults to LEVEL_GUI, the first enum member.
	/// </summary>
	EnCurentGUIState enCurentGUIState;
	OrderGUI orderGUI = new OrderGUI();


	//inициализируем компоненты и необходимые переменные
	void Start () 
	{
		styleButtonEmpty = new GUIStyle();
	}

	//обработчики событий, косвенное управление игрой
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();	
		}
	}

	/// <summary>
	/// ChangeLogosSpriteGUI and OrderGUI also use this as their top margin in pixels.
	/// </summary>
	public static int TopOffsetYAndroidForAdd
	{
		get
		{
			return 40;
		}
	}

	public static string GetPlatform
	{
		get
		{
			return "С ТЕЛЕФОНА:    ";
		}
	}
	//говорит компоненту ONGUI, что ему следует рисовать графический интерфейса
	void OnGUI ()
	{
		switch (enCurentGUIState)
		{
		case EnCurentGUIState.ORDER_GUI:
			orderGUI.MyOnGUI ();
			if (orderGUI.enCurentState == OrderGUI.EnCurentGUIState.PRESSD_CONTINUE)
			{
				this.enCurentGUIState = EnCurentGUIState.LEVEL_GUI;
				// OrderGUI is reset so the next order opens on the text field.
				orderGUI.enCurentState = OrderGUI.EnCurentGUIState.FILLING_TEXT_FIELD;
			}
			break;	
		case EnCurentGUIState.LEVEL_GUI:
			LevelGUI ();
			break;
		case EnCurentGUIState.WAIT_FOR_RENDERING_SCREEN:
			// The level GUI stays drawn while waiting, and the state switches once the render flag
			// is set.
			LevelGUI ();
			if (SendScreenShot.Instance.screenRenderedToTexture)
			{
				this.enCurentGUIState = EnCurentGUIState.ORDER_GUI;
			}
			break;
		}
	}

	void LevelGUI ()
	{
		float colorTextureWidth = ColorTextureWidthAndroid;
		#region colorTextures
		int betweenColorsOffset = 50;
		int sumXLengthColorsOffset = 0;
		int sumYLengthColorsOffset = 0;
		for(int i = 0; i < colorTextures.Length; i++)
		{
			// Both sum offsets are 0, so swatch i sits at x = 40*i (swatch 2 at x = 80). Each
			// swatch is 40 wide and 50 tall and touches the bottom edge.
			Rect buttonRect = new Rect (sumXLengthColorsOffset * (i+1) + colorTextureWidth * i, Screen.height - sumYLengthColorsOffset - betweenColorsOffset, colorTextureWidth, betweenColorsOffset); 
			GUI.DrawTexture(buttonRect, colorTextures[i]);
			if (GUI.Button(buttonRect, string.Empty, styleButtonEmpty))
			{
				//get color from texture
				if (HandlerColorSelected != null)
				{
					// The color comes from the swatch's pixel (0,0), and Unity requires the
					// texture to be readable for GetPixel.
					HandlerColorSelected(this.colorTextures[i].GetPixel(0,0));
				}
			}
		}
		#endregion colorTextures


		// The button spans Screen.height-120 to Screen.height-70, which leaves a 20-pixel gap
		// above the swatch row.
		if (GUI.Button (new Rect (0, Screen.height - betweenColorsOffset - 60 - 10, 100, 50), "ЗАКАЗАТЬ \nORDER"))
		{
			this.enCurentGUIState = EnCurentGUIState.WAIT_FOR_RENDERING_SCREEN;
			SendScreenShot.Instance.RenderScreenToTexture();
		}
	}
}
