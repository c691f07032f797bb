using UnityEngine;
using System.Collections;

public class RandomAPP : MonoBehaviour {
	
	public string[] appName;
	public UISprite[] appSprite;
	
	// Use this for initialization
	void Start () {
		System.Random r = new System.Random();
		ArrayList rdm = new ArrayList();
		// Each name is drawn once and removed, so sprites get a random order with no repeats;
		// appName needs at least appSprite.Length entries.
		for(int i=0;i<appSprite.Length;i++){
			rdm.Add(appName[i]);
		}
		for(int i=0;i<appSprite.Length;i++){
			int num = r.Next(0,rdm.Count);
			print(gameObject.name +" index = "+ num);
			appSprite[i].spriteName = rdm[num]as string;
			rdm.Remove(rdm[num]);
		}
	}
}
