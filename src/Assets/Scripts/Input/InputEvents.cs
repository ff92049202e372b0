/*
 * Gathers touch-UI and keyboard input and rebroadcasts it through static actions, so gameplay code
 * can subscribe without a reference to the UI. Awake hooks the buttons, the chat button and the
 * InputSurface double taps to private forwarders, and OnDestroy unhooks them. Update copies the
 * joystick axes every frame. On non-mobile platforms, nonzero keyboard axes override the joystick,
 * and the Z, X, C, A and S keys mirror punch, block, special and the two double taps. R fills the
 * special button. ClearAllListeners resets the static actions between matches.
 */
using System;

using UnityEngine;



public class InputEvents : MonoBehaviour

{

	public static System.Action OnPunchButtonPress;

	/// <summary>
	/// Receives true while block is pressed or held and false on release.
	/// </summary>
	public static System.Action<bool> OnBlockButtonPress;

	public static System.Action OnSpecialButtonPress;

	public static System.Action OnDoubleTapLeftSurface;

	public static System.Action OnDoubleTapRightSurface;

	public static Action<string> OnChatMessageWrite;



	InputSurface inputSurface;

	public InputButton buttonPunch;

	public InputButton buttonBlock;

	public InputButtonFilled buttonSpecial;

	public InputButtonBooster buttonBoosterStrength;

	public InputButtonBooster buttonBoosterDeffence;

	public MobileChatButton mobileChatButton;



	/// <summary>
	/// Static so CurrentAxis can be read without an instance; it holds the values from the latest
	/// Update.
	/// </summary>
	static Vector2 m_currentAxisValues = Vector2.zero;

	public static Vector2 CurrentAxis {

		get {

			return m_currentAxisValues;

		}

	}



	/// <summary>
	/// Turns stick input into a camera-relative direction on the ground. For example, axis (0,1)
	/// with the camera facing world +X gives (1,0,0). A zero axis stays a zero vector after
	/// Normalize.
	/// </summary>
	public static Vector3 NormDirTranslatedFromCam() {

		Vector3 dir = new Vector3(m_currentAxisValues.x, 0, m_currentAxisValues.y);

		dir = Camera.main.transform.TransformDirection(dir);

		// Zeroing y removes the camera's pitch before normalizing, so the direction stays flat.
		dir.y = 0;

		dir.Normalize();



		return dir;

	}



	void Awake() {

		inputSurface = GetComponentInChildren<InputSurface>();



		inputSurface.OnDoubleTapLeft += DoubleTapLeftSurface;

		inputSurface.OnDoubleTapRight += DoubleTapRightSurface;

		buttonPunch.OnClick += PunchButtonPress;

		buttonSpecial.OnClick += SpecialButtonPress;

		buttonBlock.OnButtonPressed += BlockButtonPress;

		buttonBlock.OnButtonUp += BlockButtonUp;

		mobileChatButton.OnWriteEnd += ChatMessagePress;

	}



	void Update() {

		m_currentAxisValues = inputSurface.Joystick.CurrentAxisValues;



		if (!Application.isMobilePlatform) {

			float xAxisVal = Input.GetAxis("Horizontal");

			float yAxisVal = Input.GetAxis("Vertical");

			// The keyboard replaces the joystick values only when a key axis is nonzero; otherwise
			// the joystick values stand.
			if (xAxisVal != 0 || yAxisVal != 0) {

				m_currentAxisValues.x = xAxisVal;

				m_currentAxisValues.y = yAxisVal;

			}



			if (Input.GetKeyDown(KeyCode.Z)) {

				PunchButtonPress();

			}



			// GetKey is true every frame the key is held, so OnBlockButtonPress(true) repeats each
			// frame and false is sent once on release.
			if (Input.GetKey(KeyCode.X)) {

				BlockButtonPress();

			}

			else if (Input.GetKeyUp(KeyCode.X)) {

				BlockButtonUp();

			}



			if (Input.GetKeyDown(KeyCode.C)) {

				SpecialButtonPress();

			}





			if (Input.GetKeyDown(KeyCode.A)) {

				DoubleTapLeftSurface();

			}



			if (Input.GetKeyDown(KeyCode.S)) {

				DoubleTapRightSurface();

			}



			if (Input.GetKeyDown(KeyCode.R)) {

				// AddFillPercent(1) fills the special button to 1, which makes it active and
				// clickable.
				buttonSpecial.AddFillPercent(1);

			}

		}

	}



	void OnDestroy() {

		inputSurface.OnDoubleTapLeft -= DoubleTapLeftSurface;

		inputSurface.OnDoubleTapRight -= DoubleTapRightSurface;

		buttonPunch.OnClick -= PunchButtonPress;

		buttonSpecial.OnClick -= SpecialButtonPress;

		buttonBlock.OnButtonPressed -= BlockButtonPress;

		buttonBlock.OnButtonUp -= BlockButtonUp;

		mobileChatButton.OnWriteEnd -= ChatMessagePress;

	}



	/// <summary>
	/// OnChatMessageWrite is not reset here.
	/// </summary>
	public static void ClearAllListeners() {

		Logger.Log("ClearAllListeners");

		OnPunchButtonPress = null;

		OnBlockButtonPress = null;

		OnDoubleTapLeftSurface = null;

		OnDoubleTapRightSurface = null;

		OnSpecialButtonPress = null;

	}



	void DoubleTapRightSurface() {

		if (OnDoubleTapRightSurface != null) {

			OnDoubleTapRightSurface();

		}

	}



	void DoubleTapLeftSurface() {

		if (OnDoubleTapLeftSurface != null) {

			OnDoubleTapLeftSurface();

		}

	}



	public void PunchButtonPress() {

		if (OnPunchButtonPress != null) {

			OnPunchButtonPress();

		}

	}



	public void BlockButtonPress() {

		if (OnBlockButtonPress != null) {

			OnBlockButtonPress(true);

		}

	}



	public void BlockButtonUp() {

		if (OnBlockButtonPress != null) {

			OnBlockButtonPress(false);

		}

	}



	public void SpecialButtonPress() {

		if (OnSpecialButtonPress != null) {

			OnSpecialButtonPress();

		}

	}



	public void ChatMessagePress(string text) {

		if (OnChatMessageWrite != null) {

			OnChatMessageWrite(text);

		}

	}

}
