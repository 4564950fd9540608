/*
 * Stores ints, floats and strings in PlayerPrefs under the Crypt.GenerateMD5 of the key. Each
 * value is kept as text passed through zamuljaj, which appends a space and the device identifier
 * before Crypt.Encrypt.
 */
using UnityEngine;

public static class SecurePlayerPrefs
{
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString (Crypt.GenerateMD5 (key), zamuljaj(value));
	}
	
	public static string GetString(string key,string defaultValue)
	{
		string _key = Crypt.GenerateMD5 (key);
		if( PlayerPrefs.HasKey (_key) )
			return odmuljaj(PlayerPrefs.GetString (_key));
		
		return defaultValue;
	}
	
	public static void SetInt(string key,int value)
	{
		PlayerPrefs.SetString (Crypt.GenerateMD5 (key), zamuljaj(value.ToString ()));
	}
	
	public static int GetInt(string key,int defaultValue)
	{
		string _key = Crypt.GenerateMD5 (key);
		if( PlayerPrefs.HasKey (_key) )
			return int.Parse( odmuljaj(PlayerPrefs.GetString (_key)));
		
		return defaultValue;
	}
	
	public static void SetFloat(string key,float value)
	{
		PlayerPrefs.SetString (Crypt.GenerateMD5 (key), zamuljaj(value.ToString ()));
	}
	
	public static float GetFloat(string key,float defaultValue)
	{
		string _key = Crypt.GenerateMD5 (key);
		if( PlayerPrefs.HasKey (_key) )
			return float.Parse( odmuljaj(PlayerPrefs.GetString (_key)));
		
		return defaultValue;
	}
	
	public static string zamuljaj(string s) 
	{
		Crypt c = new Crypt();
		return c.Encrypt(s + " " + SystemInfo.deviceUniqueIdentifier);
	}
	
	public static string odmuljaj(string s) 
	{
		Crypt c = new Crypt();
		string s1 = c.Decrypt(s);
		int separator = s1.LastIndexOf(' ');
		// Only data whose part after the last space matches this device's identifier is accepted.
		// Anything else yields "0", so GetInt and GetFloat return 0 and GetString returns "0"
		// rather than the default. Earlier spaces in the value survive because the split is at the
		// last one.
		if (separator >= 0 && s1.Substring(separator + 1) == SystemInfo.deviceUniqueIdentifier)
		{
			return s1.Substring(0, separator);
		}
		else
			return "0";		
	}	
}
