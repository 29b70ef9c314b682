/*
 * Toggles all game audio from a UI button. In Awake, the saved PlayerPrefs key "sound" (default 1,
 * meaning on) decides whether MasterAudio is muted. Change flips the state, saves it and updates
 * the button image's transparency.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
	bool 				isOn;
	private Button 		button;
	private ColorBlock 	col;
	private Image 		img;

	private void Awake()
	{
		button			= GetComponent<Button> ();
		img				= GetComponent<Image> ();
		col				= button.colors;
		// The image stays white and only its alpha changes: 0xBE (190 of 255) when on and 0x32
		// (50) when off.
		if (PlayerPrefs.GetInt ("sound", 1) 	== 1)
		{
			isOn		= true;
			img.color	= hexToColor ("FFFFFFBE");
			DarkTonic.MasterAudio.MasterAudio.UnmuteEverything ();

		} 
		else
		{
			DarkTonic.MasterAudio.MasterAudio.MuteEverything (); 
			isOn		= false;
			img.color	= hexToColor ("FFFFFF32");
		}
	}

	public void Change()
	{
		if (isOn) 
		{
			isOn		= false;
			img.color	= hexToColor ("FFFFFF32");
			PlayerPrefs.SetInt ("sound", 0);
			DarkTonic.MasterAudio.MasterAudio.MuteEverything ();
		}
		else
		{
			isOn		= true;
			img.color	= hexToColor ("FFFFFFBE");
			PlayerPrefs.SetInt ("sound", 1);
			DarkTonic.MasterAudio.MasterAudio.UnmuteEverything ();
			// The tap sound plays after unmuting so it can be heard. Turning sound off plays
			// nothing.
			DarkTonic.MasterAudio.MasterAudio.PlaySound("block-tap");
		}
	}

	public static Color hexToColor(string hex)
	{
		// Needs at least six hex digits after the prefixes are stripped, or Substring throws, and
		// invalid digits make byte.Parse throw. Example: "#FFFFFF32" becomes "FFFFFF32", giving r,
		// g and b of 255 and, because the length is 8, alpha 50. A 7-character string keeps alpha
		// 255.
		hex 		= hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
		hex 		= hex.Replace ("#", "");//in case the string is formatted #FFFFFF
		byte a 		= 255;//assume fully visible unless specified in hex
		byte r 		= byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g 		= byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b 		= byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		//Only use alpha if the string has enough characters
		if(hex.Length == 8)
		{
			a 		= byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r,g,b,a);
	}

}
