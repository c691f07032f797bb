/*
 * Drives a tip dialog. Some TipInfo overloads set the message and choose which buttons show.
 * Others slide a panel with TweenPosition and remember it, along with objects to destroy or create
 * later. SureBt uses that remembered state: it slides the panel back to zero, plays the tip
 * animation in reverse, and a second later destroys the tip and creates the stored object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class WebTipMessage : MonoBehaviour 
{

	public UILabel tipLabel;
	public GameObject tipPanel;

	GameObject movePanel;
	GameObject destroyGameObject;
	GameObject instanceGameObject;
	public Transform toTransform;

	public UIButton loginButton;

	public UIButton tipButton_cancel;
	public UIButton tipButton_sure;
	public UIButton tipButton_sure1;

	/// <summary>
	/// type1 shows cancel and sure. type2 shows only sure1.
	/// </summary>
	public enum tipType
	{
		type1,
		type2
	}
	
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Hides all three buttons, leaving a message with no button.
	/// </summary>
	public void TipInfo(string msg)
	{
		tipLabel.text = msg;
		tipButton_cancel.gameObject.SetActive(false);
		tipButton_sure1.gameObject.SetActive(false);
		tipButton_sure.gameObject.SetActive (false);
	}

	public void TipInfo(string msg, tipType type)
	{
		tipLabel.text = msg;
		if (type == tipType.type1)
		{
			tipButton_cancel.gameObject.SetActive(true);
			tipButton_sure1.gameObject.SetActive(false);
			tipButton_sure.gameObject.SetActive (true);
		}
		
		if (type == tipType.type2)
		{
			tipButton_cancel.gameObject.SetActive(false);
			tipButton_sure1.gameObject.SetActive(true);
			tipButton_sure.gameObject.SetActive (false);
		}
	}
	
	public void TipInfo(string msg, GameObject panel, float time, Vector3 v3)
	{
		// The remembered panel lets SureBt slide it back to Vector3.zero.
		movePanel = panel;
		TweenPosition.Begin (panel, time, v3);
		tipLabel.text = msg;
	}
	/// <summary>
	///有动画的信息提示框
	/// </summary>
	/// <param name="msg">内容</param>
	/// <param name="panel">转换的面板</param>
	/// <param name="time">时间</param>
	/// <param name="v3">位置</param>
	/// <param name="loginBt">登录按钮</param>
	public void TipInfo(string msg, GameObject panel, float time, Vector3 v3, UIButton loginBt)
	{
		movePanel = panel;
		TweenPosition.Begin (panel, time, v3);
		tipLabel.text = msg;
		// Enables the given login button and resets its Label text to the "loginBt" localization.
		loginBt.enabled = true;
		loginBt.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
	}

	public void TipInfo(string msg, GameObject panel, float time, Vector3 v3, GameObject destroyObject, GameObject instanceObject)
	{
		movePanel = panel;
		TweenPosition.Begin (panel, time, v3);
		tipLabel.text = msg;
		// SureBt destroys this object and creates a copy of instanceObject after one second.
		destroyGameObject = destroyObject;
		instanceGameObject = instanceObject;
	}
	/// <summary>
	/// 提示框确定方法
	/// </summary>
	public void SureBt()
	{
		// Any leftover TweenPosition is removed first, so the return slide starts from a new tween
		// and lasts one second.
		if (movePanel != null)
		{
			if(movePanel.GetComponent<TweenPosition>() != null)
			{
				DestroyImmediate(movePanel.GetComponent<TweenPosition>());
			}
			TweenPosition.Begin(movePanel, 1, Vector3.zero);
		}
		Invoke("InstanceObject", 1);
		if(tipPanel.GetComponent<TweenTransform>() != null)
		{
			tipPanel.GetComponent<TweenTransform>().PlayReverse();
		}
		Destroy(gameObject, 1);

		if (destroyGameObject != null)
		{
			Destroy(destroyGameObject, 1);
		}
	}

	void InstanceObject()
	{
		// Does nothing when no object was stored.
		if (instanceGameObject != null)
		{
			Instantiate(instanceGameObject);
		}
	}

	/// <summary>
	/// Removes the tip at once, with no animation and no use of the remembered objects.
	/// </summary>
	public void Cancel()
	{
		Destroy(gameObject);
	}
}
