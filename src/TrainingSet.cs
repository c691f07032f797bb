/*
 * Drives the settings screen shown before a training session. The chosen track lives only as the
 * PlayerPrefs index SongCount, which NextSong and PrevSong move and SetSong reads to update the
 * cover, labels, music messages and BL toggle. Voice and BL toggles flip PlayerPrefs flags and
 * their ON/OFF sprites, and StartTraining turns the slider label's minutes into
 * GameManager.timeCount before broadcasting StartTraining.
 */
using UnityEngine;

public class TrainingSet : MonoBehaviour {

	public UILabel silderLabel;
	public UISlider uis;
	public UISprite voice;
	public UISprite backGroundMusic;
	public Texture[] songImage;
	public GameObject songMaterial;
	public BoxCollider isBL;
	public UILabel musicLabel1;
	public UILabel musicLabel2;
	public string[] musicLabels1;
	public string[] musicLabels2;

	public GameObject degree;


	// Use this for initialization
	void Start () {
		// Reset to 60 each time this screen starts.
		PlayerPrefs.SetInt("WaveMusic",60);
		degree.SetActive(false);

		// First visit, since an unset flag reads as 0: the help prefab opens and the slider goes
		// to 0, whose label value from OnSliderChange is 1.
		if (PlayerPrefs.GetInt("game_help_set")==0){
			PlayerPrefs.SetString("game_help_which","GameSet");
			Instantiate(Resources.Load("Prefabs/GameHelp"));
			silderLabel.text = "1";
			uis.value = 0;
		}

		// A stored 0 means voice is on; IsPlayVoice flips the flag between 0 and 1.
		if (PlayerPrefs.GetInt("IsPlayVoice") == 0){
			voice.spriteName = "ON";
		}
		else{
			voice.spriteName = "OFF";
		}
			
		// With no headset the BL toggle's collider is disabled and the flag forced to 0, so it
		// cannot be switched on.
		if(ThinkGearManager.instance.bAndroidHeadsetConnected == false){
			isBL.enabled = false ;
			backGroundMusic.spriteName = "OFF";
			PlayerPrefs.SetInt("IsBL",0);
			degree.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("IsBL") == 1){
			backGroundMusic.spriteName = "ON";
		}
		else{
			backGroundMusic.spriteName = "OFF";
		}

		SetSong();
	}

	/// <summary>
	/// Backs the train seting.
	/// </summary>
	void BackTrainSeting(){

		Messenger.Broadcast("BackTrainSeting");
	}

	/// <summary>
	/// Determines whether this instance is play voice.
	/// </summary>
	void IsPlayVoice(){
		if(PlayerPrefs.GetInt("IsPlayVoice") == 0){
			voice.spriteName = "OFF";
			PlayerPrefs.SetInt("IsPlayVoice",1);
		}else{
			voice.spriteName = "ON";
			PlayerPrefs.SetInt("IsPlayVoice",0);
		}
	}
	/// <summary>
	/// Determines whether this instance is BL.
	/// </summary>
	void IsBL(){
		if(PlayerPrefs.GetInt("IsBL") == 1){
			backGroundMusic.spriteName = "OFF";
			PlayerPrefs.SetInt("IsBL",0);
		}else{
			backGroundMusic.spriteName = "ON";
			PlayerPrefs.SetInt("IsBL",1);
		}
	}
	/// <summary>
	/// Nexts the song.
	/// </summary>
	void NextSong(){
		int i = PlayerPrefs.GetInt("SongCount");
		i++;
		// Wraps to 0 after the last image; with 11 images, index 10 steps to 11, which is not
		// below 11, so it becomes 0.
		if(i < songImage.Length){
			PlayerPrefs.SetInt("SongCount",i);
		}else{
			PlayerPrefs.SetInt("SongCount",0);
		}
		SetSong();
	}

	/// <summary>
	/// Previouses the song.
	/// </summary>
	void PrevSong(){
		int i = PlayerPrefs.GetInt("SongCount");
		i--;
		if(i >= 0){
			PlayerPrefs.SetInt("SongCount",i);
		}else{
			// Stepping back from 0 goes to index 10, the slot SetSong treats as custom music.
			PlayerPrefs.SetInt("SongCount",10);
		}
		SetSong();
	}

	// UI slider change Event
	/// <summary>
	/// Raises the slider change event.
	/// </summary>
	public void OnSliderChange()
	{   
		// Maps slider value 0..1 to 1..60 minutes; 0.5 gives (int)29.5 + 1 = 30.
		int minutes = (int)(UIProgressBar.current.value * 59) + 1;
		silderLabel.text = minutes.ToString() ;
    }

	/// <summary>
	/// Raises the degree change event.
	/// </summary>
	public void OnDegreeChange()
	{   

		if (UIPopupList.current != null)
		{
			int degreeValue = UIPopupList.current.isLocalized ? int.Parse(Localization.Get(UIPopupList.current.value)) : int.Parse(UIPopupList.current.value);
		}
	}

	/// <summary>
	/// Sets the attribute.
	/// </summary>
	public void SetAttribute(){
		if (UIPopupList.current != null)
		{

			PlayerPrefs.SetString("MusicAttribute",UIPopupList.current.value);
			
		}
	}

	/// <summary>
	/// Starts the training.
	/// </summary>
	void StartTraining(){

		// Minutes to seconds: a label of 30 gives 1800.
		GameManager.timeCount = int.Parse(silderLabel.text)*60;

		Messenger.Broadcast("StartTraining");

	}

	/// <summary>
	/// Sets the song.
	/// </summary>
	void SetSong(){
		Messenger.Broadcast("StopMusic");
		// songImage, musicLabels1 and musicLabels2 are all indexed by the same SongCount, so each
		// must cover that index.
		songMaterial.GetComponent<UITexture>().mainTexture = songImage[PlayerPrefs.GetInt("SongCount")];
		if(PlayerPrefs.GetInt("SongCount") < 10){
			MediaPlayerBinding.stop();
			songMaterial.GetComponent<BoxCollider>().enabled = false ;
			Messenger.Broadcast("PlayMusic");
			Messenger.Broadcast("MusicInit");
			if(ThinkGearManager.instance.bAndroidHeadsetConnected || ThinkGearManager.instance.isDemo){
				isBL.enabled = true ;
			}

		}else{
			// Index 10 or above: the cover collider is enabled for picking custom music, and BL is
			// turned off.
			degree.SetActive(false);
			songMaterial.GetComponent<BoxCollider>().enabled = true ;
			isBL.enabled = false ;
			backGroundMusic.spriteName = "OFF";
			PlayerPrefs.SetInt("IsBL",0);
		}
		musicLabel1.text = Localization.Get(musicLabels1[PlayerPrefs.GetInt("SongCount")]);
		musicLabel2.text = Localization.Get(musicLabels2[PlayerPrefs.GetInt("SongCount")]);

	}

	/// <summary>
	/// Custom this instance.
	/// </summary>
	public void Custom(){
		
		MediaPlayerBinding.showMediaPicker ();
	}



}
