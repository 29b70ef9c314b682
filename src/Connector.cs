/*
 * Probes two units along this object's local up axis for a neighbouring corridor's connector. It
 * then reports whether that corridor is turned on, or pushes the not-closed state on to it.
 */
using UnityEngine;

public class Connector : MonoBehaviour {

	/// <summary>
	/// Bit masks selecting layers 9 and 13; each Linecast hits only colliders on its masked layer.
	/// </summary>
	int layerMaskConnector = 1 << 9;
	int layerInsideWall = 1 << 13;


	void Start () {
	}



	public bool IsWallBetween() {
		RaycastHit hit;
		if (Physics.Linecast (transform.position, transform.position + transform.up * 2f, out hit, layerInsideWall))
			return true;
		
		else
			return false;

	}

	public bool IsConnected() {
		if(IsWallBetween())
			return false;

		RaycastHit hit;
		if (Physics.Linecast (transform.position, transform.position + transform.up * 2f, out hit, layerMaskConnector)) {
			if(hit.transform.parent.GetComponent<CorridorManager>().IsTurnedOn())
				return true;
			else
				return false;

		}
		
		else
			return false;
	}

	/// <summary>
	/// Skips corridors already checked, which ends the mutual recursion with
	/// CorridorManager.ConnectionsCantBeClosed.
	/// </summary>
	public void SendCantBeClosed() {


		RaycastHit hit;
		if (Physics.Linecast (transform.position, transform.position + transform.up * 2f, out hit, layerMaskConnector)) {
			if(!hit.transform.parent.GetComponent<CorridorManager>().IsChecked()) {
				hit.transform.parent.GetComponent<CorridorManager>().SetInClosedPattern(false);
				hit.transform.parent.GetComponent<CorridorManager>().ConnectionsCantBeClosed();
			}
		}
	}
}
