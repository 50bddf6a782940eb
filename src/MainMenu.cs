/*
 * Draws the start menu with immediate-mode GUI and walks the player from the main buttons through
 * a name prompt and a tutorial prompt to creating a character and loading a scene. OnGUI runs on
 * every GUI event, in edit mode too, and redraws the backdrop, the button column and, depending on
 * state, one centered dialog. The dialog buttons change state, so the next pass draws the next
 * step.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class MainMenu : MonoBehaviour
{
	// Public Members

	public GUISkin _guiSkin;
	public Texture2D _backdrop;

	// Private Members

	private bool isLoading     = false;
	private State state        = State.Menu;
	private string characterName = "New Character";
	private Rect windowRect    = new Rect(0, 0, 350, 200);

	enum State
	{
		Menu,
		PromptName,
		PromptSkipTutorial
	}

	public void OnGUI()
	{
		if (_guiSkin) {
			// Font size follows screen height; e.g. 5% of 1080 pixels is 54.
			_guiSkin.button.fontSize = (int)(Screen.height*.05f);
			GUI.skin = _guiSkin;
		} else {
			Debug.Log("StartMenuGUI: GUI Skin object missing!");
		}

		// Draw the menu backdrop:
		GUIStyle backdropStyle = new GUIStyle();
        backdropStyle.normal.background = _backdrop;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, backdropStyle);

		// Draw the major menu GUI:
		DrawMainMenu();

		int centerX = Screen.width/2;
		int centerY = Screen.height/2;

		// Draw other GUI elements:
		if (state == State.PromptName) {
			windowRect.width = 350;
			windowRect.height = 200;
			// The window is re-centered on every pass; e.g. on 1920x1080 the 350x200 name window
			// sits at 785, 440.
			windowRect.x = centerX - windowRect.width / 2;
			windowRect.y = centerY - windowRect.height / 2;
			windowRect = GUILayout.Window(0, windowRect, DrawPromptNameDialog, string.Empty);
		} else if (state == State.PromptSkipTutorial) {
			windowRect.width = 450;
			windowRect.height = 150;
			windowRect.x = centerX - windowRect.width / 2;
			windowRect.y = centerY - windowRect.height / 2;
			windowRect = GUILayout.Window(0, windowRect, DrawPromptSkipTutorialDialog, string.Empty);
		}
	}

	private void DrawMainMenu()
	{
		float buttonX = Screen.width*.35f;
		float buttonWidth = Screen.width*.3f;
		float buttonHeight = Screen.height*.08f;
		float buttonY = Screen.height*.3f;
		float spacerHeight = Screen.height*.1f;

		bool oldGUIEnabled = GUI.enabled;
		// While a dialog is open the menu buttons are disabled, so only the dialog reacts.
		GUI.enabled &= state == State.Menu;

		if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "New")) {
			state = State.PromptName;
		}
		// Load, Options, Achievements and Credits are drawn disabled whatever the state.
		GUI.enabled = false;

		buttonY += spacerHeight;

		if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Load")) {
		}

		buttonY += spacerHeight;

		if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Options")) {
		}

		buttonY += spacerHeight;

		if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Achievements")) {
		}

		buttonY += spacerHeight;

		if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Credits")) {
		}

		// Restoring the earlier setting makes Quit follow the same rule as New.
		GUI.enabled = oldGUIEnabled;
		GUI.enabled &= state == State.Menu;
		bool isWeb = Application.platform == RuntimePlatform.OSXWebPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer;
		// Quit is left out on web player platforms.
		if (!isWeb) {
			buttonY += spacerHeight;

			if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Quit")) {
				Application.Quit();
			}
		}

		// Restoring GUI.enabled keeps the dialogs drawn afterwards from inheriting the disabled
		// state.
		GUI.enabled = oldGUIEnabled;
	}

	private void DrawPromptNameDialog(int windowID)
	{
		GUILayout.Space(50);

		// character name label and field
		GUILayout.Label("Enter character name:");
		characterName = GUILayout.TextField(characterName);

		GUILayout.BeginHorizontal();

		// continue button
		if (GUILayout.Button("Continue", "SmallButton", GUILayout.ExpandWidth(true))) {
			// characterName keeps the typed text for CreateCharacter.
			state = State.PromptSkipTutorial;
		}

		// cancel button
		if (GUILayout.Button("Cancel", "SmallButton", GUILayout.ExpandWidth(true))) {
			state = State.Menu;
		}

		GUILayout.EndHorizontal();
	}

	private void DrawPromptSkipTutorialDialog(int windowID)
	{
		GUILayout.Space(50);

		// ask if they want to skip the tutorial
		GUILayout.Label("Would you like to play the Tutorial?");

		GUILayout.BeginHorizontal();

		// yes button
		bool oldEnabled = GUI.enabled;
		// The Yes button is drawn disabled, so only No starts a game.
		GUI.enabled = false;
		if (GUILayout.Button("Yes", "SmallButton", GUILayout.ExpandWidth(true))) {
			CreateCharacter(false);
			isLoading = true;
			Application.LoadLevel("Tutorial");
		}
		GUI.enabled = oldEnabled;

		// skip button
		if (GUILayout.Button("No", "SmallButton", GUILayout.ExpandWidth(true))) {
			// The character is created and saved before the scene load begins.
			CreateCharacter(true);
			isLoading = true;
			Application.LoadLevel("Sandbox");
		}

		// cancel button
		if (GUILayout.Button("Cancel", "SmallButton", GUILayout.ExpandWidth(true))) {
			state = State.Menu;
		}

		GUILayout.EndHorizontal();
	}

	private void CreateCharacter(bool skipTutorial)
	{
		Character c = Character.Create(characterName);
		if (skipTutorial) {
			// Skipping the tutorial starts the character at level 2, whose XP and HP come from
			// Character's level tables.
			c.SetLevel(2);
		}
		// Character.Create has replaced the active character, and Save writes it to a file named
		// after the character.
		Character.Save();
	}
}
