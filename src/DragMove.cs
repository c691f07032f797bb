/*
 * Scrolls two UI objects, g and g1, together by vertical input while dragged, clamps them, eases
 * them back on press, and scales hint objects in from zero as g1 passes height thresholds. The
 * first three hints depend on a persistent flag that is set once a headset has connected.
 */
using UnityEngine;

public class DragMove : MonoBehaviour {

	public GameObject g;
    public GameObject g1;
	private float daohangY;
	public GameObject[] tips;
	public float per;
	// Use this for initialization
	void Start () {
		if (ThinkGearManager.instance.bAndroidHeadsetConnected) {
			PlayerPrefs.SetInt("HasBL",1);
		}
		// GetInt returns 0 for a key never stored, so the hints show until a headset has connected
		// at least once on this device.
		if (PlayerPrefs.GetInt ("HasBL") == 0) {
			ShowTips(0);
			ShowTips(1);
			ShowTips(2);
		} else {
			g1.transform.parent.gameObject.SetActive(false);
		}
		daohangY = 40 - (Screen.height*0.5f);
	}
	
	void OnDrag () {
		float m_axis = Input.GetAxis("Vertical");
		g.transform.Translate (Vector3.up * m_axis * Time.deltaTime*per );
		g1.transform.Translate(Vector3.up*m_axis*Time.deltaTime*per);
        // The checks add up: at y 520 all three fire, but ShowTips ignores hints already scaling
        // or shown.
        if (g1.transform.localPosition.y > 170.0f)
        {
            ShowTips(3);
        }
        if (g1.transform.localPosition.y > 370.0f)
        {
            ShowTips(4);
        }
        if (g1.transform.localPosition.y > 500.0f)
        {
            ShowTips(5);
        }
		// Past the top limit g snaps to 1028 and g1 to 1100, so their gap changes; at the bottom
		// both go to -249.
		if(g.transform.localPosition.y>1128)
		{
			g.transform.localPosition = new Vector3(g.transform.localPosition.x,1028, g.transform.localPosition.z);
			g1.transform.localPosition = new Vector3(g1.transform.localPosition.x,1100, g1.transform.localPosition.z);
		}
		if(g.transform.localPosition.y<-249)
		{
			g.transform.localPosition=new Vector3(g.transform.localPosition.x,-249, g.transform.localPosition.z);
            g1.transform.localPosition = new Vector3(g1.transform.localPosition.x, -249, g1.transform.localPosition.z);
		}
	}
	void OnPress () {
		// On press, positions outside 0 to 892 tween back to that band over 0.2 seconds.
		if (g.transform.localPosition.y < 0) {
			TweenPosition.Begin (g, 0.2f, new Vector3 (g.transform.localPosition.x, 0, g.transform.localPosition.z));
            TweenPosition.Begin(g1, 0.2f, new Vector3(g1.transform.localPosition.x, 0, g1.transform.localPosition.z));
		}
		if (g.transform.localPosition.y > 892) {
			TweenPosition.Begin (g, 0.2f, new Vector3 (g.transform.localPosition.x, 892, g.transform.localPosition.z));
            TweenPosition.Begin(g1, 0.2f, new Vector3(g1.transform.localPosition.x, 892, g1.transform.localPosition.z));
		}
	}
	void ShowTips(int i)
	{
		// Only a hint at scale x exactly 0 starts a tween. tips needs at least six entries for
		// index 5.
		if (tips [i].transform.localScale.x == 0) {		
			TweenScale.Begin (tips [i], 0.2f, Vector3.one);
		}
	}
}
