/*
 * Represents a wall on one side of a block and measures how far the block can move toward that
 * side before it meets another wall. When the block turns, the ChangeSides methods rotate the side
 * clockwise. SetCheckingDirection turns the side into a world axis, which CheckWalls uses for its
 * box cast.
 */
using UnityEngine;

[System.Serializable]
public class WallManager : MonoBehaviour {

	[SerializeField]
	public Direction 			side;
	private Vector3 			checkingDirection;
	private float 				wallSize;


	void Awake () 
	{
		// The wall length is taken from the x scale and sets the width of the box cast.
		wallSize 				= transform.localScale.x;
		// The collider is set to 0.95 by 0.9 by 1 in local units.
		GetComponent<BoxCollider> ().size = new Vector3(.95f, .9f, 1f);
	}

	void Start () 
	{
		SetCheckingDirection ();
	}
	
	
	
	public void ChangeSidesAfterRotation()
	{
		// Rotates a quarter turn clockwise: Up to Right, Right to Down, Down to Left, Left to Up.
		// None only logs an error and keeps its old checking direction.
		if (side == Direction.Up) 
		{
			side = Direction.Right;
		} else if (side == Direction.Right) 
		{
			side = Direction.Down;
		} else if (side == Direction.Down) 
		{
			side = Direction.Left;
		} else if (side == Direction.Left) 
		{
			side = Direction.Up;
		} else if (side == Direction.None) 
		{
			Debug.LogError ("no side");
		}
		SetCheckingDirection ();
	}

	public void ChangeSidesAfterRotationEditor()
	{
		// Same quarter turn, but checkingDirection is not recomputed here. Start sets it from the
		// final side.
		if (side == Direction.Up) 
		{
			side = Direction.Right;
		} else if (side == Direction.Right) 
		{
			side = Direction.Down;
		} else if (side == Direction.Down) 
		{
			side = Direction.Left;
		} else if (side == Direction.Left) 
		{
			side = Direction.Up;
		} else if (side == Direction.None) 
		{
			Debug.LogError ("no side");
		}
	}
	private void SetCheckingDirection()
	{
		if (side 				== Direction.Up) 
		{
			checkingDirection 	= new Vector3 (0f, 1f, 0f);
		} else if (side 		== Direction.Right) 
		{
			checkingDirection 	= new Vector3 (1f, 0f, 0f);
		} else if (side 		== Direction.Down) 
		{
			checkingDirection 	= new Vector3 (0f, -1f, 0f);
		} else if (side 		== Direction.Left) 
		{
			checkingDirection 	= new Vector3 (-1f, 0f, 0f);
		} else if (side 		== Direction.None)
		{
			Debug.LogError ("WALL SIDE NOT SET");
		}
	}

	public int CheckWalls (Direction direction)
	{
		float distanceToReturn 	= 999;
		// Only the wall facing the queried direction casts, and every other wall returns 999 at
		// once.
		if (side == direction) 
		{
			// The box half extents are wallSize/2 - 0.05 wide, 0.01 thick and 2.3 deep. For
			// example, a wall of scale 3 casts a box 2.9 units wide, up to 200 units along its
			// side.
			RaycastHit[] hits 	= Physics.BoxCastAll (transform.position, new Vector3 (wallSize / 2 - 0.05f, 0.01f, 2.3f), checkingDirection, transform.rotation, 200f);
			for (int i 			= 0; i < hits.Length; i++) 
			{
				if (hits [i].transform.tag 						== "Wall")
				{
					// Walls that share this wall's parent are skipped, and the nearest remaining
					// Wall hit is kept.
					if (hits [i].transform.parent 				!= transform.parent || hits [i].transform.parent == null) {
						if (hits [i].distance 			<  distanceToReturn) 
						{
							distanceToReturn 			= hits [i].distance;
						}
					}
				}
			}
		}
		// Truncated to whole units: a hit at 2.8 returns 2, and no hit returns 999.
		return (int)distanceToReturn;
	}

}
