/*
 * Fills one row of a planting leaderboard with avatar, shortened nickname, credit and count. The
 * medal overload shows a medal and a background texture. The ranked overload hides the medal,
 * clears the background and sets a rank text. Credit and count are shown exactly as passed.
 */
using UnityEngine;

public class PlantCreditsItem : MonoBehaviour {

    public UITexture avtar;
    public UITexture medalTexture;
    public UITexture bgTexture;
    public UILabel nickNameLabel;
    public UILabel plantCreditLabel;
    public UILabel plantCountLabel;
    public UILabel rankedLabel;

    public Texture2D firstTexture;
    public Texture2D secondTexture;
    public Texture2D thirdTexture;
	public Texture2D firstTextureBg;
    public Texture2D secondTextureBg;
    public Texture2D thirdTextureBg;

	// Use this for initialization
	void Start () {
		
	}

    public void Init(Texture2D medal,Texture2D avtatTexture, string name, string credit, string count,Texture2D bg)
    {
        medalTexture.gameObject.SetActive(true);
        medalTexture.mainTexture = medal;
        avtar.mainTexture = avtatTexture;
        // Names longer than five characters keep only their first five, so "Gardener" shows as
        // "Garde". A null name throws here.
        if (name.Length > 5)
        {
            nickNameLabel.text = name.Substring(0, 5);
        }
        else
        {
            nickNameLabel.text = name;
        }
        plantCreditLabel.text = credit;
        plantCountLabel.text = count;
        bgTexture.mainTexture = bg;
	}
    public void Init(Texture2D avtatTexture, string name, string credit, string count, string ranked)
    {
        medalTexture.gameObject.SetActive(false);
        avtar.mainTexture = avtatTexture;
        // This repeats the five-character cut from the medal overload, so both row kinds show
        // names at the same width.
        if (name.Length > 5)
        {
            nickNameLabel.text = name.Substring(0, 5);
        }
        else
        {
            nickNameLabel.text = name;
        }
        plantCreditLabel.text = credit;
        plantCountLabel.text = count;
        bgTexture.mainTexture = null;
        rankedLabel.text = ranked;
    }
}
