using UnityEngine;
using System.Collections;

public class VoiceManager : MonoBehaviour {

	/// <summary>
	/// The 12 slots are overwritten in Start for Chinese, TC, English and Japanese; any other
	/// language keeps the inspector clips.
	/// </summary>
	public AudioClip[] voices = new AudioClip[12];

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		if (Localization.language == "Chinese" || Localization.language == "TC")
		{
			for (int i = 0; i < voices.Length; i++){
				// Clips load by index name, so the folders need files named 0..11; a missing file
				// leaves that slot null.
				voices[i] = Resources.Load("Voice/" + i) as AudioClip;
			}
		}
		else if (Localization.language == "English")
		{
			for (int i = 0; i < voices.Length; i++){
				voices[i] = Resources.Load("VoiceEN/" + i) as AudioClip;
			}
		}
		else if (Localization.language == "Japanese")
		{
			for (int i = 0; i < voices.Length; i++){
				voices[i] = Resources.Load("VoiceJP/" + i) as AudioClip;
			}
		}
		// Listeners are added in Start, so broadcasts sent before then are not received.
		Messenger.AddListener<int>("SetVoice",SetVoice);
		Messenger.AddListener("StopMusic",StopMusic);
		Messenger.AddListener("PauseVoice",PauseMusic);
		Messenger.AddListener("PlayVoice",PlayVoice);
	}

	/// <summary>
	/// Stops the music.
	/// </summary>
	void StopMusic(){
		// Voices still queued behind the stopped clip are dropped too.
		StopAllCoroutines();
		GetComponent<AudioSource>().Stop();
	}

	/// <summary>
	/// Pauses the music.
	/// </summary>
	void PauseMusic(){
		GetComponent<AudioSource>().Pause();
	}

	/// <summary>
	/// Plaies the voice.
	/// </summary>
	void PlayVoice(){
		// Resumes only a clip that was paused partway; a clip that is stopped or has finished is
		// not restarted.
		if(GetComponent<AudioSource>().time > 0 && GetComponent<AudioSource>().time<GetComponent<AudioSource>().clip.length){
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Sets the voice.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	void SetVoice(int index){
		// If a clip is playing, the new one is queued until it ends instead of cutting it off.
		if(GetComponent<AudioSource>().isPlaying){
			StartCoroutine(PlayVoice(index));
		}else{
			GetComponent<AudioSource>().clip = voices[index];
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Plaies the voice.
	/// </summary>
	/// <returns>
	/// The voice.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	IEnumerator PlayVoice(int index){
		// Waits out what is left of the current clip: for a 10 s clip at 4 s, that is 6 s. A voice
		// queued earlier may start meanwhile; then its clip is waited out as well, so queued voices
		// play one after another in order.
		do yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length - GetComponent<AudioSource>().time); while (GetComponent<AudioSource>().isPlaying);
		GetComponent<AudioSource>().clip = voices[index];
		GetComponent<AudioSource>().Play();
	}

}
