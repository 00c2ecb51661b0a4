/*
 * Shows Android alert prompts asking for a princess name to save or load, and passes the entered
 * text to DressupHandler. Each Ask method subscribes a handler to the prompt-finished and
 * cancelled events. Finishing or cancelling runs ClearListen, which unsubscribes both text
 * handlers and itself, so a later prompt does not repeat the earlier action.
 */
using System.Collections.Generic;
using Prime31;

public static class EtceteraBridge {

	public static void AskForNameSave(string defaultName) {
		EtceteraAndroid.showAlertPrompt("Save Princess", "Enter a Name for your Princess.", defaultName, defaultName, "Save", "Cancel");
		EtceteraAndroidManager.promptFinishedWithTextEvent += SaveNamed;
		EtceteraAndroidManager.promptCancelledEvent += ClearListen;
	}

	public static void AskForNameLoad(List<string> names) {
		EtceteraAndroid.showAlertPrompt("Load Princess", "Which princess? " + string.Join(", ", names.ToArray()), "Princess", "", "Load", "Cancel");
		EtceteraAndroidManager.promptFinishedWithTextEvent += LoadNamed;
		EtceteraAndroidManager.promptCancelledEvent += ClearListen;
	}

	static void SaveNamed(string name) {
		// Unsubscribing before saving keeps this handler from firing on the next prompt.
		ClearListen();
		DressupHandler.Instance.SaveData(name);
	}

	static void LoadNamed(string name) {
		ClearListen();
		DressupHandler.Instance.LoadData(name);
	}

	static void ClearListen() {
		EtceteraAndroidManager.promptFinishedWithTextEvent -= SaveNamed;
		EtceteraAndroidManager.promptFinishedWithTextEvent -= LoadNamed;
		EtceteraAndroidManager.promptCancelledEvent -= ClearListen;
	}

	public static void PrincessDoesNotExist(string name) {
		EtceteraAndroid.showAlert("Princess not found", name + " has not been saved yet.", "OK");
	}

	public static void AlertMessage(string message) {
		EtceteraAndroid.showAlert("Princess", message, "OK");
	}

	public static void saveImageToDevice(string path) {
		EtceteraAndroid.saveImageToGallery(path, "DressDesignAR Princess");
	}
}
