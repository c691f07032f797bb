using UnityEngine;

/// <summary>
/// Tip dialog: one variant shows a single button, the other shows two buttons that send messages to
/// caller-chosen targets; both play a win or low sound on open.
/// </summary>
public class TipManager : MonoBehaviour {

	public GameObject tipGameObject;
	public GameObject singleButton;
	public GameObject DoubleButton1;
	public GameObject DoubleButton2;

	public UILabel tipLabel;
	public UILabel singleButtonLabel;
	public UILabel DoubleButtonLabel1;
	public UILabel DoubleButtonLabel2;

	public AudioClip win;
	public AudioClip low;
	
	/// <summary>
	/// Starts this instance.
	/// </summary>
	void Start () {
		// Scales the dialog in to 0.8 over half a second, so it lands at 80% of its prefab size.
		TweenScale.Begin(tipGameObject, 0.5f, new Vector3(0.8f,0.8f,0.8f));
	}
	/// <summary>
	/// Init the specified tip, singleButtonLabel and isHappy.
	/// </summary>
	/// <param name='tip'>
	/// Tip.
	/// </param>
	/// <param name='singleButtonLabel'>
	/// Single button label.
	/// </param>
	/// <param name='isHappy'>
	/// Is happy.
	/// </param>
	public void Init(string tip, string singleButtonLabel, bool isHappy){

		// Single-button layout, so both double buttons are hidden here.
		DoubleButton1.SetActive(false);
		DoubleButton2.SetActive(false);
		
		// The tip and label arguments are localization keys, not display text.
		tipLabel.text = Localization.Get(tip);
		this.singleButtonLabel.text = Localization.Get(singleButtonLabel);
		if(isHappy){
			GetComponent<AudioSource>().clip = win;
		}else{
			GetComponent<AudioSource>().clip = low;
		}

		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Init the specified tip, amount, DoubleButtonLabel1, DoubleButtonLabel2, DoubleButtonGameObject1, DoubleButtonGameObject2, DoubleButtonFunction1, DoubleButtonFunction2 and isHappy.
	/// </summary>
	/// <param name='tip'>
	/// Tip.
	/// </param>
	/// <param name='amount'>
	/// Amount.
	/// </param>
	/// <param name='DoubleButtonLabel1'>
	/// Double button label1.
	/// </param>
	/// <param name='DoubleButtonLabel2'>
	/// Double button label2.
	/// </param>
	/// <param name='DoubleButtonGameObject1'>
	/// Double button game object1.
	/// </param>
	/// <param name='DoubleButtonGameObject2'>
	/// Double button game object2.
	/// </param>
	/// <param name='DoubleButtonFunction1'>
	/// Double button function1.
	/// </param>
	/// <param name='DoubleButtonFunction2'>
	/// Double button function2.
	/// </param>
	/// <param name='isHappy'>
	/// Is happy.
	/// </param>
	public void Init(string tip, int amount , string DoubleButtonLabel1, string DoubleButtonLabel2, GameObject DoubleButtonGameObject1, GameObject DoubleButtonGameObject2, string DoubleButtonFunction1, string DoubleButtonFunction2, bool isHappy){
		
		singleButton.SetActive(false);
		
		// The localized tip text carries the literal "30" as a placeholder; every "30" in it is
		// replaced, so a tip such as "30 of 30" would have both swapped.
		tipLabel.text = Localization.Get(tip).Replace("30",amount.ToString());
		this.DoubleButtonLabel1.text = Localization.Get(DoubleButtonLabel1);
		this.DoubleButtonLabel2.text = Localization.Get(DoubleButtonLabel2);
		
		// Each double button sends functionName to its own target when clicked; a null target or a
		// missing method means the click reaches nothing.
		DoubleButton1.GetComponent<UIButtonMessage>().target = DoubleButtonGameObject1;
		DoubleButton2.GetComponent<UIButtonMessage>().target = DoubleButtonGameObject2;
		DoubleButton1.GetComponent<UIButtonMessage>().functionName = DoubleButtonFunction1;
		DoubleButton2.GetComponent<UIButtonMessage>().functionName = DoubleButtonFunction2;

		if(isHappy){
			GetComponent<AudioSource>().clip = win;
		}else{
			GetComponent<AudioSource>().clip = low;
		}
		
		GetComponent<AudioSource>().Play();

	}

	/// <summary>
	/// Canles this instance.
	/// </summary>
	public void Canle(){
		// Restores normal time before closing, since the caller may have paused the game while the
		// tip was up.
		Time.timeScale = 1;
		Destroy(this.gameObject);
	}
}
