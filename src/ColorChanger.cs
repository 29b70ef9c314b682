/*
 * Picks one of four color schemes when the scene wakes and paints the level with it. It colors the
 * Shadow- and Highlight-tagged sprites, three shared materials loaded from Resources, and the
 * camera background. Awake gathers the renderers and materials, fills the eight colors of each
 * scheme by parsing hex strings through hexToColor, then calls ChangeColors once with the chosen
 * number. The Get methods and GetColorNumber let other components read the chosen scheme
 * afterwards, while GetFaderColor reads the wall front color back from the material itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColorChanger : MonoBehaviour {

	/// <summary>
	/// Scheme number, set by Awake to a value from 1 to 4; any value given in the Inspector is
	/// replaced there.
	/// </summary>
	public int colorSheme;

	/// <summary>
	/// Colors of scheme 1; each _N group holds the same eight roles for scheme N. Awake assigns
	/// every one of them before they are read, so Inspector values for these fields are replaced.
	/// </summary>
	public Color32 Walls_Front_1;
	public Color32 Walls_Top_1;
	public Color32 Walls_Right_1;
	public Color32 Walls_Rim_1;

	public Color32 Shadows_1;
	public Color32 Floor_1;
	public Color32 Highlight_1;
	public Color32 Blocked_Line_1;



	public Color32 Walls_Front_2;
	public Color32 Walls_Top_2;
	public Color32 Walls_Right_2;
	public Color32 Walls_Rim_2;

	public Color32 Shadows_2;
	public Color32 Floor_2;
	public Color32 Highlight_2;
	public Color32 Blocked_Line_2;



	public Color32 Walls_Front_3;
	public Color32 Walls_Top_3;
	public Color32 Walls_Right_3;
	public Color32 Walls_Rim_3;

	public Color32 Shadows_3;
	public Color32 Floor_3;
	public Color32 Highlight_3;
	public Color32 Blocked_Line_3;


	public Color32 Walls_Front_4;
	public Color32 Walls_Top_4;
	public Color32 Walls_Right_4;
	public Color32 Walls_Rim_4;

	public Color32 Shadows_4;
	public Color32 Floor_4;
	public Color32 Highlight_4;
	public Color32 Blocked_Line_4;

	/// <summary>
	/// Filled in Awake from tag lookups; each renderers array is index-aligned with its GameObject
	/// array and is what ChangeColors walks.
	/// </summary>
	private GameObject[] shadows;
	public SpriteRenderer[] shadowsRenderers;
	private GameObject[] highlights;
	public SpriteRenderer[] highlightsRenderers;

	/// <summary>
	/// Shared material assets loaded in Awake, so SetColor on them changes every object that uses
	/// the material, not one instance.
	/// </summary>
	public Material floor;
	public Material walls;
	public Material blocked_Line;


	private BlockerManager[] blockerManagers;

	void Awake () {
		// The scene named "1" always gets scheme 2 and other scenes pick at random. Random.Range
		// with int arguments excludes the upper bound, so Random.Range(1, 5) yields 1, 2, 3 or 4,
		// matching the four branches in ChangeColors.
		if(SceneManager.GetActiveScene().name == "1")
			colorSheme = 2;
		else
			colorSheme = Random.Range(1, 5);

		// Each object tagged Shadow, and later Highlight, is expected to carry a SpriteRenderer,
		// since ChangeColors assigns the color of every entry.
		shadows = GameObject.FindGameObjectsWithTag("Shadow");
		shadowsRenderers = new SpriteRenderer[shadows.Length];

		blockerManagers = FindObjectsOfType<BlockerManager>();

		for(int i = 0; i < shadows.Length; i++) {
			shadowsRenderers[i] = shadows[i].GetComponent<SpriteRenderer>();
		}

		highlights = GameObject.FindGameObjectsWithTag("Highlight");
		highlightsRenderers = new SpriteRenderer[highlights.Length];
		
		for(int i = 0; i < highlights.Length; i++) {
			highlightsRenderers[i] = highlights[i].GetComponent<SpriteRenderer>();
		}

		// Resources.Load searches Resources folders by path; the as cast leaves the field null if
		// the asset is absent or is not a Material.
		floor = Resources.Load ("Materials/Floor", typeof(Material)) as Material;
		walls = Resources.Load ("Materials/Walls", typeof(Material)) as Material;
		blocked_Line = Resources.Load ("Materials/Blocked_Line", typeof(Material)) as Material;


		// Strings are read as RRGGBBAA by hexToColor, whose Color result converts implicitly to
		// the Color32 fields.
		Walls_Front_1 = hexToColor("8A8ECA00");
		Walls_Top_1 = hexToColor("7B7FBCFF");
		Walls_Right_1 = hexToColor("787BBF00");
		Walls_Rim_1 = hexToColor("5C60A300");

		Floor_1 = hexToColor("BDBEDBFF");
		Shadows_1 = hexToColor("AAACD4FF");
		Highlight_1 = hexToColor("BDBFE1FF");
		Blocked_Line_1 = hexToColor("A5A8E1FF");





		Walls_Front_2 = hexToColor("70BEC100");
		Walls_Top_2 = hexToColor("70BEC100");
		Walls_Right_2 = hexToColor("4C7D8500");
		Walls_Rim_2 = hexToColor("50939E00");

		Floor_2 = hexToColor("8ECDD0FF");
		Shadows_2 = hexToColor("81BABDFF");
		Highlight_2 = hexToColor("99D9DBFF");
		Blocked_Line_2 = hexToColor("96DCDDFF");







		Walls_Front_3 = hexToColor("6EC58000");
		Walls_Top_3 = hexToColor("70C18100");
		Walls_Right_3 = hexToColor("53835D00");
		Walls_Rim_3 = hexToColor("689E7300");

		Floor_3 = hexToColor("9DD4ACFF");
		Shadows_3 = hexToColor("8CC598FF");
		Highlight_3 = hexToColor("A7E3B3FF");
		Blocked_Line_3 = hexToColor("B6EEC1FF");







		Walls_Front_4 = hexToColor("D27FB4FF");
		Walls_Top_4 = hexToColor("45454500");
		Walls_Right_4 = hexToColor("A54A8400");
		Walls_Rim_4 = hexToColor("BF679F00");

		Floor_4 = hexToColor("DFA4D2FF");
		Shadows_4 = hexToColor("DB93D0FF");
		Highlight_4 = hexToColor("F4C0E1FF");
		Blocked_Line_4 = hexToColor("DDB296FF");







		// Runs only after all four palettes are filled, because ChangeColors reads the fields of
		// the chosen number.
		ChangeColors(colorSheme);

	}
	
	/// <summary>
	/// Applies one scheme: each shadow and highlight sprite color, four wall properties, one color
	/// each on the floor and blocked-line materials, and the camera background set to that scheme's
	/// front wall color. Numbers outside 1 to 4 match no branch and change nothing. Needs a Camera
	/// on this same GameObject.
	/// </summary>
	void ChangeColors(int number) {

		if(number == 1) {
			for (int i = 0; i < shadowsRenderers.Length; i++) {
				shadowsRenderers[i].color = Shadows_1;
			}

			for(int i = 0; i < highlightsRenderers.Length; i++) {
				highlightsRenderers[i].color = Highlight_1;
			}

			walls.SetColor ("_FrontColor", Walls_Front_1);
			walls.SetColor ("_TopColor", Walls_Top_1);
			walls.SetColor ("_RightColor", Walls_Right_1);
			walls.SetColor ("_RimColor", Walls_Rim_1);

			floor.SetColor("_Color", Floor_1);
			blocked_Line.SetColor("_Color", Blocked_Line_1);

			transform.GetComponent<Camera>().backgroundColor = Walls_Front_1;
		}
		else if(number == 2) {
			for (int i = 0; i < shadowsRenderers.Length; i++) {
				shadowsRenderers[i].color = Shadows_2;
			}

			for(int i = 0; i < highlightsRenderers.Length; i++) {
				highlightsRenderers[i].color = Highlight_2;
			}

			walls.SetColor ("_FrontColor", Walls_Front_2);
			walls.SetColor ("_TopColor", Walls_Top_2);
			walls.SetColor ("_RightColor", Walls_Right_2);
			walls.SetColor ("_RimColor", Walls_Rim_2);
			transform.GetComponent<Camera>().backgroundColor = Walls_Front_2;

			floor.SetColor("_Color", Floor_2);
			blocked_Line.SetColor("_Color", Blocked_Line_2);
		}
		else if(number == 3) {
			for (int i = 0; i < shadowsRenderers.Length; i++) {
				shadowsRenderers[i].color = Shadows_3;
			}

			for(int i = 0; i < highlightsRenderers.Length; i++) {
				highlightsRenderers[i].color = Highlight_3;
			}

			walls.SetColor ("_FrontColor", Walls_Front_3);
			walls.SetColor ("_TopColor", Walls_Top_3);
			walls.SetColor ("_RightColor", Walls_Right_3);
			walls.SetColor ("_RimColor", Walls_Rim_3);
			transform.GetComponent<Camera>().backgroundColor = Walls_Front_3;

			floor.SetColor("_Color", Floor_3);
			blocked_Line.SetColor("_Color", Blocked_Line_3);
		}
		else if(number == 4) {
			for (int i = 0; i < shadowsRenderers.Length; i++) {
				shadowsRenderers[i].color = Shadows_4;
			}

			for(int i = 0; i < highlightsRenderers.Length; i++) {
				highlightsRenderers[i].color = Highlight_4;
			}

			walls.SetColor ("_FrontColor", Walls_Front_4);
			walls.SetColor ("_TopColor", Walls_Top_4);
			walls.SetColor ("_RightColor", Walls_Right_4);
			walls.SetColor ("_RimColor", Walls_Rim_4);

			transform.GetComponent<Camera>().backgroundColor = Walls_Front_4;

			floor.SetColor("_Color", Floor_4);
			blocked_Line.SetColor("_Color", Blocked_Line_4);
		}
	}

	/// <summary>
	/// Returns the front wall color of the current scheme; a colorSheme outside 1 to 4 falls
	/// through to scheme 1's front color.
	/// </summary>
	public Color32 GetFront() {
		if(colorSheme == 1)
			return Walls_Front_1;

		else if(colorSheme == 2)
			return Walls_Front_2;

		else if(colorSheme == 3)
			return Walls_Front_3;

		else if(colorSheme == 4)
			return Walls_Front_4;

		return Walls_Front_1;
	}


	public Color32 GetTop() {
		if(colorSheme == 1)
			return Walls_Top_1;

		else if(colorSheme == 2)
			return Walls_Top_2;

		else if(colorSheme == 3)
			return Walls_Top_3;

		else if(colorSheme == 4)
			return Walls_Top_4;

		return Walls_Front_1;
	}



	public Color32 GetRight() {
		if(colorSheme == 1)
			return Walls_Right_1;

		else if(colorSheme == 2)
			return Walls_Right_2;

		else if(colorSheme == 3)
			return Walls_Right_3;

		else if(colorSheme == 4)
			return Walls_Right_4;

		return Walls_Front_1;
	}



	public Color32 GetRim() {
		if(colorSheme == 1)
			return Walls_Rim_1;

		else if(colorSheme == 2)
			return Walls_Rim_2;

		else if(colorSheme == 3)
			return Walls_Rim_3;

		else if(colorSheme == 4)
			return Walls_Rim_4;

		return Walls_Front_1;
	}

	/// <summary>
	/// Reads from the shared material rather than the fields, so it reflects whatever ChangeColors
	/// last wrote to _FrontColor.
	/// </summary>
	public Color GetFaderColor() {
		return walls.GetColor("_FrontColor");		
	}

	public int GetColorNumber() {
		return colorSheme;
	}

	/// <summary>
	/// Removes every 0x and # from the string, then reads two hex digits each for red, green and
	/// blue. Alpha defaults to 255 and is parsed only when exactly eight characters remain, so a
	/// six-digit string gives an opaque color. Fewer than six characters make Substring throw, and
	/// non-hex characters make byte.Parse throw.
	/// </summary>
	public static Color hexToColor (string hex) {
		hex = hex.Replace ("0x", string.Empty);
		hex = hex.Replace ("#", string.Empty);
		byte a = 255;
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		if (hex.Length == 8) {
			a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r,g,b,a);
	}



}
