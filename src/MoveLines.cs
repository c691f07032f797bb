/*
 * Lets the player drag container c sideways, keeping its local x at or below 0 and showing the
 * back button once it is more than 50 units left. OnBack tweens c back to x = 0 in 0.3 s and hides
 * the button.
 */
using UnityEngine;
public class MoveLines : MonoBehaviour {

	public Transform c;
	public float seep;
	public GameObject back;
	void Start () {
			back.SetActive (false);
	}
	void Update () {
	}
	void OnDrag () {
		float h = UnityEngine.Input.GetAxis ("Horizontal");
		c.transform.Translate (Vector3.right * -h*Time.deltaTime * seep);
		if (c.localPosition.x > 0) {
						c.transform.localPosition = new Vector3 (0, c.transform.localPosition.y, c.transform.localPosition.z);
				}
		if (c.localPosition.x < -50) {
			back.SetActive (true);
		}
		else {
			back.SetActive (false);
		}

	}

	void OnBack () {
		TweenPosition.Begin (c.gameObject, 0.3f, new Vector3 (0, c.transform.localPosition.y, c.transform.localPosition.z));
			back.SetActive (false);
	}
	
}
