/*
 * A plain class that MainGUI.OnGUI calls every frame while in ORDER_GUI. On the first call it
 * loads the saved text and send counter from PlayerPrefs. Each call draws a backdrop below the top
 * margin and then draws the screen for the current state. FILLING_TEXT_FIELD shows an editable
 * field with Order and Cancel. PRESSD_ORDER_BUTTON shows a waiting or confirmation message.
 * EMAIL_IS_OBLIGATORY shows a notice. PRESSD_CONTINUE draws nothing more and is the signal MainGUI
 * reads to leave the order screen and reset this state.
 */
using System;
using UnityEngine;

public class OrderGUI
{
	/// <summary>
	/// Shown whenever nothing has been saved under "OrderGUI_input". It contains no "@", so sending
	/// it unchanged leads to the e-mail notice.
	/// </summary>
	const string inputDefault = "ВВЕДИТЕ ПОЖАЛУЙСТА ВАШИ ДАНЫЕ: \nPLEASE ENTER YOUR DATA:\n\n-имя фамилия / name \n-почта / e-mail"; 
	string input;
	[HideInInspector]
	public EnCurentGUIState enCurentState = OrderGUI.EnCurentGUIState.FILLING_TEXT_FIELD;
	public enum EnCurentGUIState
	{
		FILLING_TEXT_FIELD,
		PRESSD_ORDER_BUTTON,
		PRESSD_CONTINUE,
		EMAIL_IS_OBLIGATORY
	}
	/// <summary>
	/// Recomputed on every call; only the text-field screen adds 25 to it.
	/// </summary>
	int topOffsetYCurent;

	/// <summary>
	/// A plain class gets no Unity Start, so the loading is done lazily on the first MyOnGUI call.
	/// </summary>
	bool wasInited = false;

	/// <summary>
	/// Numbers each order; it is persisted under "sendCounter".
	/// </summary>
	int sendCounter;

	public void MyOnGUI()
	{
		//top offset Y is variable
		topOffsetYCurent = MainGUI.TopOffsetYAndroidForAdd;

		if (this.wasInited == false)
		{
			this.wasInited = true;
			input = PlayerPrefs.GetString ("OrderGUI_input", inputDefault);
			sendCounter = PlayerPrefs.GetInt ("sendCounter", 0);
		}

		//отображение коробки с тремя элементами управления
		GUI.Box(new Rect(0, topOffsetYCurent, Screen.width, Screen.height), "");	
		GUI.Box(new Rect(0, topOffsetYCurent, Screen.width, Screen.height), "");	
		GUI.Box(new Rect(0, topOffsetYCurent, Screen.width, Screen.height), "");

		switch (enCurentState)
		{
		case EnCurentGUIState.FILLING_TEXT_FIELD:
			FillTextFieldGUIProcessing();
			break;
		case EnCurentGUIState.PRESSD_ORDER_BUTTON:
			PressdOrderButtonGUIProcessing();
			break;
		case EnCurentGUIState.PRESSD_CONTINUE:
			break;
		case EnCurentGUIState.EMAIL_IS_OBLIGATORY:
			EmailIsObligatoryGUIProcessing();
			break;
		}
	}
	
	void FillTextFieldGUIProcessing()
	{
		// The text field starts 25 pixels lower than the other screens' content, at y = 65.
		topOffsetYCurent += 25;
		int textFieldWidth = 500;
		int textFieldeHeight = 150;
		Rect textFieldRect = new Rect (0, topOffsetYCurent, textFieldWidth, textFieldeHeight);
		GUI.Box (textFieldRect, "");
		// TextField returns the edited text. Saving it every frame lets the text survive a
		// restart.
		input = GUI.TextField (textFieldRect, input);
		//сохранятель текстового поля
		PlayerPrefs.SetString ("OrderGUI_input", input);
		//отрисовка кнопки заказать
		int orderButtonWidth = 120;
		int orderButtonHeight = 50;
		// The button sits 10 pixels under the field, at y = 40+25+150+10 = 225.
		Rect orderButtonRect = new Rect (0, topOffsetYCurent + textFieldeHeight + 10, orderButtonWidth, orderButtonHeight);
		if (GUI.Button (orderButtonRect, "ЗАКАЗАТЬ \n ORDER"))
		{
			if (CheckIfStringContainsEmail (input))
			{
				// The counter is incremented and saved before sending, so a send that never
				// finishes still uses up its number.
				sendCounter++;
				PlayerPrefs.SetInt ("sendCounter", sendCounter);
				// The message is the platform prefix, "  #", the counter, four spaces and the
				// user's text; counter 3 gives "...  #3    " followed by the text.
				SendScreenShot.Instance.SendOrderToEMail (MainGUI.GetPlatform + "  #" + sendCounter + "    " + this.input);
				enCurentState = EnCurentGUIState.PRESSD_ORDER_BUTTON;
			}
			else
			{
				enCurentState = EnCurentGUIState.EMAIL_IS_OBLIGATORY;
			}
		}

		//отрисовка кнопки выход
		int exitButtonMarginLeft = 5;
		// Cancel has the same size as Order and sits 5 pixels to its right, at x = 125.
		Rect exitButtonRect = new Rect (orderButtonRect.x + orderButtonRect.width + exitButtonMarginLeft, orderButtonRect.y, orderButtonRect.width, orderButtonRect.height);
		if (GUI.Button (exitButtonRect, "ОТМЕНА \n CANCEL"))
		{
			enCurentState = EnCurentGUIState.PRESSD_CONTINUE;
		}

	}

	bool CheckIfStringContainsEmail (string _string)
	{
		// The only check is that an "@" is present somewhere in the text.
		if (_string.Contains ("@"))
		{
			return true;
		}
		return false;
	}

	void EmailIsObligatoryGUIProcessing ()
	{
		string text = "Чтобы заказать кепку - введите пожалуйста адрес електронной почты.\nTo order a cap - please enter your E-mail address.";

		int textFieldWidth = 500;
		int textFieldeHeight = 100;
		Rect textFieldRect = new Rect (0, topOffsetYCurent, textFieldWidth, textFieldeHeight);
		GUI.Box (textFieldRect, "");
		GUI.Label (textFieldRect, text);

		//отрисовка кнопки продолжить
		int orderButtonWidth = 120;
		int orderButtonHeight = 50;
		Rect orderButtonRect = new Rect (0, topOffsetYCurent + textFieldeHeight + 10, orderButtonWidth, orderButtonHeight);
		if (GUI.Button (orderButtonRect, "ПРОДОЛЖИТЬ \n CONTINUE"))
		{
			// The flag is cleared before returning to the field, so the next order starts in the
			// waiting message.
			SendScreenShot.Instance.orderWasSendSuccessfully = false;

			enCurentState = EnCurentGUIState.FILLING_TEXT_FIELD;
		}
	}

	void PressdOrderButtonGUIProcessing ()
	{
		string text = String.Empty;
		// SendScreenShot sets this flag; the waiting text shows until then, and the acceptance
		// text shows after.
		if (SendScreenShot.Instance.orderWasSendSuccessfully == false)
		{
			text = "Подождите пожалуйста, выполняется отправка данных. Если вы ждете больше минуты, то у вас проблемы с интернетом - нажмите 'Отмена'.\n\nWait please, sending data. If you are waiting more than a minute,- you have a problem with the internet - click 'CANCEL'.";
		}
		else
		{
			text = "Ваш заказ принят. С вами свяжутся чтобы уточнить детали.\nYour order is accepted. You will be contacted to clarify details.";
		}

		int textFieldWidth = 500;
		int textFieldeHeight = 100;
		Rect textFieldRect = new Rect (0, topOffsetYCurent, textFieldWidth, textFieldeHeight);
		GUI.Box (textFieldRect, "");
		GUI.Label (textFieldRect, text);

		//отрисовка кнопки продолжить
		int orderButtonWidth = 120;
		int orderButtonHeight = 50;
		Rect orderButtonRect = new Rect (0, topOffsetYCurent + textFieldeHeight + 10, orderButtonWidth, orderButtonHeight);
		// While the send is pending, only Cancel is offered; Continue appears only after success.
		if (SendScreenShot.Instance.orderWasSendSuccessfully)
		{
			if (GUI.Button (orderButtonRect, "ПРОДОЛЖИТЬ \n CONTINUE"))
			{
				SendScreenShot.Instance.orderWasSendSuccessfully = false;
				enCurentState = EnCurentGUIState.PRESSD_CONTINUE;
			}
		}
		else
		{		
			//отрисовка кнопки выход
			if (GUI.Button (orderButtonRect, "ОТМЕНА \n CANCEL"))
			{
				// Stops the send, so that its late answer can't mark the next order as accepted.
				SendScreenShot.Instance.StopAllCoroutines();
				SendScreenShot.Instance.orderWasSendSuccessfully = false;
				// Either exit ends in PRESSD_CONTINUE, which MainGUI turns back into
				// FILLING_TEXT_FIELD.
				enCurentState = EnCurentGUIState.PRESSD_CONTINUE;
			}
		}
	}
}
