/*
 * Shows one help panel picked by a saved preference string when the scene starts. Each finish
 * handler stores its panel's completion flag, may broadcast a Messenger event, and destroys
 * gameObj. The Set panel's tip button stays unclickable until OverFirstTip runs.
 */
using UnityEngine;

public class GameHelpManager : MonoBehaviour {

	public GameObject gameObj;
	public GameObject panelPlant;
	public GameObject panelMenu;
	public GameObject panelSet;
	public GameObject panelTrain;
	public GameObject panelIrrigation;
	public GameObject spritBg;
	public GameObject tipSet1 , tipSet2;
	public GameObject bgSet1, bgSet2;
	public GameObject tipFirstSet;

	public UIButton btTipSet;

	// Use this for initialization
	void Start () {
		// An empty or unmatched value leaves every panel inactive.
		string helpWhich = PlayerPrefs.GetString ("game_help_which");
		if (helpWhich == "GamePlant") {
			panelPlant.SetActive(true);
		}
		if (helpWhich == "GameMenu") {
			panelMenu.SetActive(true);
		}
		if (helpWhich == "GameSet") {
			panelSet.SetActive(true);
			// The collider stays off until OverFirstTip turns it back on.
			btTipSet.GetComponent<Collider>().enabled = false;
		}
		if (helpWhich == "GameTrain") {
			spritBg.SetActive(false);
			panelTrain.SetActive(true);
		}
		if (helpWhich == "GameIrrigation") {
			panelIrrigation.SetActive(true);
		}
	}

	void OverPlantHelp(){
		PlayerPrefs.SetInt ("game_help_plant", 1);
		Destroy (gameObj);
	}

	void OverMenuHelp(){
		PlayerPrefs.SetInt ("game_help_menu", 1);
		Messenger.Broadcast("StartTrainingSet");
		Destroy (gameObj);
	}

	void OverSetHelp(){
		PlayerPrefs.SetInt ("game_help_set", 1);
		// The shared timer is set before the broadcast, so any StartTraining handler that reads it
		// sees 60.
		GameManager.timeCount = 60;
		Messenger.Broadcast("StartTraining");
		Destroy (gameObj);
	}

	void OverFirstTip(){
		tipFirstSet.SetActive (false);
		btTipSet.GetComponent<Collider>().enabled = true;
	}

	void OverTrainHelp(){
		PlayerPrefs.SetInt ("game_help_train", 1);
		Messenger.Broadcast ("TrainingBackIrrigation");
		Destroy (gameObj);
	}

	void OverIrrigationHelp(){
		PlayerPrefs.SetInt ("game_help_irrigation", 1);
		Destroy (gameObj);
	}

	void OnDestoryHelp(){
		// Acts only while the Set panel is showing: it hides the background and both tips, and
		// shows the Set backgrounds.
		if (panelSet.activeInHierarchy) {
			spritBg.SetActive(false);
			tipSet1.SetActive (false);
			tipSet2.SetActive (false);
			bgSet1.SetActive (true);
			bgSet2.SetActive (true);
		}
	}
}
