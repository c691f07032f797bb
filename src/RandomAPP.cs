/*
 * Gives each sprite in appSprite a different name picked at random from appName.
 */
using UnityEngine;
using System.Collections;

public class RandomAPP : MonoBehaviour {
	
	public string[] appName;
	public UISprite[] appSprite;
	
	// Use this for initialization
	void Start () {
		System.Random random = new System.Random();
		ArrayList names = new ArrayList();
		for(int i=0;i<appSprite.Length;i++){
			// appName needs at least as many entries as appSprite, or this indexing throws.
			names.Add(appName[i]);
		}
		for(int i=0;i<appSprite.Length;i++){
			int index = random.Next(0,names.Count);
			print(gameObject.name +" index = "+ index);
			appSprite[i].spriteName = names[index]as string;
			// Taking out the chosen name means later picks cannot repeat it.
			names.Remove(names[index]);
		}
	}
}
