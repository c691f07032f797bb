/*
 * Drives an EEG headset panel from ThinkGearManager readings: it shows connection and
 * signal-quality stages, scrolls a live raw-signal line, and animates band-share bars and an
 * attention-driven texture offset. clickEEG opens the panel and starts ShowJM, which polls the
 * headset every frame and, once connected, calls ShowEEGCure to build the line lazily and start
 * UpdateRawVector and UpdataHeadsetData. UpdataHeadsetData writes the clamped raw sample into
 * type, which UpdateRawVector reads on each step. isShow keeps those two coroutines from starting
 * twice and is cleared by disconnection or Disable. FixedUpdate runs SpriteJump and ScrollingUV
 * while jm3 is active.
 */
using UnityEngine;
using System.Collections;

public class EEGCurveManager : MonoBehaviour {
	public static EEGCurveManager instance;
    private Camera curveCamera;//虚线线条的生成camera，固定为UICamera的位置

	public float moveSpeed;//虚线左右移动速度
	public Material lineMaterial;//虚线颜色的材质

    public float lineY;//虚线的y点设置
    public float lineX;//虚线左边点的X设置
	public float lineX2;//虚线右边点的X设置
    public Vector2[] linepoints;
    
    public GameObject detection;//虚线界面
    public UILabel sgValue;
    private VectorLine line;//虚线

	public Vector2[] curvePoints;
    private bool medOnce = false;
	private bool attOnce = false;

    private int dataType;//0、raw 1、att 2、med

	/// <summary>
	/// Latest raw sample, clamped to [-967, 902] by UpdataHeadsetData and read by UpdateRawVector
	/// as the height of the newest point.
	/// </summary>
	public double type=0;
	/// <summary>
	/// True while the curve coroutines run; ShowEEGCure returns early when it is set, so the
	/// per-frame calls from ShowJM start them only once.
	/// </summary>
	private bool isShow = false;
	public Camera ca;

	/// <summary>
	/// Screen-height scale for raw amplitudes, set in InitLine and used by UpdateRawVector.
	/// </summary>
	private float seedOfScreen;

	//脑电序列式样
	public GameObject zeroLineX1;
	public GameObject zeroLineX2;
	//脑电序列式样
	public GameObject jm1;
	public GameObject jm2;
	public GameObject jm3;
	public GameObject jm4;
	public GameObject jm_5_1;

	public UISprite sprite1;
	public UISprite sprite2;
	public UISprite sprite3;
	public UISprite sprite4;
	public UISprite sprite5;
	public UISprite sprite6;
	public UISprite sprite7;
	public UISprite sprite8;
	public GameObject AllSprite;
	public GameObject attBrain;
	public GameObject medBrain;
	public GameObject CameraTGA;

	public int materialIndex;
  	public Material brainM;
	public GameObject failSprite,successSprite;

	private float deltaShare;
	private float thetaShare;
	private float lowAlphaShare;
	private float highAlphaShare;
	private float lowBetaShare;
	private float highBetaShare;
	private float lowGammaShare;
	private float highGammaShare;

	private float beforeValue=0;
	private float offsetBeforValue=0;
	
	private float curValue;

    public int segments = 50;//虚线的个数
	public float lineWeiht=2;//虚线的宽度
	/// <summary>
	/// Loop flag for UpdateRawVector; InitLine sets it true before ShowEEGCure can start that
	/// coroutine.
	/// </summary>
	private bool rawOnce = true;
	void Start()
    {
		instance = this;
        detection.SetActive(false);
		isShow = false;
    }

    void clickEEG()
    {
        detection.SetActive(true);
		jm1.SetActive(true);
		uvOffset.y = -0.001f;
		// ShowJM and the curve coroutines are started by name, which lets Disable and ShowJM stop
		// them with StopCoroutine using the same strings.
		StartCoroutine("ShowJM");
		AllSprite.SetActive(false);
    }

	IEnumerator ShowJM()
	{
		// isJM is never set inside the loop, so ShowJM runs until StopCoroutine("ShowJM") in
		// Disable.
		bool isJM = false;
		float brainCount=0;
		while (!isJM)
		{

			// Once jm4 is shown, the brain material tint eases toward red when attention is at
			// least meditation (ties go to red) and toward blue otherwise.
			if(jm4.activeSelf)//脑波判别
			{
				if(ThinkGearManager.instance.GetAttention()>=ThinkGearManager.instance.GetMeditation())
				{
					if(brainM.GetColor("_TintColor").a!=0.8627451f)
					{
						// brainCount rises 0.3 per frame and restarts from 0 once it reaches 1, so
						// the lerp factor cycles 0.3, 0.6, 0.9, 1.2; Color.Lerp clamps 1.2 to 1,
						// so on that frame the tint lands fully on the target.
						if(brainCount>=1)
						{
							brainCount=0;
						
						}
						brainCount+=0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(220/255f,50/255f,50/255f),brainCount));
				}else
				{
					if(brainM.GetColor("_TintColor").a!=0.1960784f)
					{
						if(brainCount>=1)
						{
							brainCount=0;
							
						}
						brainCount+=0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(50/255f,120/255f,220/255f),brainCount));
				}
			}
			if(ThinkGearManager.instance.bAndroidHeadsetConnected)
			{
				if(!isShow)
				{
					uvOffset.y = -0.001f;
					successSprite.SetActive(true);
					failSprite.SetActive(false);
					jm2.SetActive(true);
					print("line show  "+jm2.GetComponent<Animation>().IsPlaying("Take 001"));
					// The curve starts only when jm2's "Take 001" animation is not playing; while
					// it plays, isShow stays false and ShowEEGCure is tried again on later frames.
					if(!jm2.GetComponent<Animation>().IsPlaying("Take 001"))
					{
						ShowEEGCure();
					}
				}
				
				// A quality reading of 0 opens the jm3 stage and, after a two-second wait, shows
				// the bars and jm4; any other reading while jm3 is up falls back to the jm2 stage.
				if(ThinkGearManager.instance.GetWave_quality()==0)
				{
					successSprite.SetActive(false);
					failSprite.SetActive(false);
					jm3.SetActive(true);
					yield return new WaitForSeconds(2);
					AllSprite.SetActive(true);
					jm4.SetActive(true);
				}else if(jm3.activeSelf)
				{
					successSprite.SetActive(true);
					failSprite.SetActive(false);
					AllSprite.SetActive(false);
					jm3.SetActive(false);
					jm4.SetActive(false);
					jm2.SetActive(true);
				}
			}else
			{
				// With no headset, both sprites show, and the line and the later stages are
				// hidden.
				successSprite.SetActive(true);
				failSprite.SetActive(true);
				if(jm2.activeSelf)
				{
					jm2.SetActive(false);
					// Both line and its vectorObject must exist before the line is hidden;
					// ShowEEGCure uses the same test to decide whether to rebuild it.
					if ((line != null) && line.vectorObject != null)
					{
						line.active = false;
					}
					print(" jm2 false  line.active = " + (line != null && line.active));
				}
				if(jm3.activeSelf)
				{
					jm3.SetActive(false);
					AllSprite.SetActive(false);
					jm4.SetActive(false);
				}
				
				// The curve stops, and clearing isShow lets ShowEEGCure start it again on the next
				// connection.
				StopCoroutine("UpdateRawVector");
				StopCoroutine("UpdataHeadsetData");
				isShow = false;
			}
			yield return null;
		}
	}
	
	void SpriteJump()
	{
		// Indices follow SetHeadData's order, not band order: 0 high alpha, 1 low alpha, 2 high
		// beta, 3 low beta, 4 high gamma, 5 low gamma, 6 theta, 7 delta.
		deltaShare = SetHeadData () [7];
		thetaShare = SetHeadData () [6];
		lowAlphaShare = SetHeadData () [1];
		highAlphaShare = SetHeadData () [0];
		lowBetaShare = SetHeadData () [3];
		highBetaShare = SetHeadData () [2];
		lowGammaShare = SetHeadData () [5];
		highGammaShare = SetHeadData () [4];

		// Each bar moves 0.005 per call toward its share, so a bar at 0 needs 50 fixed steps to
		// reach a share of 0.25.
		if(sprite1.fillAmount>deltaShare){
			sprite1.fillAmount-=0.005f;
		}else if(sprite1.fillAmount<deltaShare){
			sprite1.fillAmount+=0.005f;
		}
		if(sprite2.fillAmount>thetaShare){
			sprite2.fillAmount-=0.005f;
		}else if(sprite2.fillAmount<thetaShare){
			sprite2.fillAmount+=0.005f;	
		}
		if(sprite3.fillAmount>lowAlphaShare){
			sprite3.fillAmount-=0.005f;
		}else if(sprite3.fillAmount<lowAlphaShare){
			sprite3.fillAmount+=0.005f;
		}
		if(sprite4.fillAmount>highAlphaShare){
			sprite4.fillAmount-=0.005f;
		}else if(sprite4.fillAmount<highAlphaShare){
			sprite4.fillAmount+=0.005f;
		}
		if(sprite5.fillAmount>lowBetaShare){
			sprite5.fillAmount-=0.005f;
		}else if(sprite5.fillAmount<lowBetaShare){
			sprite5.fillAmount+=0.005f;
		}
		if(sprite6.fillAmount>highBetaShare){
			sprite6.fillAmount-=0.005f;
		}else if(sprite6.fillAmount<highBetaShare){
			sprite6.fillAmount+=0.005f;
		}
		if(sprite7.fillAmount>lowGammaShare){
			sprite7.fillAmount-=0.005f;
		}else if(sprite7.fillAmount<lowGammaShare){
			sprite7.fillAmount+=0.005f;
		}
		if(sprite8.fillAmount>highGammaShare){
			sprite8.fillAmount-=0.005f;
		}else if(sprite8.fillAmount<highGammaShare){
			sprite8.fillAmount+=0.005f;
		}
	}
    void FixedUpdate()
    {
		//在游戏过程中，无论将脑电模块设置为什么状态，在脑电模块关闭时都不显示虚线；修复虚线第一次生成时会在（0，0）处生成一个的bug；
		if(GameObject.Find ("Vector line")!=null&&!detection.activeSelf)
		{
			GameObject.Find ("Vector line").GetComponent<MeshRenderer>().enabled=false;
		}

		// Bars and texture animate only during the jm3 stage, once per fixed timestep.
		if (jm3.activeSelf) 
		{
			SpriteJump ();
			ScrollingUV ();
		}
    }
	public string textureName = "_MainTex";
	/// <summary>
	/// Texture offset driven by ScrollingUV; clickEEG and ShowJM reset its y to -0.001.
	/// </summary>
	Vector2 uvOffset = Vector2.zero;
	
	public float valueNum=1;
	/// <summary>
	/// Step size per fixed update; it is negative, so adding it moves the offset downward.
	/// </summary>
	private float offset=-0.005f;
	void ScrollingUV()
	{
		// The target offset is minus attention/200: attention 60 gives -0.3. Starting from -0.001,
		// the offset steps 0.005 per call and reaches -0.3 after about 60 calls, clamping there
		// instead of overshooting.
		curValue = ThinkGearManager.instance.GetAttention() / 200f;
		if (uvOffset.y > -curValue)
		{
			uvOffset.y +=offset;
			if(uvOffset.y<=-curValue)
			{
				uvOffset.y=-curValue;
			}
		}else if (uvOffset.y <-curValue)
		{
			uvOffset.y -=offset;
			if(uvOffset.y>=-curValue)
			{
				uvOffset.y=-curValue;
			}
		}
		// The offset is applied only while jm_5_1's renderer is on; materialIndex picks which of
		// its materials scrolls.
		if(jm_5_1.GetComponent<MeshRenderer>().enabled)
		jm_5_1.GetComponent<MeshRenderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
	}
	
    /// <summary>
    /// /按照虚线的样式，控制人界面显示和控制虚线运动；参数为提取到的数据
    /// </summary>
    private void ShowEEGCure()
    {
		print("line show b" + isShow);
		if (isShow)
		{
			return;
		}
		// The line is built on first use, or rebuilt once its vectorObject is gone; later calls
		// reuse it.
		if ((line == null) || (line.vectorObject == null))
		{
			InitLine();
		}
		line.active = true;
		
		StartCoroutine("UpdateRawVector");
		StartCoroutine("UpdataHeadsetData");//初始化信号
		isShow = true;

    }

	/// <summary>
	/// Clearing isShow lets the next connection after clickEEG start the curve coroutines again.
	/// </summary>
	public void Disable()
	{
		detection.SetActive(false);
		StopCoroutine("UpdateRawVector");
		StopCoroutine("UpdataHeadsetData");
		StopCoroutine ("ShowJM");
		jm1.SetActive (false);
		jm2.SetActive (false);
		jm3.SetActive (false);
		jm4.SetActive (false);
		isShow = false;

	}

    /// <summary>
    /// 初始化方法
    /// </summary>
    private void InitLine()
    {
		// seedOfScreen scales raw amplitude with screen height; at a height of 768 it is about 1.
		seedOfScreen = 0.0013020834f * Screen.height;
        // The array holds segments + 1 points, so the default 50 segments give 51 points.
        linepoints = new Vector2[segments + 1];
        line = new VectorLine("line", linepoints, lineMaterial, lineWeiht, LineType.Continuous);
        Vector.SetColor(line, new Color(0f, 185f / 255, 242f / 255));
	
		 // Both ends and the baseline come from the screen positions of zeroLineX1 and zeroLineX2
		 // through camera ca; lineY is taken from zeroLineX2.
		 lineX = ca.WorldToScreenPoint (zeroLineX1.transform.position).x;
		 lineX2 = ca.WorldToScreenPoint (zeroLineX2.transform.position).x;
		 lineY = ca.WorldToScreenPoint (zeroLineX2.transform.position).y;
		// Points 0 and 2 are the ends and points 1 and 3 sit one third and two thirds across. All
		// four share lineY, so the initial curve is a flat line between the markers.
		curvePoints = new Vector2[4];
		curvePoints [0] = new Vector2 (lineX, lineY);
		curvePoints [1] = new Vector2 (lineX+(lineX2-lineX)*(0.333f), lineY);
		curvePoints [2] = new Vector2 (lineX2, lineY);
		curvePoints [3] = new Vector2 (lineX+(lineX2-lineX)*(0.666f), lineY);
        
        Vector.MakeCurveInLine(line, curvePoints, segments);//控制曲线
        Vector.SetCamera(true);
        Vector.DrawLine(line);
		rawOnce = true;
		Vector.SetVectorCamDepth (100);
		// The line stays hidden until ShowEEGCure turns it on.
		line.active = false;//刚开始为关闭状态
    }
    /// <summary>
    /// 按照虚线的样式，高度数据置为零
    /// </summary>
    private void ResetVector()
    {
		// Flattens every point to the baseline and redraws the line.
		for (int i = 0; i < linepoints.Length; i++)
		{
			if (i != linepoints.Length - 1)
			{
				linepoints[i] = new Vector2(linepoints[i].x, lineY);
			}
			else
			{
				linepoints[i] = new Vector2(linepoints[i].x, lineY);
			}
		}
		
		Vector.DrawLine(line);//更新数据至界面

    }

	private void CheckingClickScreen()
	{
		Disable();
	}

	//按照虚线的样式，实时画虚线；按照当前脑电数据更新虚线
	IEnumerator UpdateRawVector()
    {
        while (rawOnce)
        {
			// Each pass copies every point's height from its right-hand neighbour and gives the
			// last point the newest sample, so the trace scrolls left while the x positions stay
			// fixed.
			for (int i = 0; i < linepoints.Length; i++)
			{
				sgValue.text=ThinkGearManager.instance.GetWave_quality().ToString();//开发手机显示
				if (i != linepoints.Length - 1)
				{
					linepoints[i] = new Vector2(linepoints[i].x, linepoints[i+1].y);
				}
				else
				{
						// The height is type × 0.01 × seedOfScreen × 5 above lineY. At a screen
						// height of 768, a raw value of 500 lands about 25 pixels above the
						// baseline, and the clamp keeps the trace between about -48 and +45
						// pixels.
						linepoints[i] = new Vector2(linepoints[i].x, (float)(type * 0.01f) * seedOfScreen * 5f  + lineY);
				}
				}
			Vector.DrawLine(line);//绘制线条
			yield return new WaitForSeconds(moveSpeed);//休息一会儿继续执行虚线运动，若运动速度变化则在inspector里面设置
        }
		
    }
	//同上
    IEnumerator UpdateMedVector()
    {

			// Scrolls the same way as UpdateRawVector while medOnce is true, but the new point is
			// meditation × 0.1 above mid-screen: meditation 80 sits 8 pixels above the middle.
			while (medOnce)
			{

				for (int i = 0; i < linepoints.Length; i++)
				{
					if (i != linepoints.Length - 1)
					{
						linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
					}
					else
					{
						linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetMeditation() * 0.1f + Screen.height * 0.5f);
					}

				}
				Vector.DrawLine(line);//绘制线条
				yield return new WaitForSeconds(moveSpeed);//实时替换数据
			}

    }
	//同上
    IEnumerator UpdateAttVector()
    {

			// Works like UpdateMedVector but uses attention × 0.01, so attention 80 adds only 0.8
			// pixels above mid-screen.
			while (attOnce)
			{

				for (int i = 0; i < linepoints.Length; i++)
				{
					if (i != linepoints.Length - 1)
					{
						linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
					}
					else
					{
						linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetAttention() * 0.01f + Screen.height * 0.5f);

					}

				}
				Vector.DrawLine(line);//绘制线条
				yield return new WaitForSeconds(moveSpeed);//实时替换数据
			}

    }
	/// <summary>
	/// 实时更新数据，每次循环的时候，根据attention，med，raw进行选择，获取数据向UpdateRawVector发送
	/// </summary>
    IEnumerator UpdataHeadsetData()
    {
		
		// Runs every frame until stopped. Only case 0 changes type, so for dataType 1 or 2 the
		// line keeps drawing the last raw value.
		while(true)
		{

			switch(dataType)
			{
			case 0:
				type = ThinkGearManager.instance.GetRaw();
				if(type>902)
				{
					type = 902;
				}
				if(type<-967)
				{
					type = -967;
				}
				break;
			case 1:
				break;
			case 2:
			    break;
			default:
				break;
			}

			yield return null;
		}
	    
    }

	/// <summary>
	/// 设置脑电波样式，返回一个代表脑电波值的数组1~8 ：high 3/alpha;ow 3/alpha;ow 3/beta;ow 3/beta;ow/gamma;ow/gamma;theata/6;delta/10;
	/// </summary>
	/// <returns>The head data.</returns>
	public float[]  SetHeadData()
	{
		// Alpha and beta bands weigh 3, gamma 1, theta one sixth and delta one tenth. Each share
		// is a weighted band divided by weightedSum, so the eight shares add up to 1. With every
		// band at 60, weightedSum is 856 and the high-alpha share is 180/856, about 0.21.
		float[] v=new float[8];
		float weightedSum = ThinkGearManager.instance.GetHighAlpha () * 3
						+ ThinkGearManager.instance.GetLowAlpha () * 3
						+ ThinkGearManager.instance.GetHighBeta () * 3
						+ ThinkGearManager.instance.GetLowBeta () * 3
						+ ThinkGearManager.instance.GetHighGamma () * 1
						+ ThinkGearManager.instance.GetLowGamma () * 1	
						+ ThinkGearManager.instance.GetTheta () / 6f
						+ ThinkGearManager.instance.GetDelta () / 10f;
		// If all bands read 0, weightedSum is 0 and every share is NaN.
		v [0] = ThinkGearManager.instance.GetHighAlpha () * 3 / weightedSum;
		v [1] = ThinkGearManager.instance.GetLowAlpha () * 3 / weightedSum;
		v [2] = ThinkGearManager.instance.GetHighBeta () * 3 / weightedSum;
		v [3] = ThinkGearManager.instance.GetLowBeta () * 3 / weightedSum;
		v [4] = ThinkGearManager.instance.GetHighGamma ()  / weightedSum;
		v [5] = ThinkGearManager.instance.GetLowGamma () / weightedSum;
		v [6] = ThinkGearManager.instance.GetTheta () / 6f / weightedSum;
		v [7] = ThinkGearManager.instance.GetDelta () /10f/ weightedSum;
		return v;
	}
}
