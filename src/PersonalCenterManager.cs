/*
 * Runs a personal-center screen. On Start it loads the avatar through a coroutine on
 * GameController.instance and fills the nickname and account labels from PlayerPrefs. Each
 * navigation handler instantiates the next screen's prefab and then destroys this object. The
 * avatar can also be swapped directly for a base64-encoded image string through AfterPictureCut.
 */
using UnityEngine;

public class PersonalCenterManager : MonoBehaviour {

	public GameObject ranking;
	public GameObject badge;
	public GameObject gameCenterPrefab;
	private GameObject gameCenter;
	public GameObject brainShow;
	public GameObject brainData;
	public UILabel nickNameLabel;
	public UILabel accountLabel;
	
	public UITexture userAvater;
	public Texture2D defaultAvatar;
	
	public GameObject tipPrefab;
	private GameObject tip;
	
	// Use this for initialization
	void Start () {
        StartCoroutine(GameController.instance.SetAvatar(PlayerPrefs.GetString("figureurl"), userAvater));
        nickNameLabel.text = PlayerPrefs.GetString("unick");
        accountLabel.text = PlayerPrefs.GetString("uname");
	}
	
	public void ClickRanking(){
		Instantiate(ranking);
		Destroy(gameObject);
	}
	
	public void ClickBadge(){
		Instantiate(badge);
		Destroy(gameObject);
	}
	
	public void Back(){
		// gameCenter is assigned only here, and this object is destroyed right after, so on any
		// instance the first Back call creates the prefab.
		if(gameCenter == null){
			gameCenter = Instantiate(gameCenterPrefab) as GameObject; 
		}
		Destroy(gameObject);
	}
	
	public void ClickBrainShow()
	{
		Instantiate(brainShow);
		Destroy(gameObject);
	}

	public void ClickBrainData()
	{
		Instantiate(brainData);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Reloads the avatar and nickname after they change in PlayerPrefs. The account label is left
	/// unchanged.
	/// </summary>
	public void RefreshAvatar(){
        StartCoroutine(GameController.instance.SetAvatar(PlayerPrefs.GetString("figureurl"), userAvater));
        nickNameLabel.text = PlayerPrefs.GetString("unick");
	}
	
	public void ClickSetAvater()
	{
	}
	
	public Texture2D Base64StrToTex(string base64){
		// The 4x4 size is only a starting size, because LoadImage resizes the texture to the
		// decoded image. If the base64 is malformed, the error is logged and this blank 4x4
		// texture is returned instead of null.
		Texture2D texture  = new Texture2D(4,4);
		try{
			byte[] imageBytes = System.Convert.FromBase64String(base64);
			texture.LoadImage(imageBytes); 
		}catch(System.Exception e){
			Debug.LogError(e.Message);
		}
		return texture;
	}
	
	public void AfterPictureCut(string result)
	{
		userAvater.mainTexture = Base64StrToTex(result);
	}
}
