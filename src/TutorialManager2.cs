// The game's page dots for the flower pager on the watering screen: one dot per flower.
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager2 : MonoBehaviour
{
	/// <summary>Number of pages (flowers); set before Init.</summary>
	public int maxTrainPageCount;
	public List<GameObject> dots = new List<GameObject>();

	/// <summary>Replaces the dots with maxTrainPageCount new ones under the child "PageDots".</summary>
	public void Init()
	{
		for (int i = 0; i < dots.Count; i++)
		{
			if (dots[i] != null)
			{
				DestroyImmediate(dots[i]);
			}
		}
		dots.Clear();
		Transform parent = transform.Find("PageDots");
		if (parent == null)
		{
			GameObject go = new GameObject("PageDots");
			go.transform.parent = transform;
			parent = go.transform;
		}
		for (int i = 0; i < maxTrainPageCount; i++)
		{
			GameObject dot = new GameObject("dot" + i);
			dot.transform.parent = parent;
			dot.AddComponent<UISprite>().spriteName = "dot";
			dots.Add(dot);
		}
	}
}
