/*
 * Evaluates the puzzle for a level. Awake gathers every CorridorManager, ElementManager and
 * Shadow-tagged object in the scene. Check runs the corridors through four stages (reset,
 * connection counting, close-killer marking and highlighting), then the pattern check and the
 * queued sounds. The Will* methods queue sounds, and the two Play methods each emit at most one
 * sound and clear their flags. IsWin declares victory when every corridor is in a closed pattern,
 * and WinEffect plays end sounds, animates the elements left to right with a staggered delay and
 * schedules the next level load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;


public class SolutionManager : MonoBehaviour {

	private Connector[]				connectors;
	private CorridorManager[]		corridorManagers;
	private PatternManager 			patternManager;
	private int						numberOfConnectorsSolved;
	private Game_Manager			gameManager;

	public 	ElementManager[]		elementManagers;
	public	GameObject[]			elements;
	private LevelManager 			levelManager;

	private	GameObject[]			shadows;
	/// <summary>
	/// Sound requests collected between Play calls, which clear them each time they run.
	/// </summary>
	private bool					doWePlayHighlightSound;
	private bool					doWePlayUnHighlightSound;
	private bool					doWePlayActivatedSound;
	private bool					doWePlayDeActivatedSound;

	void Awake ()
	{
		corridorManagers 			= Object.FindObjectsOfType<CorridorManager>();
		patternManager 				= GetComponent<PatternManager> ();
		elementManagers 			= Object.FindObjectsOfType<ElementManager> ();
		shadows 					= GameObject.FindGameObjectsWithTag ("Shadow");
		levelManager 				= Object.FindObjectOfType<LevelManager> ();
		gameManager 				= Object.FindObjectOfType<Game_Manager> ();
	}

	public void Start()
	{
		// Built in Start from the managers found in Awake. WinEffect later sorts this array in
		// place.
		elements 						= new GameObject[elementManagers.Length];
		for (int i = 0; i < elementManagers.Length; i++) 
		{
			elements [i] 				= elementManagers [i].gameObject;
		}

	}

	/// <summary>
	/// Orders by y ascending with nulls first. XPositionComparison does the same for x.
	/// </summary>
	int YPositionComparison(GameObject a, GameObject b)
	{
		if (a == null) 
		{
			return b == null ? 0 : -1;
		}
		if (b == null) 
		{
			return 1;
		}
		return a.transform.position.y.CompareTo (b.transform.position.y);
	}

	int XPositionComparison(GameObject a, GameObject b)
	{
		if (a == null) 
		{
			return b == null ? 0 : -1;
		}
		if (b == null) 
		{
			return 1;
		}
		return a.transform.position.x.CompareTo (b.transform.position.x);
	}

	public void Check()
	{
		//Reset check
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			// Only turned-on corridors take part, and each stage runs over all of them before the
			// next stage begins.
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				corridorManagers [i].ResetCheck ();
			}
		}

		//Check number of connections
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				corridorManagers [i].CheckNumberOfConnections ();
			}
		}
		//Check Potent Close Killers
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn () && corridorManagers[i].IsPotentialCloseKiller()) 
			{
				corridorManagers [i].ConnectionsCantBeClosed ();
			}
		}

		//refresh wether they are in closed patterns and if true then highlight
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				if (corridorManagers [i].IsInClosedPattern ()) 
				{
					corridorManagers [i].HighlightConnected (true);
				} 
				else 
				{
					corridorManagers [i].HighlightConnected (false);
				}
			}
		}

		// Sounds play after the pattern check, so any flags set before this point are emitted and
		// cleared here.
		patternManager.PatternCheck ();
		PlayHiglightSound();
		PlayUnHiglightSound();
	}

	public void PatternCheck()
	{
		patternManager.PatternCheck ();

	}

	/// <summary>
	/// Runs the same four stages as Check but skips the pattern check and sounds, so queued sound
	/// flags stay set until the next Play call.
	/// </summary>
	public void CheckCorridors()
	{
		//Reset check
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				corridorManagers [i].ResetCheck ();
			}
		}

		//Check number of connections
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				corridorManagers [i].CheckNumberOfConnections ();
			}
		}
		//Check Potent Close Killers
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn () && corridorManagers[i].IsPotentialCloseKiller()) 
			{
				corridorManagers [i].ConnectionsCantBeClosed ();
			}
		}

		//refresh wether they are in closed patterns and if true then highlight
		for (int i				= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsTurnedOn ()) 
			{
				if (corridorManagers [i].IsInClosedPattern ()) 
				{
					corridorManagers [i].HighlightConnected (true);
				} 
				else 
				{
					corridorManagers [i].HighlightConnected (false);
				}
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is win.
	/// </summary>
	/// <returns><c>true</c> if this instance is win; otherwise, <c>false</c>.</returns>
	public bool IsWin () 
	{
		// Counts every corridor, including turned-off ones, so all of them must report a closed
		// pattern. With no corridors at all, 0 equals 0 and the level counts as won.
		numberOfConnectorsSolved 		= 0;
		for (int i 						= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsInClosedPattern ())
			{
				numberOfConnectorsSolved++;
			}
		}
		if (numberOfConnectorsSolved 	== corridorManagers.Length)
		{
			levelManager.SetLevelEnding(true);
			WinEffect ();
			return true;
		}
		return false;
	}

	public void UnHiglightUnconnected()
	{
		// Unlike Check, this refreshes highlights on every corridor, whether or not it is turned
		// on.
		for (int i 							= 0; i < corridorManagers.Length; i++) 
		{
			if (corridorManagers [i].IsInClosedPattern ()) 
			{
				corridorManagers [i].HighlightConnected (true);
			} 
			else 
			{
				corridorManagers [i].HighlightConnected (false);
			}
		}
	}

	public void WinEffect()
	{
		// Whether EndText exists only changes the wait before loading: 4 s instead of 1.6 s after
		// the last animation delay.
		bool wasThereEndText					= false;
		if (Object.FindObjectOfType<EndText>() != null) 
		{
			Object.FindObjectOfType<EndText>().LightUp();
			wasThereEndText						= true;
		}
			
		MasterAudio.PlaySound("end-level-hit");
		// The block-count sound is chosen from the element count. With zero elements only the hit
		// sound plays.
		if (elements.Length == 1)
		{
			MasterAudio.PlaySound ("end-level-1-block");
		} 
		else if (elements.Length == 2)
		{
			MasterAudio.PlaySound ("end-level-2-blocks");
		} 
		else if (elements.Length == 3)
		{
			MasterAudio.PlaySound ("end-level-3-blocks");
		} 
		else if (elements.Length == 4)
		{
			MasterAudio.PlaySound ("end-level-4-blocks");
		} 
		else if (elements.Length == 5)
		{
			MasterAudio.PlaySound ("end-level-5-blocks");
		} 
		else if (elements.Length > 5)
		{
			MasterAudio.PlaySound ("end-level-6-blocks-and-more");
		}

		//detach shadows
		for (int i = 0; i < shadows.Length; i++) 
		{
			shadows [i].transform.parent 		= null;
		}
		//sort left to right
		System.Array.Sort(elements, YPositionComparison);
		System.Array.Sort(elements, XPositionComparison);


		// Each element's end animation starts 0.05 s after the previous one. With 4 elements the
		// delays are 0, 0.05, 0.1 and 0.15, delay ends at 0.2, and the next level loads after 1.8
		// s, or 4.2 s with EndText.
		float delay								= 0.0f;
		for (int i 								= 0; i < elements.Length; i++) 
		{
			elements [i].GetComponent<ElementManager> ().EndAnimation (delay);
			delay 								+= 0.05f;

		}

		if (wasThereEndText) 
		{
			// The coroutine is started by name, so this string must match LoadNext.
			StartCoroutine ("LoadNext", delay + 4f);
		} 
		else 
		{
			StartCoroutine ("LoadNext", delay + 1.6f);
		}
	}

	public void WillPlayHighlightSound()
	{
		doWePlayHighlightSound				= true;
	}

	public void WillPlayUnHighlightSound()
	{
		doWePlayUnHighlightSound			= true;

	}

	public void WillPlayActivatedSound()
	{
		doWePlayActivatedSound				= true;

	}

	public void WillPlayDeActivatedSound()
	{
		doWePlayDeActivatedSound			= true;

	}

	public void PlayUnHiglightSound()
	{
		// Deactivation takes priority over a line disconnect, and both flags are cleared whether
		// or not a sound played. PlayHiglightSound follows the same rule, with activation over
		// connection.
		if (doWePlayDeActivatedSound)
		{
			MasterAudio.PlaySound("block-deactivated");
		}
		else if (doWePlayUnHighlightSound)
		{
			MasterAudio.PlaySound("line-disconnected");
		}
		doWePlayDeActivatedSound			= false;
		doWePlayUnHighlightSound			= false;
	}
	public void PlayHiglightSound()
	{
		if (doWePlayActivatedSound) 
		{
			MasterAudio.PlaySound("block-activated");
		}
		else if (doWePlayHighlightSound)
		{
			MasterAudio.PlaySound("line-connected");
		}
		doWePlayHighlightSound				= false;
		doWePlayActivatedSound				= false;
	}

	IEnumerator LoadNext(float delay)
	{
		// Waits the given seconds, then asks the LevelManager to load after the win.
		yield return new WaitForSeconds (delay);
		levelManager.LoadAfterWin ();
	}

	private void Blur(float value)
	{
		
	}

}
