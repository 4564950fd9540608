/*
 * Stores button size and aim sensitivity through SecurePlayerPrefs, both defaulting to 1. Start
 * loads them into the sliders, and the slider callbacks save a new sensitivity and push it to the
 * menu ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
	
	public Slider SliderSize;
	public static float BTN_SIZE
	{
		get
		{
			return SecurePlayerPrefs.GetFloat("BTN_SIZE", 1);
		}
		set
		{
			SecurePlayerPrefs.SetFloat("BTN_SIZE", value);
		} 
	}
	
	public Slider AimSensitivity;
	
	public static float AIM_SENSITIVITY
	{
		get
		{
			return SecurePlayerPrefs.GetFloat("AIM_SENSITIVITY", 1);
		}
		set
		{
			SecurePlayerPrefs.SetFloat("AIM_SENSITIVITY", value);
		} 
	}
	
	public GameObject Menu, GameButtons;
	
	void Start()
	{
		SliderSize.value = BTN_SIZE;
		AimSensitivity.value =  AIM_SENSITIVITY;
	}
	
	public void AimSensitivityChange(float val)
	{
		AIM_SENSITIVITY = val;
	}
	
	public void OnAimSensitivityChange()
	{
		FindObjectOfType<MainMenuShip>().Sensitivity = AIM_SENSITIVITY;
	}
}
