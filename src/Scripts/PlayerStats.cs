/*
 * Holds the player's name, level and gold as static properties. The name is kept uppercase in
 * plain PlayerPrefs, and the two numbers in SecurePlayerPrefs. Each setter also updates its UI
 * text through static references that Start copies from the inspector fields, so setters need
 * Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Security.Cryptography;

public class PlayerStats : MonoBehaviour {
	
	public InputField ImeInput;
	public static InputField IME_INPUT;
	
	public Text NivoTxt;
	public static Text NIVO_TXT;
	
	public Text ZlatoTxt;
	private static Text ZLATO_TXT;
	
	public static string IME
	{
		get
		{
			return PlayerPrefs.GetString("IME", "TAP TO ENTER YOUR NAME");
		}
		set
		{
			PlayerPrefs.SetString("IME", value.ToUpper());
			IME_INPUT.text = value.ToUpper();
		}
	}
	
	public static int NIVO
	{
		get
		{
			return SecurePlayerPrefs.GetInt("NIVO", 1);
		}
		set
		{
			SecurePlayerPrefs.SetInt("NIVO", value);
			NIVO_TXT.text = value.ToString();
		}
	}
	
	public static int ZLATO
	{
		get
		{
			return SecurePlayerPrefs.GetInt("ZLATO", 0);
		}
		set
		{
			SecurePlayerPrefs.SetInt("ZLATO", value);
			ZLATO_TXT.text = value.ToString();
		}
	}
	
	public void Start()
	{
		ZLATO_TXT = ZlatoTxt;	
		IME_INPUT = ImeInput;
		NIVO_TXT = NivoTxt;
		
		ImeInput.text = IME.ToUpper();
		NivoTxt.text = NIVO.ToString();
		ZlatoTxt.text = ZLATO.ToString();
	}
	
	public void ClikName(string name)
	{
		IME = name;
	}
}
