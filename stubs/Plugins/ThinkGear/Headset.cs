// Stand-in for the ThinkGear EEG headset and its native plug-in: delivers readings as string messages to the "ThinkGear" object.
using System.Globalization;
using UnityEngine;

public static class Headset
{
	// The "ThinkGear" object last told "receiveConnected"; a new (or re-created) object is told again.
	static GameObject connectedTo;

	// One reading: connected (first time for this object), poor signal, attention, meditation, a raw sample and the band powers.
	// Derived values (a = attention/100, m = meditation/100, both clamped to 0..1):
	//   raw = (attention - meditation) * 20
	//   delta = 500000*(1 - a/2), theta = 100000*(1/2 + m/2),
	//   lowAlpha = 40000*(1/4 + m), highAlpha = 30000*(1/4 + m),
	//   lowBeta = 20000*(1/4 + a), highBeta = 15000*(1/4 + a), lowGamma = 8000*(1/4 + a), highGamma = 4000*(1/4 + a)
	public static void Send(int attention, int meditation, int signal = 0)
	{
		GameObject go = GameObject.Find("ThinkGear");
		if (go == null) return;
		if (connectedTo != go)
		{
			connectedTo = go;
			go.SendMessage("receiveConnected", "");
		}
		float a = Mathf.Clamp01(attention / 100f), m = Mathf.Clamp01(meditation / 100f);
		float[] bands = {
			500000f * (1f - a / 2f), 100000f * (0.5f + m / 2f),
			40000f * (0.25f + m), 30000f * (0.25f + m),
			20000f * (0.25f + a), 15000f * (0.25f + a), 8000f * (0.25f + a), 4000f * (0.25f + a) };
		string[] text = new string[bands.Length];
		for (int i = 0; i < bands.Length; i++) text[i] = Mathf.Round(bands[i]).ToString(CultureInfo.InvariantCulture);
		go.SendMessage("receivePoorSignal", signal.ToString(CultureInfo.InvariantCulture));
		go.SendMessage("receiveAttention", attention.ToString(CultureInfo.InvariantCulture));
		go.SendMessage("receiveMeditation", meditation.ToString(CultureInfo.InvariantCulture));
		go.SendMessage("receiveRawdata", ((attention - meditation) * 20).ToString(CultureInfo.InvariantCulture));
		go.SendMessage("receiveEEGPower", string.Join(",", text));
	}

	// The headset is switched off.
	public static void Off()
	{
		connectedTo = null;
		GameObject go = GameObject.Find("ThinkGear");
		if (go != null) go.SendMessage("receiveDisconnected", "");
	}
}
