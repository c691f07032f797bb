// The game's scene and prefab layout in code (what the editor's scenes and prefabs hold): scenes, prefab registry, builder helpers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class GameLayout
{
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
	static readonly Dictionary<string, Action<GameObject>> makers = new Dictionary<string, Action<GameObject>>();

	public static void Register()
	{
		SetServer();
		EngineHost.RegisterScene("Logo", BuildLogo);
		EngineHost.RegisterScene("Opening", BuildOpening);
		EngineHost.firstScene = "Logo";
		Garden();
		Training();
		Account();
		Art();
	}

	// Scene "Logo": the boot object (Chinese build, server address from GAME_SERVER).
	static void BuildLogo()
	{
		SetServer();
		GameObject go = new GameObject("Logo");
		Logo logo = go.AddComponent<Logo>();
		logo.language = Logo.MyLanguage.简体中文;
		logo.server = Logo.ServerType.Null;
		logo.prefab_loading = P(logo.prefab_loading, "Loading");
		None(logo, "fontPrafab", "thingerFontPrefab");
	}

	// GameKey.ip from the GAME_SERVER setting (Logo.server stays Null, so Logo.Awake keeps it).
	static void SetServer()
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		GameKey.ip = string.IsNullOrEmpty(server) ? "http://127.0.0.1:8780" : server.TrimEnd('/');
	}

	// Scene "Opening": headset/save object, messenger, game controller, the router with music and voice.
	static void BuildOpening()
	{
		GameObject tg = new GameObject("ThinkGear");
		tg.AddComponent<XMLManager>();
		tg.AddComponent<ThinkGearManager>();
		tg.AddComponent<BLManager>();
		C<Camera>(tg, "ThinkGearCamera");

		GameObject mh = new GameObject("MessengerHelper");
		mh.AddComponent<MessengerHelper>();

		GameObject gc = new GameObject("GameController");
		SetupGameController(gc.AddComponent<GameController>());

		GameObject mm = new GameObject("MusicManager");
		mm.AddComponent<AudioSource>();
		MusicManager music = mm.AddComponent<MusicManager>();
		music.backGroundMusic = new AudioClip[10];
		music.plantsSay = Clips("plantsSay", 7);

		GameObject vm = new GameObject("VoiceManager");
		vm.AddComponent<AudioSource>();
		vm.AddComponent<VoiceManager>().voices = new AudioClip[14];

		GameObject bm = new GameObject("ButtonsManager");
		bm.AddComponent<AudioSource>().loop = true;
		ButtonsManager b = bm.AddComponent<ButtonsManager>();
		b.backGroundAudios = Clips("backGroundAudio", 9);
		None(b, "xmlManager", "ometerClone");
		b.ometer = P(b.ometer, "Ometer");
		b.gameCenter = P(b.gameCenter, "Login");
		b.shareManager.name = "ShareManager";
		SetupShare(b.shareManager.AddComponent<WeChatShare>());
		b.shareManager.SetActive(false);
	}

	// A prefab by its layout name, built on first use as an engine asset (never awakened, kept out of scenes).
	public static GameObject Prefab(string name)
	{
		GameObject g;
		if (built.TryGetValue(name, out g) && g != null) return g;
		return EngineHost.Prefab(() => {
			g = new GameObject(name);
			built[name] = g;
			makers[name](g);
			return g;
		});
	}

	// Defines a prefab and, when the code loads it by path, registers that path.
	static void Def(string name, Action<GameObject> make, string path = null)
	{
		makers[name] = make;
		if (path != null) Resources.RegisterFactory(path, () => Prefab(name));
	}

	// Finds or creates the object at path under parent ("a/b/c").
	static GameObject Go(GameObject parent, string path)
	{
		GameObject cur = parent;
		foreach (string part in path.Split('/'))
		{
			if (part.Length == 0) continue;
			Transform t = cur.transform.Find(part);
			if (t == null)
			{
				GameObject n = new GameObject(part);
				n.transform.parent = cur.transform;
				t = n.transform;
			}
			cur = t.gameObject;
		}
		return cur;
	}

	// The component T on the object at path under parent (found or added).
	static T C<T>(GameObject parent, string path) where T : Component
	{
		return C<T>(Go(parent, path));
	}

	static T C<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	// Objects (GameObjects or components' objects) moved under parent/path.
	static void Under(GameObject parent, string path, params UnityEngine.Object[] items)
	{
		Transform to = Go(parent, path).transform;
		foreach (UnityEngine.Object o in items) Obj(o).transform.parent = to;
	}

	static GameObject Obj(UnityEngine.Object o)
	{
		Component c = o as Component;
		return c != null ? c.gameObject : (GameObject)o;
	}

	// Replaces the child the inspector rule made for a prefab field by the prefab itself.
	static GameObject P(GameObject auto, string prefab)
	{
		if (auto != null) UnityEngine.Object.DestroyImmediate(auto);
		return Prefab(prefab);
	}

	// A row prefab kept inside its screen, under an inactive "Templates": its buttons' target, the
	// screen, then points into each copy of the screen, and the rows made from it keep that target.
	static GameObject Template(GameObject screen, GameObject auto, string prefab, params string[] fns)
	{
		if (auto != null) UnityEngine.Object.DestroyImmediate(auto);
		GameObject t = Go(screen, "Templates/" + prefab);
		t.transform.parent.gameObject.SetActive(false);
		makers[prefab](t);
		foreach (string fn in fns) { UIButtonMessage m = t.AddComponent<UIButtonMessage>(); m.target = screen; m.functionName = fn; }
		return t;
	}

	// Fields a scene leaves empty: the made child is removed and the field set to null.
	static void None(Component comp, params string[] fields)
	{
		foreach (string f in fields)
		{
			FieldInfo fi = comp.GetType().GetField(f, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			UnityEngine.Object v = fi.GetValue(comp) as UnityEngine.Object;
			if (v != null) UnityEngine.Object.DestroyImmediate(Obj(v));
			fi.SetValue(comp, null);
		}
	}

	// A button that sends fn to target when clicked (NGUI UIButtonMessage).
	static UIButtonMessage Btn(GameObject parent, string path, GameObject target, string fn)
	{
		return Btn(Go(parent, path), target, fn);
	}

	static UIButtonMessage Btn(GameObject go, GameObject target, string fn)
	{
		UIButtonMessage m = C<UIButtonMessage>(go);
		m.target = target;
		m.functionName = fn;
		return m;
	}

	// Children named fmt with index from..from+n-1, each carrying T.
	static T[] Many<T>(GameObject parent, string fmt, int n, int from = 0) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = C<T>(parent, string.Format(fmt, i + from));
		return a;
	}

	static GameObject[] Gos(GameObject parent, string fmt, int n, int from = 0)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Go(parent, string.Format(fmt, i + from));
		return a;
	}
}
