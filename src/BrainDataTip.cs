/*
 * Builds a pager of eight brain-ability tips and animates the centred one by cycling textures.
 * Start instantiates the tip prefab eight times under the grid, then starts PlayerGif. PlayerGif
 * polls the grid's UICenterOnChild once per fixed step. When the centred child changes, it loads
 * that tip's title, text and frame set; otherwise it advances the animation by one frame.
 */
using UnityEngine;
using System.Collections;

public class BrainDataTip : MonoBehaviour {
	public GameObject prefab_brainTip;
	private GameObject brainTip;
	public GameObject grid_tip;
	public UILabel label_index;
	private GameObject curCenterObj;//当前centerOn的对象
	public UIButton button_back;
	public GameObject prefab_tip;
	private GameObject tip;
	/// <summary>
	/// Frames of the centred tip's animation, replaced whole when the centred tip changes;
	/// PlayerGif's index points into it.
	/// </summary>
	private Texture2D[] tex;
	private float fixedStep;
	void Start() {
		// Must be read before StartCoroutine below, because the coroutine runs up to its first
		// yield inside that call and already overwrites the global step.
		fixedStep = Time.fixedDeltaTime;
		for (int i = 0; i < 8; i++) {
			// Copies are named brainTip1 to brainTip8; PlayerGif finds the first by that name and
			// picks title, text and frames by matching it, so the names must stay in step.
			brainTip = Instantiate (prefab_brainTip)as GameObject;
			brainTip.transform.parent = grid_tip.transform;
			brainTip.transform.localPosition = Vector3.zero;
			brainTip.transform.localScale = Vector3.one;
			brainTip.name = "brainTip" + (i + 1);
		}

		// Lays the children out once all eight exist; otherwise they would all stay at the zero
		// position set above.
		grid_tip.GetComponent<UIGrid> ().Reposition ();
		StartCoroutine (PlayerGif());
	}

	IEnumerator PlayerGif() {
		// Loops until the component is destroyed; each pass takes one of three branches, depending
		// on what the centre-on helper reports.
		grid_tip.GetComponent<UICenterOnChild>().CenterOn(grid_tip.transform.FindChild("brainTip1"));
		int index = 0;
		while (true) {
			// Nothing is centred yet: snap to brainTip1, record it and load the Calmness frames,
			// so the next pass goes to the animation branch.
			if(grid_tip.GetComponent<UICenterOnChild>().centeredObject==null){
				grid_tip.GetComponent<UICenterOnChild>().CenterOn(grid_tip.transform.FindChild("brainTip1"));
				grid_tip.GetComponent<UICenterOnChild>().Recenter ();
				curCenterObj = grid_tip.GetComponent<UICenterOnChild>().centeredObject;
				tex = new Texture2D[Resources.LoadAll("BrainDataGif/Calmness").Length];
				for(int i =0;i< tex.Length;i++){
					tex[i] = Resources.LoadAll("BrainDataGif/Calmness")[i] as Texture2D;
				}

			}else if(curCenterObj != grid_tip.GetComponent<UICenterOnChild>().centeredObject){
				// Restart at frame 0 so the index stays inside the new, possibly shorter, frame
				// set.
				index = 0;
				curCenterObj = grid_tip.GetComponent<UICenterOnChild>().centeredObject;
				string path = string.Empty;
				string title = string.Empty;
				string tips = string.Empty;
				// A name outside brainTip1 to brainTip8 leaves title and tips empty and keeps the
				// previous frames.
				switch(curCenterObj.name){
				case "brainTip1":
					label_index.text = "1/8";
					title = Localization.Get("brainShowCanDoTitle");
					tips = Localization.Get("brainShowCanDo");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/BrainGeneral").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/BrainGeneral")[i] as Texture2D;
					}
					break;
				case "brainTip2":
					label_index.text = "2/8";
					title = Localization.Get("shunjianjizhong1");
					tips = Localization.Get("shunjianjizhong2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Focus").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Focus")[i] as Texture2D;
					}
					break;
				case "brainTip3":
					label_index.text = "3/8";
					title = Localization.Get("zhuanzhuwending1");
					tips = Localization.Get("zhuanzhuwending2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Consistency").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Consistency")[i] as Texture2D;
					}
					break;
				case "brainTip4":
					label_index.text = "4/8";
					title = Localization.Get("danaoqiangzhuang1");
					tips = Localization.Get("danaoqiangzhuang2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Strength").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Strength")[i] as Texture2D;
					}
					break;
				case "brainTip5":
					label_index.text = "5/8";
					title = Localization.Get("kangganraodu1");
					tips = Localization.Get("kangganraodu2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Calmness").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Calmness")[i] as Texture2D;
					}
					break;
				case "brainTip6":
					label_index.text = "6/8";
					title = Localization.Get("chongdongkongzhi1");
					tips = Localization.Get("chongdongkongzhi2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Control").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Control")[i] as Texture2D;
					}
					break;
				case "brainTip7":
					label_index.text = "7/8";
					title = Localization.Get("paichujinzhang1");
					tips = Localization.Get("paichujinzhang2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Handling").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Handling")[i] as Texture2D;
					}
					break;
				case "brainTip8":
					label_index.text = "8/8";
					title = Localization.Get("jingsiruding1");
					tips = Localization.Get("jingsiruding2");

					tex = new Texture2D[Resources.LoadAll("BrainDataGif/Meditation").Length];
					for(int i =0;i< tex.Length;i++){
						tex[i] = Resources.LoadAll("BrainDataGif/Meditation")[i] as Texture2D;
					}
					break;
				}
				// The text goes onto the BrainTipInfo of the centred child, so the prefab must
				// carry that component.
				grid_tip.GetComponent<UICenterOnChild>().centeredObject.GetComponent<BrainTipInfo>().label_title.text = title;
				grid_tip.GetComponent<UICenterOnChild>().centeredObject.GetComponent<BrainTipInfo>().label_tip.text = tips;
			}else{
				// Shows one frame per pass and wraps: with 10 frames, index runs 0 to 9 and then
				// back to 0; an empty frame set makes this lookup throw.
				grid_tip.GetComponent<UICenterOnChild>().centeredObject.GetComponent<BrainTipInfo>().texture_anim.mainTexture = tex[index];
				if(index < tex.Length-1){
					index++;
				}else{
					index = 0;
				}

			}
			// fixedDeltaTime is global, so this sets the physics step for the whole game to 0.06
			// s while the tip is open (OnDestroy puts the old step back); each frame then shows for
			// about 60 ms, roughly 16 frames per second.
			Time.fixedDeltaTime = 0.06f;
			yield return new WaitForFixedUpdate();

		}
	}

	public void WXShare(){
		// The coroutine runs on this component, so it stops if the tip is destroyed first.
		StartCoroutine (GameController.instance.Sceenshot (GameController.ChooseCallback.nocallback));
	}






	public void Back() {
		// Destroying the object ends PlayerGif and triggers OnDestroy.
		Destroy (gameObject);
	}

	void OnDestroy() {
		Time.fixedDeltaTime = fixedStep;
	}


}
