/*
 * Pauses the game through Game_Manager, pushes its button in and out along local z, and triggers
 * the WallSwitcher of any layer-14 object within 3 units in each flagged direction. Unlike
 * SwitchButton, it plays no miss sound and returns no result.
 */
using UnityEngine;
using DG.Tweening;

public class SwitchButtonOutsider : MonoBehaviour {

	public bool					up;
	public bool					down;
	public bool					right;
	public bool					left;
	private Game_Manager		gameManager;
	private Transform			buttonTransform;
	private float 				switchButtonZ;
	private int					layerCable						= (1 << 14);

	private void Awake ()
	{
		buttonTransform			= transform.GetComponentInChildren<button> ().transform;
		gameManager 			= FindObjectOfType<Game_Manager> ();
	}
	public Transform GetButtonTransform()
	{
		return buttonTransform;
	}

	public void PressSwitchButtonComplete ()
	{
		
		buttonTransform.DOLocalMoveZ 	(switchButtonZ, 0.05f);

	}

	public void Press ()
	{
		gameManager.Pause (true);
		// The resting z is stored before the tween so PressSwitchButtonComplete can return the
		// button there. The button moves in 1.9 units over 0.1 s and back over 0.05 s.
		switchButtonZ 			= buttonTransform.localPosition.z;
		buttonTransform.DOLocalMoveZ	(switchButtonZ + 1.9f, 0.1f).OnComplete(PressSwitchButtonComplete);

		RaycastHit hit;
		// Each flagged direction is probed on its own, and a miss does nothing.
		if (up) 
		{
			if (Physics.Linecast (transform.position, transform.position + transform.up * 3f, out hit, layerCable)) 
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
			}
		}
		if (down) 
		{
			if (Physics.Linecast (transform.position, transform.position - transform.up * 3f, out hit, layerCable)) 
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
			}
		}
		if (right) 
		{
			if (Physics.Linecast (transform.position, transform.position + transform.right * 3f, out hit, layerCable)) 
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
			}
		}
		if (left)
		{
			if (Physics.Linecast (transform.position, transform.position - transform.right * 3f, out hit, layerCable)) 
			{
				SendGo (hit.transform.GetComponent<WallSwitcher> ());
			}
		}

	}

	private void SendGo (WallSwitcher wallSwitcher)
	{
		wallSwitcher.Go ();
	}

}
