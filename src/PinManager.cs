/*
 * Controls one pin inside a corridor of an element. It raycasts along a move direction to measure
 * how far the element can travel before an inside wall, and to find a hole that belongs to the
 * same element. When a hole is found, CheckHole records the element's start position and the hole
 * distance. FixedUpdate then watches the element travel until it has covered that distance, and
 * MoveDown plays effects, asks the corridor to refresh its lines and hides the pin. The code
 * expects the pin under a corridor under an element, and UnParentEditor, UnParent and
 * GoBackToParent change that parent link.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class PinManager : MonoBehaviour {

	public bool								wentOutside;
	private Transform						mesh;
	private	InsidePin						insidePin;
	public bool								checkWhenToGoDown;
	private Transform 						elementParent;						
	private ElementManager					elementManager;
	private CorridorManager					corridorManager;
	private Transform						corridorParent;
	private Vector3							parentBeginPosition;
	/// <summary>
	/// Set only by MoveDown, and TryDestroySelf acts only when it is set.
	/// </summary>
	private bool							markToDestroy;

	private Material						pin;
	private Material						walls;
	private new ParticleSystem				particleSystem;

	private float							distanceFromHole;
	/// <summary>
	/// Whole-unit distance to the hole found by CheckHole. CheckHole resets it to 999 before each
	/// search.
	/// </summary>
	private int 							holeDistance 			= 999;	
	private bool							isDead;


	void Awake ()
	{
		pin 							= Resources.Load ("Materials/Pins", typeof(Material)) as Material;
		walls 							= Resources.Load ("Materials/Walls", typeof(Material)) as Material;
		particleSystem							= GetComponentInChildren<ParticleSystem> ();
		// The parent is taken as the corridor and the grandparent as the element. Both must exist,
		// or the lookups below throw.
		corridorParent 							= transform.parent;
		// The pin's own renderer is hidden, so only the child named Mesh shows. That child gets
		// the walls material when the element reports no lines.
		GetComponent<MeshRenderer> ().enabled 	= false;
		mesh 									= transform.Find ("Mesh");
		insidePin 								= mesh.GetComponent<InsidePin> ();
		elementParent 							= transform.parent.parent;
		if (elementParent.GetComponent<ElementManager>().isNoLine ())
		{
			mesh.GetComponent<Renderer>().material = walls;
		}
		corridorManager							= corridorParent.GetComponent<CorridorManager> ();
		elementManager							= elementParent.GetComponent<ElementManager> ();
	}

	public void CheckHole (Direction direction)
	{
		holeDistance 							= 999;
		// Each direction casts the opposite way along its axis: Right casts along negative x and
		// Up along negative y. Direction.None leaves the vector at zero.
		Vector3 checkingDirection 				= new Vector3 (0f, 0f, 0f);
		if (direction == Direction.Right) 
		{
			checkingDirection 					= new Vector3 (-1f, 0f, 0f);
		} else if (direction == Direction.Left) 
		{
			checkingDirection 					= new Vector3 (1f, 0f, 0f);
		} else if (direction == Direction.Up) 
		{
			checkingDirection 					= new Vector3 (0f, -1f, 0f);
		} else if (direction == Direction.Down) 
		{
			checkingDirection 					= new Vector3 (0f, 1f, 0f);
		}

		// The loop returns as soon as any hole qualifies, and RaycastAll does not sort its hits by
		// distance.
		RaycastHit[] hits 						= Physics.RaycastAll (transform.position, checkingDirection, 100f);
		for (int i 								= 0; i < hits.Length; i++) 
		{
			// A hole counts only if it sits three levels below this pin's element, so holes of
			// other elements are ignored.
			if (hits [i].transform.tag 			== "Hole" && hits [i].transform.parent.parent.parent == elementParent) 
			{
				checkWhenToGoDown 				= true;
				parentBeginPosition 			= elementParent.position;
				// The distance is truncated: a hit at 2.7 stores 2, so the pin drops once the
				// element has moved 2 units.
				holeDistance 					= (int)hits [i].distance;
				return;
			}
		}
    }

	/// <summary>
    /// Checks the wall and returns distance
    /// </summary>
    public int Check (Direction direction)
	{
		float distanceToReturn 					= 999f;
		Vector3 checkingDirection 				= new Vector3 (0f, 0f, 0f);
		if (direction == Direction.Right) 
		{
			checkingDirection 					= new Vector3 (-1f, 0f, 0f);
		} else if (direction == Direction.Left) 
		{
			checkingDirection 					= new Vector3 (1f, 0f, 0f);
		} else if (direction == Direction.Up) 
		{
			checkingDirection 					= new Vector3 (0f, -1f, 0f);
		} else if (direction == Direction.Down) 
		{
			checkingDirection 					= new Vector3 (0f, 1f, 0f);
		}

		RaycastHit[] hits 						= Physics.RaycastAll (transform.position, checkingDirection, 100f);
		for (int i 								= 0; i < hits.Length; i++) 
		{
			// Inside walls must sit two levels below the same element, and the stored value is the
			// hit distance minus 0.4.
			if (hits [i].transform.tag 			== "Inside_Wall" && hits [i].transform.parent.parent 			== elementParent && hits[i].distance < distanceToReturn) 
			{
				distanceToReturn 				= hits [i].distance - 0.4f;
			}
		}
		// Example: a wall hit at 2.3 gives 1.9, which rounds to 2. A hit at 0.6 gives 0.2, which
		// rounds to 0, so the pin shakes. With no wall, 999 survives rounding and is returned.
		distanceToReturn 						= Mathf.Round (distanceToReturn);
		if (distanceToReturn 					== 0) 
		{
			ShakePin(direction);
		}
		return (int)distanceToReturn;
    }

	private void ShakePin(Direction direction)
	{
		// Tilts the mesh 10 degrees toward the blocked side over 0.15 s with a bouncing ease, then
		// back to its starting world angles over 0.1 s. Left and right tilt about y, up and down
		// about x, and None builds an empty sequence.
		Vector3 baseVector 				= mesh.eulerAngles;
		Sequence shakeSequence 			= DOTween.Sequence ();
		if (direction 					== Direction.Right)
		{
			shakeSequence
											.Append 	(mesh.DORotate (baseVector + new Vector3(0f,10f,0f), 0.15f))
											.SetEase 	(Ease.OutBounce)
											.Append		(mesh.DORotate (baseVector + new Vector3(0f,0f,0f), 0.1f))
											;
		}
		else if (direction 				== Direction.Left)  
		{
			shakeSequence
											.Append 	(mesh.DORotate (baseVector + new Vector3(0f,-10f,0f), 0.15f))
											.SetEase 	(Ease.OutBounce)
											.Append		(mesh.DORotate (baseVector + new Vector3(0f,0f,0f), 0.1f))
											;
		}
		else if (direction 				== Direction.Up)  
		{
			shakeSequence
											.Append 	(mesh.DORotate (baseVector + new Vector3(10f,0f,0f), 0.15f))
											.SetEase 	(Ease.OutBounce)
											.Append		(mesh.DORotate (baseVector + new Vector3(0f,0f,0f), 0.1f))
											;
		}
		else if (direction 				== Direction.Down)  
		{
			shakeSequence
											.Append 	(mesh.DORotate (baseVector + new Vector3(-10f,0f,0f), 0.15f))
											.SetEase 	(Ease.OutBounce)
											.Append		(mesh.DORotate (baseVector + new Vector3(0f,0f,0f), 0.1f))
											;
		}
	}
		

	private void FixedUpdate ()
	{
		if (checkWhenToGoDown)
		{
			// Distance is measured straight from the start position. Once it reaches holeDistance
			// the flag is cleared, so MoveDown runs only once per CheckHole.
			distanceFromHole 							= Vector3.Distance (parentBeginPosition, elementParent.position);
			if (holeDistance 							<= distanceFromHole)
			{
				MoveDown ();
				checkWhenToGoDown						= false;
			}
		}
	}

	public void UnParentEditor ()
	{
		// Stores the current parent before detaching so GoBackToParent can restore it. UnParent
		// does not update corridorParent, so GoBackToParent returns to the last stored parent,
		// which is the Awake parent by default.
		corridorParent 								= transform.parent;
		transform.parent							= null;
	}

	public void UnParent()
	{
		transform.parent 							= null;
	}

	public void RotateAllPins ()
	{
		// Adds -90 degrees about the mesh's local z over 0.37 s. RotateAllEditor applies the same
		// turn at once and looks the mesh up itself instead of relying on Awake.
		mesh.DOLocalRotate (new Vector3 (0f, 0f, -90f), 0.37f, RotateMode.LocalAxisAdd);
	}

	public void RotateAllEditor ()
	{
		mesh 					= transform.Find ("Mesh");
		mesh.localEulerAngles 	= new Vector3 (mesh.localEulerAngles.x, mesh.localEulerAngles.y, mesh.localEulerAngles.z - 90);
	}

	public bool IsDead ()
	{
		return isDead;
	}

	public void GoBackToParent() 
	{
		transform.parent 			= corridorParent; 
	}

	public void MoveDown()
	{
		// The particle system is detached first, so it keeps playing in the world after this
		// object is deactivated.
		particleSystem.transform.parent = null;
		particleSystem.Play();
		MasterAudio.PlaySound("block-unlocked");
		markToDestroy					= true;
		isDead							= true;
		CheckLines ();
		// Tweening to the current position acts as a 0.06 s wait that ends in TryDestroySelf. The
		// pin is then detached and deactivated, not destroyed.
		transform.DOMove(transform.position, 0.06f).OnComplete(TryDestroySelf);
	}

	public void CheckLines()
	{
		// Which corridor refresh runs depends on the element's no-line mode, the same test Awake
		// uses to pick the material.
		if (elementManager.isNoLine())
		{
			corridorManager.CheckIfEmtyAndTurnNoLinesOn ();
		} 
		else
		{
			corridorManager.CheckIfEmtyAndTurnLinesOn ();
		}
	}

	public void TryDestroySelf()
	{
		if (markToDestroy)
		{
			UnParent();
			gameObject.SetActive(false);
		}
	}

}
