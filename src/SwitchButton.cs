/*
 * Handles a press on a switch button. It probes up to four directions, chosen by the up, down,
 * right and left flags, for an object on physics layer 14 within 3 units. For each hit, the
 * object's WallSwitcher is told to Go, and each missed direction plays an empty-click sound. Press
 * reports whether any direction hit.
 */
using UnityEngine;
using DG.Tweening;

public class SwitchButton : MonoBehaviour {

	public bool					up;
	public bool					down;
	public bool					right;
	public bool					left;
	private Game_Manager		gameManager;
	private Transform			buttonTransform;
	/// <summary>
	/// Bit mask that selects layer 14 only, used by the linecasts in Press.
	/// </summary>
	private int					layerCable						= (1 << 14);

	private void Awake ()
	{
		// The button transform comes from the first child component of type button, and
		// GetButtonTransform exposes it to other code.
		buttonTransform			= transform.GetComponentInChildren<button> ().transform;
		gameManager 			= FindObjectOfType<Game_Manager> ();
	}
	public Transform GetButtonTransform()
	{
		return buttonTransform;
	}

	public bool Press ()
	{

		// Directions are independent: with up and right both set, one may trigger a switcher while
		// the other plays the miss sound, and the result is still true.
		bool wasSuccesful 	= false;
		RaycastHit hit;
		if (up) 
		{
			// Linecast reports the nearest hit on the 3-unit segment along the local up axis. The
			// hit object must carry a WallSwitcher, because SendGo calls it directly.
			if (Physics.Linecast (transform.position, transform.position + transform.up * 3f, out hit, layerCable))
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
				wasSuccesful = true;
			} 
			else 
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("block-wall-mover-empty-click");
			}
		}
		if (down) 
		{
			if (Physics.Linecast (transform.position, transform.position - transform.up * 3f, out hit, layerCable))
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
				wasSuccesful = true;
			} 
			else 
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("block-wall-mover-empty-click");
			}
		}
		if (right) 
		{
			if (Physics.Linecast (transform.position, transform.position + transform.right * 3f, out hit, layerCable))
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
				wasSuccesful = true;
			} 
			else 
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("block-wall-mover-empty-click");
			}
		}
		if (left)
		{
			if (Physics.Linecast (transform.position, transform.position - transform.right * 3f, out hit, layerCable)) 
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
				wasSuccesful = true;
			} 
			else 
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("block-wall-mover-empty-click");
			}
		}

		return wasSuccesful;
	}

	private void SendGo (WallSwitcher wallSwitcher)
	{
		wallSwitcher.Go ();
	}

}
