/*
 * Drives one plant's face and body animations. Awake loads mouth and eye materials and blink
 * textures from Resources, then starts the Wink coroutine. Shake, Wither and the click grin each
 * set a mouth material, eye material and blink frames, then play a named Animation clip; Shake and
 * Wither loop. isWink and isClick keep a second blink loop or a second click reaction from
 * starting. Dead and Resurrection switch between the plant and the DeadS object.
 */
using UnityEngine;
using System.Collections;

//需求：鼠标单击时呲牙动作 单击过后进入默认随机动作
public class PGY : MonoBehaviour {
	//植物对应的图片
	public Texture2D[] eyes=new Texture2D[3];
	public Material[] eyesM=new Material[2];
	public Material[] mouthM=new Material[3];
	
	public GameObject mouthP;
	public GameObject eyesP;
	public GameObject mouthP1;
	public GameObject eyesP1;
	public bool isClick;
	
	/// <summary>
	/// xml进行数据替许
	/// </summary>
	public  XMLManager xmlManager;
	/// <summary>
	/// 存储死亡动画
	/// </summary>
	public GameObject DeadS;
	/// <summary>
	/// IEnumerator WinkMode
	/// </summary>
	private bool isWink;
	public  string  name;
	
	GameObject cy;
	void Awake () {
		xmlManager = GameObject.Find ("ThinkGear").GetComponent<XMLManager> ();
		//加载材质
		for(int i = 0;i<3;i++) {
			// mouthM[0], [1] and [2] hold mouth1 to mouth3, used for the normal, withered and
			// grinning mouths respectively.
			mouthM [i] = Resources.Load("Plants/mouth"+(i+1))as Material;
		}
		//设置植物默认状态的经典年材质替换
		if (mouthP != null) {
			mouthP.GetComponent<MeshRenderer>().material=mouthM[0];
		}
		if (mouthP1 != null) {
			mouthP1.GetComponent<MeshRenderer>().material=mouthM[0];
		}
		eyesM [0] = Resources.Load ("Plants/eyes1")as Material;
		eyesM [1] = Resources.Load ("Plants/eyes2")as Material;
		//加载眨眼图片
		for (int i =0; i<3 ;i++) {
			// eyes[0] is the resting frame; eyes[1] and eyes[2] are the two blink frames that Wink
			// cycles through.
			eyes [i] = Resources.Load ("Plants/biaoqing/peace" + (i + 1))as Texture2D;
		}
		//调用眨眼协同
		StartCoroutine (Wink ());
	}
	/// <summary>
	/// 在花园场景在的选中动画
	/// </summary>
	public void PGYChoose () {
			StartCoroutine (ChooseForShake ());

	}
	public void Choose () {
		GetComponent<Animation>().Stop ();
		GetComponent<Animation>().Play ("Choose");
			
	}
	/// <summary>
	/// 在花园场景的shake动画
	/// </summary>
	
	public void Shake() {
		//恢复成经典眼睛图案
		for (int i = 0; i < 3; i++) {
			eyes [i] = Resources.Load ("Plants/biaoqing/peace" + (i + 1))as Texture2D;
		}
		if (mouthP != null) {
			mouthP.GetComponent<MeshRenderer>().material=mouthM[0];
		}
		if (mouthP1 != null) {
			mouthP1.GetComponent<MeshRenderer>().material=mouthM[0];
		}
		eyesP.GetComponent<MeshRenderer>().material = eyesM [0];
		if (eyesP1 != null) {
			eyesP1.GetComponent<MeshRenderer>().material = eyesM [0];
		}
		GetComponent<Animation>().Stop ();
		// Loop mode keeps the shake playing until another method stops the Animation.
		GetComponent<Animation>()["Shake"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>().Play ("Shake");
		if (!isWink)
		StartCoroutine (Wink ());
	}


	
	public void Click () {
		if (!isClick) {
			isClick = true;
			// The broadcast carries this component's name field. isClick stays true until
			// ClickForShake finishes, so any clicks during the grin are ignored.
			Messenger.Broadcast<string> ("SetPlantsSay",name);
			StartCoroutine (ClickForShake ());
		}
		
	}
	/// <summary>
	/// 在花园场景枯萎动画
	/// </summary>
	
	public void Wither () {
		//切换枯萎状态时的表情
		for (int i = 0; i < 3; i++) {
			eyes [i] = Resources.Load ("Plants/biaoqing/peace" + (i + 1))as Texture2D;
		}
		if (mouthP != null) {
			mouthP.GetComponent<MeshRenderer>().material=mouthM[1];
		}
		if (mouthP1 != null) {
			mouthP1.GetComponent<MeshRenderer>().material=mouthM[1];
		}
		eyesP.GetComponent<MeshRenderer>().material = eyesM [1];
		if (eyesP1 != null) {
			eyesP1.GetComponent<MeshRenderer>().material = eyesM [1];
		}
		// Replacing only the resting frame gives the withered plant a different open-eye look
		// while keeping the same blink frames.
		eyes [0] = Resources.Load ("Plants/biaoqing/peace" + 4)as Texture2D;
		GetComponent<Animation>().Stop ();
		GetComponent<Animation>()["Wither"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>().Play ("Wither");
		if (!isWink)
		StartCoroutine (Wink ());
	}
	/// <summary>
	/// 花园场景内  摇摆结束后开始枯萎
	/// </summary>
	public void ShakeForWither () {
		GetComponent<Animation>().Stop ();
		GetComponent<Animation>().Play ("ShakeForWither");
	}
	/// <summary>
	/// 在花园场景花朵从枯萎恢复的动画
	/// </summary>
	public void WitherForShake () {
		GetComponent<Animation>().Stop ();
		GetComponent<Animation>().Play ("WitherForShake");
	}
	/// <summary>
	/// 花朵死亡动画
	/// </summary>
	public void Dead () {
		
		// Each call adds a new cy instance under DeadS. Deactivating stops the blink and click
		// coroutines, so their flags are cleared for the revived plant to start them again.
		gameObject.SetActive(false);
		isWink = false;
		isClick = false;
		DeadS.SetActive (true);
		cy = Instantiate (Resources.Load ("Plants/cy")) as GameObject;
		cy.transform.parent = DeadS.transform;
	}
	/// <summary>
	/// 花朵复活
	/// </summary>
	public void Resurrection () {
		Instantiate (Resources.Load ("Plants/shengji"));
		gameObject.SetActive (true);
		DeadS.SetActive (false);
		Shake ();
		if (!isWink)
		StartCoroutine (Wink ());
	}
	public void StartWink () {
		if (!isWink) 
		StartCoroutine (Wink ());
	}

	/// <summary>
	/// 选中过后开始摇摆
	/// </summary>
	IEnumerator ChooseForShake ()
	{
		Choose ();
		// Waiting for the length of the Choose clip lets it play out before Shake stops it and
		// starts looping.
		yield return new WaitForSeconds (GetComponent<Animation>() ["Choose"].length);
		Shake ();
	}
	/// <summary>
	/// 让花朵进行眨眼
	/// </summary>
	IEnumerator Wink ()
	{
		// isWink is set before the first yield, so StartCoroutine returns with it already true and
		// later guards see it. One cycle shows blink frames 1 and 2 for 0.1 s each, then the
		// resting frame for 5 s, giving a blink every 5.2 s.
		isWink = true;
		while (gameObject != null) {
			eyesP.GetComponent<MeshRenderer> ().material.mainTexture = eyes [1];
			if (eyesP1 != null) {
				eyesP1.GetComponent<MeshRenderer> ().material.mainTexture = eyes [1];
			}
			yield return new WaitForSeconds (0.1f);
			eyesP.GetComponent<MeshRenderer> ().material.mainTexture = eyes [2];
			if (eyesP1 != null) {
				eyesP1.GetComponent<MeshRenderer> ().material.mainTexture = eyes [2];
			}
			yield return new WaitForSeconds (0.1f);
			eyesP.GetComponent<MeshRenderer> ().material.mainTexture = eyes [0];
			if (eyesP1 != null) {
				eyesP1.GetComponent<MeshRenderer> ().material.mainTexture = eyes [0];
			}
			yield return new WaitForSeconds (5f);
		}
	}
	/// <summary>
	/// 让花朵呲牙
	/// </summary>
	/// <returns>The for shake.</returns>
	IEnumerator ClickForShake ()
	{
		if (mouthP != null) {
			mouthP.GetComponent<MeshRenderer>().material=mouthM[2];
		}
		if (mouthP1 != null) {
			mouthP1.GetComponent<MeshRenderer>().material=mouthM[2];
		}
		GetComponent<Animation>().Stop ();
		GetComponent<Animation>().Play ("Click");
		// Shake restores the normal mouth once the Click clip ends. The extra second keeps isClick
		// set, which gives a 1 s cooldown after the grin.
		yield return new WaitForSeconds (GetComponent<Animation>()["Click"].length);
		Shake ();
		yield return new WaitForSeconds (1f);
		isClick = false;
	}
	
}
