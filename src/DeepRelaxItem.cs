/*
 * Fills one row of a relax-time leaderboard. There are two Init overloads. One shows a medal
 * texture and a background texture for a top-placed entry. The other hides the medal, clears the
 * background and writes a rank text. Both take the time as a string of whole seconds and show it
 * as hh:mm:ss.
 */
using UnityEngine;

public class DeepRelaxItem : MonoBehaviour {
	public UITexture avtar;
    public UITexture medalTexture;
    public UITexture nationalityTexture;
    public UITexture bgTexture;
    public UILabel nickNameLabel;
    public UILabel deepRelaxTimeLabel;
    public UILabel deepRelaxRankedLabel;
	
	public Texture2D firstTexture;
    public Texture2D secondTexture;
    public Texture2D thirdTexture;
	public Texture2D firstTextureBG;
    public Texture2D secondTextureBG;
    public Texture2D thirdTextureBG;

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Turns a seconds count into zero-padded hh:mm:ss. For example, 3725 gives 1 hour, 2 minutes
	/// and 5 seconds, shown as 01:02:05. Hours do not wrap at 24, so 90000 shows as 25:00:00.
	/// </summary>
	private string TimeSwitch(int playTime){
		int hour = playTime / 3600;
		int minute = (playTime % 3600) / 60;
		int seconds = playTime % 60;
		return hour.ToString("00")+":"+minute.ToString("00")+":"+seconds.ToString("00");
	}
	
	public void Init(Texture2D medal,Texture2D avtatTexture,string name,string relaxTime,Texture2D nationality,Texture2D bg)
    {
        medalTexture.gameObject.SetActive(true);
        medalTexture.mainTexture = medal;
	 	avtar.mainTexture = avtatTexture;
		nickNameLabel.text = name;
        // int.Parse throws on a relaxTime that is empty or not numeric, so the caller must pass
        // whole seconds as digits.
        deepRelaxTimeLabel.text = TimeSwitch(int.Parse(relaxTime));
        nationalityTexture.mainTexture = nationality;
        bgTexture.mainTexture = bg;
	}
    public void Init(Texture2D avtatTexture, string name, string relaxTime, Texture2D nationality, string ranked)
    {
        medalTexture.gameObject.SetActive(false);
        avtar.mainTexture = avtatTexture;
        nickNameLabel.text = name;
        deepRelaxTimeLabel.text = TimeSwitch(int.Parse(relaxTime));
        nationalityTexture.mainTexture = nationality;
        bgTexture.mainTexture = null;
        deepRelaxRankedLabel.text = ranked;
    }
}
