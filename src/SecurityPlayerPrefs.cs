using UnityEngine;

/// <summary>
/// PlayerPrefs whose keys are stored encrypted, so no key is kept as plain text.
/// </summary>
public static class SecurityPlayerPrefs
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(Encrypt.AESEnc(key), value);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(Encrypt.AESEnc(key), defaultValue);
	}
}
