// The game's headset reader on the "ThinkGear" object: keeps the readings the native headset plug-in
// sends to that object as messages: one a receive* method below, the value as an invariant-culture string (EEGPower: eight comma-separated band powers).
using System.Globalization;
using UnityEngine;

public class ThinkGearManager : MonoBehaviour
{
	public static ThinkGearManager instance;

	public bool bAndroidHeadsetConnected;
	/// <summary>Demo mode without a headset; nothing in the game turns it on.</summary>
	public bool isDemo;

	int attention;
	int meditation;
	int raw;
	int poorSignal = 200;
	float delta, theta, lowAlpha, highAlpha, lowBeta, highBeta, lowGamma, highGamma;

	void Awake()
	{
		instance = this;
	}

	public void receiveConnected(string value)
	{
		bAndroidHeadsetConnected = true;
	}

	/// <summary>Headset off: the readings drop to 0 and contact to "off the head" (200).</summary>
	public void receiveDisconnected(string value)
	{
		bAndroidHeadsetConnected = false;
		attention = meditation = raw = 0;
		poorSignal = 200;
		delta = theta = lowAlpha = highAlpha = lowBeta = highBeta = lowGamma = highGamma = 0;
	}

	public void receivePoorSignal(string value)
	{
		poorSignal = ParseInt(value, poorSignal);
	}

	public void receiveAttention(string value)
	{
		attention = ParseInt(value, attention);
	}

	public void receiveMeditation(string value)
	{
		meditation = ParseInt(value, meditation);
	}

	public void receiveRawdata(string value)
	{
		raw = ParseInt(value, raw);
	}

	/// <summary>"delta,theta,lowAlpha,highAlpha,lowBeta,highBeta,lowGamma,highGamma".</summary>
	public void receiveEEGPower(string value)
	{
		if (value == null) return;
		string[] v = value.Split(',');
		float[] f = new float[8];
		if (v.Length < 8) return;
		for (int i = 0; i < 8; i++)
		{
			if (!float.TryParse(v[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f[i])) return;
		}
		delta = f[0]; theta = f[1]; lowAlpha = f[2]; highAlpha = f[3];
		lowBeta = f[4]; highBeta = f[5]; lowGamma = f[6]; highGamma = f[7];
	}

	static int ParseInt(string value, int old)
	{
		int n;
		return int.TryParse(value == null ? null : value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : old;
	}

	public int GetAttention() { return attention; }
	public int GetMeditation() { return meditation; }
	public int GetRaw() { return raw; }
	/// <summary>Contact quality: 0 is good contact, 200 is off the head.</summary>
	public int GetWave_quality() { return poorSignal; }
	public float GetDelta() { return delta; }
	public float GetTheta() { return theta; }
	public float GetLowAlpha() { return lowAlpha; }
	public float GetHighAlpha() { return highAlpha; }
	public float GetLowBeta() { return lowBeta; }
	public float GetHighBeta() { return highBeta; }
	public float GetLowGamma() { return lowGamma; }
	public float GetHighGamma() { return highGamma; }
}
