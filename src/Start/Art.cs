// Layout of the art the code loads by path: blank placeholders of the type it casts to (clips, textures, materials, models).
using UnityEngine;

public static partial class GameLayout
{
	static void Art()
	{
		// Plants: seven breeds, five growth levels each ("pgy/pgy3/pgy3"), every one a plant with PGY.
		foreach (string breed in PlayerHelp.plantsName)
			for (int level = 1; level <= 5; level++)
			{
				string n = breed + level;
				Def(n, Plant, breed + "/" + n + "/" + n);
			}
		// Backgrounds: six, day (_1) and night (_2), and the night overlay.
		for (int i = 1; i <= 6; i++)
			for (int v = 1; v <= 2; v++) Model("bj/bj_0" + i + "_" + v);
		Model("bj/night");
		// Plant effects.
		foreach (string fx in new[] { "cy", "shengji", "guangan1", "guangan2" }) Model("Plants/" + fx);
		for (int i = 1; i <= 3; i++) Resources.Register("Plants/mouth" + i, Mat("mouth" + i));
		for (int i = 1; i <= 2; i++) Resources.Register("Plants/eyes" + i, Mat("eyes" + i));
		for (int i = 1; i <= 4; i++) Resources.Register("Plants/biaoqing/peace" + i, Tex("peace" + i));
		// Voices (slots 0-13 by language) and the built-in tracks 0-9.
		foreach (string folder in new[] { "Voice", "VoiceEN", "VoiceJP" })
			for (int i = 0; i < 14; i++) Resources.Register(folder + "/" + i, Clip(folder + i));
		for (int i = 0; i < 10; i++) Resources.Register("BackGroundMusic/" + i, Clip("BackGroundMusic" + i));
		// Brain data animations: one frame per folder.
		foreach (string g in new[] { "BrainGeneral", "Focus", "Consistency", "Strength", "Calmness", "Control", "Handling", "Meditation" })
			Resources.Register("BrainDataGif/" + g + "/" + g + "0", Tex(g + "0"));
	}

	// A plant: root, the "PGY" object (face parts, animation) and the dead-state object beside it.
	static void Plant(GameObject r)
	{
		GameObject face = Go(r, "PGY");
		Animation anim = face.AddComponent<Animation>();
		foreach (string clip in new[] { "Choose", "Shake", "Click", "Wither", "ShakeForWither", "WitherForShake" }) anim.AddClip(new AnimationClip(), clip);
		PGY p = face.AddComponent<PGY>();
		None(p, "xmlManager");
		foreach (GameObject part in new[] { p.mouthP, p.eyesP, p.mouthP1, p.eyesP1 }) part.AddComponent<MeshRenderer>().material = Mat(part.name);
		Under(r, "", p.DeadS);
		p.DeadS.SetActive(false);
	}

	// A model (GameObject asset) at a Resources path.
	static void Model(string path)
	{
		Def(path.Substring(path.LastIndexOf('/') + 1), r => { }, path);
	}

	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(2, 2);
		t.name = name;
		return t;
	}

	static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Unlit/Texture"));
		m.name = name;
		return m;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = Clip(name + i);
		return a;
	}
}
