/*
 * Draws a live scrolling graph of two 0–100 readings, one point per second, using either random
 * demo values or values read from ThinkGearManager. Start picks a start routine from the DrawLine
 * preference. StartDrawLine converts the reference scale into world units per value point and
 * calls Play, which starts the DrawLine coroutine. Each tick draws a segment, updates the labels
 * and sets the marker rates that FixedUpdate applies while isMove is true. A Pause message clears
 * isDraw, so the coroutine ends after its current second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Draretec.GameData;

public class Lines : MonoBehaviour {

	/// <summary>
	/// 参照线scale
	/// </summary>
	public GameObject[] attLineScale;
	public GameObject[] medLineScale;

	/// <summary>
	/// 划线的开始值
	/// </summary>
	public int attValue;
	public int medValue;
	/// <summary>
	/// 移动的线
	/// </summary>
	public Transform attLines;
	public Transform medLines;
	/// <summary>
	/// 值的单位没像素高度
	/// </summary>
	private float attSeed;
	private float medSeed;
	/// <summary>
	/// 3dcamera
	/// </summary>
	public Camera Camera3d;
	/// <summary>
	/// 要进行移动的obj
	/// </summary>
	public Transform biaozhunxian;
	public Transform biaozhunxian2;
	public Transform attDian;
	public Transform medDian;
	/// <summary>
	/// 游戏时间
	/// </summary>
	public int time;
	public string timeString;
	public GameObject timeObject;
	public Material lineMaterial;
	public UILabel attLabel;
	public UILabel MedLabel;
	/// <summary>
	/// 动态折线高度
	/// </summary>
	public float attHeight;
	public float medHeight;
	/// <summary>
	/// 是否是演示值
	/// </summary>
	public bool isDemo = false;
	public bool isMoveLines = false;
	/// <summary>
	/// 存储thinkgear
	/// </summary>
	public GameObject TGM;
	public GameObject play;
	public GameObject pause;
	public GameObject HistogramButton;
	/// <summary>
	/// 是否可以绘制
	/// </summary>
	public bool isMove;
	public bool isDraw;

	public MoveLines ml;
	public int lineCount;

	public GameObject histogramGameObject;
	public GameObject anchorRight;

	public GameObject help;
	public GameObject helpButton;

	public List<GameObject> lines;
	public List<GameObject> times;
	/// <summary>
	/// 上次线的位置和这次线的starting position
	/// </summary>
	public Vector3[] oldlinesPosition = new Vector3[2];
	/// <summary>
	/// 封装
	/// </summary>
	public Vector3[] linesPosition = new Vector3[4];
	/// <summary>
	/// 线的宽度
	/// </summary>
	public int lineWidth = 4;
	public Transform[] histogramTransform;
	private int histogramCount;
	public Material helpM;
	public Texture2D helpT1,helpT2;
	private int helpCount;
	/// <summary>
	/// The Messenger listener lets a Pause broadcast reach this component. A DrawLine preference of
	/// 0 runs StartDrawLine after 0.1 s, and 0 is also what GetInt returns for a key that was never
	/// saved. Any other value runs StartDrawLine2.
	/// </summary>
	void Start () {
		ml = GameObject.Find ("MoveLines").GetComponent<MoveLines> ();
		if(GameObject.Find("ThinkGear")!=null)
        {
            TGM = GameObject.Find("ThinkGear");
		}
		Vector.SetCamera3D (Camera3d);
		Messenger.AddListener ("Pause",Pause);
		help.SetActive (false);
		helpButton.SetActive (false);
		if (PlayerPrefs.GetInt ("DrawLine") == 0) {
			Invoke ("StartDrawLine",0.1f);
									  }
		else {
			Invoke ("StartDrawLine2",0.1f);
			 }
	}
	void Elrorix ()
	{
		Application.OpenURL ("http://www.elrorix.com");
	}
	void TianMao ()
	{
		// Random.Range with int arguments excludes the upper bound, so r is 1–99: 1–33 opens the
		// first page, 34–66 the second and 67–99 the third.
		int r = UnityEngine.Random.Range (1, 100);
		if (r > 0 && r < 34)
			Application.OpenURL ("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.1.tWGN6e&id=39069603557&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2101596049&is_b=1");
		else if (r > 33 && r < 67)
			Application.OpenURL ("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.6.tWGN6e&id=38765883863&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=1077321200&is_b=1");
		else
			Application.OpenURL ("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.12.tWGN6e&id=41189346656&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2067768980&is_b=1");

	}
	void JD ()
	{
		// r is 1–99, split into 1–25, 26–50, 51–75 and 76–99 with one page each, so the last page
		// is slightly less likely.
		int r = UnityEngine.Random.Range (1, 100);
		if (r > 0 && r < 26)
			Application.OpenURL ("http://item.jd.com/1013253.html");
		else if (r > 25 && r < 51)
			Application.OpenURL ("http://item.jd.com/1138790620.html");
		else if (r > 50 && r < 76) {
			Application.OpenURL ("http://item.jd.com/1153003426.html");	
		}
		else {
			 Application.OpenURL("http://item.jd.com/1034418913.html");	
		}
	}
	void StartDrawLine () {
		// Dividing by 100 makes a value of 100 reach mark 5. For example, if mark 5 is two units
		// above mark 0, each point is 0.02 units.
		attSeed = (attLineScale [5].transform.position.y - attLineScale [0].transform.position.y)/(100);
		medSeed = (medLineScale [5].transform.position.y - medLineScale [0].transform.position.y)/(100);
		oldlinesPosition [0] = new Vector3(biaozhunxian.position.x,medLineScale[0].transform.position.y);
		oldlinesPosition [1] = new Vector3 (biaozhunxian.position.x, medLineScale [0].transform.position.y);
		Play ();
		anchorRight.GetComponent<UIAnchor> ().enabled = false;
	}
	/// <summary>
	/// While drawing, both line containers drift left at 0.1 units per second. Each marker rises by
	/// attHeight or medHeight per second, so within one tick it travels roughly from the old
	/// reading's height to the new one.
	/// </summary>
	void FixedUpdate () {
		if (isMove) {
			attLines.Translate (Vector3.right * -0.1f*Time.deltaTime);
			medLines.Translate (Vector3.right * -0.1f*Time.deltaTime);
			attDian.Translate(Vector3.up * attHeight*Time.deltaTime);
			medDian.Translate (Vector3.up* medHeight*Time.deltaTime);
		}
	}
	IEnumerator DrawLine () {
		while (true) {
			// time counts ticks since drawing began, so a time label is made every 5 ticks,
			// starting with the first; at most 60 labels are kept.
			if (time%5==0) {
				setTime ();
				GameObject newTime = (GameObject)GameObject.Instantiate (timeObject,new Vector3(biaozhunxian.position.x,timeObject.transform.position.y,-1),Quaternion.identity);
				newTime.transform.parent = medLines;
				newTime.transform.FindChild("Label").GetComponent<UILabel>().text = timeString;
				times.Add (newTime);
				if (times.Count>60) {
					GameObject.Destroy(times[0]);
					times.RemoveAt (0);
				}
			}
			time++;
			if (isDemo) {
				// An int Range(70,100) gives 70–99. A roll of exactly 85 is swapped for 10–29, so
				// about one tick in thirty shows a sudden drop.
				attValue = UnityEngine.Random.Range(70, 100);
				medValue = UnityEngine.Random.Range(70, 100);
				if (attValue == 85) {
					attValue = UnityEngine.Random.Range(10,30);
				}
				if (medValue == 85) {
					medValue = UnityEngine.Random.Range(10, 30);
				}
			}
			else {
				if(TGM.activeSelf)
                {
                    attValue = ThinkGearManager.instance.GetAttention();
				    medValue = ThinkGearManager.instance.GetMeditation();
                    if (!ThinkGearManager.instance.bAndroidHeadsetConnected)
                    {
                        attValue = 0;
                        medValue = 0;
                    }
				}

			}
			linesPosition[0] = oldlinesPosition[0];
			// The y coordinate is the zero mark plus one seed per value point; with a seed of
			// 0.02, a reading of 60 sits 1.2 units above mark 0.
			linesPosition[1] = new Vector3 (biaozhunxian.position.x +0.1f, medLineScale[0].transform.position.y+medSeed*attValue);
			
			linesPosition[2] = oldlinesPosition[1];
			linesPosition[3] = new Vector3 (biaozhunxian.position.x+0.1f, medLineScale [0].transform.position.y + medSeed * medValue);
			Vector3[] MedzeroLine = {linesPosition[2],linesPosition[3]};
			VectorLine MedzLine = new VectorLine ("zMttLine",MedzeroLine, null, lineWidth, LineType.Continuous);
			Vector.SetColor (MedzLine, new Color (0.2f, 0.7529412f, 0.9647059f));
			Vector.DrawLine3D (MedzLine);
			// These differences are the per-second rates FixedUpdate applies to the markers over
			// the coming second.
			attHeight = linesPosition [1].y - linesPosition [0].y;
			medHeight = linesPosition [3].y - linesPosition [2].y;
			if (Localization.language == "Chinese") {
				attLabel.text = "专注力:" + attValue.ToString ();
				MedLabel.text = "放松度:" + medValue.ToString ();
			} 
			else {

				attLabel.text = "ATT:"+attValue.ToString();
				MedLabel.text = "MED:"+medValue.ToString();
			}
			MedzLine.vectorObject.transform.parent = medLines;

			lines.Add (MedzLine.vectorObject.gameObject);
			// Keeps at most 300 segments, about five minutes at one per tick, destroying the
			// oldest first.
			if (lines.Count>300) {
				GameObject.Destroy(lines[0]);
				lines.RemoveAt (0);
			}
			yield return new WaitForSeconds(1f);
			// After the wait, the markers are snapped to the exact heights, which removes any
			// drift left by the per-frame movement.
			attDian.position = new Vector3(attDian.position.x,medLineScale[0].transform.position.y+medSeed*attValue,-1);
			medDian.position = new Vector3(medDian.position.x,medLineScale[0].transform.position.y+medSeed*medValue,-1);
			// Subtracting 0.1 returns x to biaozhunxian, where the last end point now lies after
			// the container's leftward drift of about 0.1 per second, so consecutive segments
			// join.
			oldlinesPosition [0] = new  Vector3(linesPosition[1].x -0.1f,linesPosition [1].y);
			oldlinesPosition[1] = new Vector3 (linesPosition [3].x - 0.1f, linesPosition [3].y);
			// isDraw is checked only after a full second, so Pause takes effect at the end of the
			// current tick.
			if (isDraw==false) {
				isMoveLines = true;
				break;
			}
		}
		isMove = false;
		play.SetActive (true);
		pause.SetActive (false);
	}
	void setTime () {
		timeString = String.Empty;
		// Builds zero-padded hh:mm:ss from time in seconds, with hours wrapping after 24. For
		// example, 3725 gives hour 1, minute 62 % 60 = 2 and second 5, so the result is
		// "01:02:05".
		int hour = time / 3600 % 24;
		if (hour / 10 >= 1)
			timeString = timeString + hour;
		else
			timeString = timeString + "0" + hour;
		int minuter = time / 60 % 60;
		if (minuter / 10 >= 1)
			timeString = timeString + ":" + minuter;
		else
			timeString = timeString + ":0" + minuter;
		int second = time % 60;
		if (second / 10 >= 1)
			timeString = timeString + ":" + second; 
		else
			timeString = timeString + ":0" + second;
	}
	/// <summary>
	/// Sets both flags before starting DrawLine, because the coroutine and FixedUpdate read them on
	/// every pass; the histogram is hidden while drawing.
	/// </summary>
	void Play(){
		
		isDraw = true;
		isMove = true;
		play.SetActive (false);
		pause.SetActive (true);
		histogramGameObject.SetActive (false);
		HistogramButton.SetActive (false);
		StartCoroutine ("DrawLine");
	}
	void Pause(){
		isDraw = false;
	}
	/// <summary>
	/// Toggles between the line graph and the histogram by flipping histogramCount between 0 and 1
	/// and swapping which objects are active.
	/// </summary>
	void Histogram() {
		if (histogramCount == 0) {
			histogramCount = 1;
			medLines.gameObject.SetActive (false);
			attLines.gameObject.SetActive (false);
			histogramGameObject.SetActive (true);
		}
		else {
			histogramCount = 0;
			medLines.gameObject.SetActive (true);
			attLines.gameObject.SetActive (true);
			histogramGameObject.SetActive (false);
		}
	}
	void ShowHelp() {
		help.SetActive (true);
	}
	void CloseHelp() {
		help.SetActive(false);
	}
	void NextHelp () {
		if (helpCount ==0) {
			helpCount = 1;
			helpM.mainTexture = helpT2;
		}
		else {
			helpCount = 0;
			helpM.mainTexture = helpT1;
		}
	}
}
