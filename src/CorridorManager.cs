/*
 * Tracks one corridor: the pins, line visuals and connectors among its children, whether its lines
 * are on, and whether it still counts as part of a closed pattern. A check pass needs ResetCheck,
 * then CheckNumberOfConnections, then IsPotentialCloseKiller, because the connection count only
 * accumulates. ConnectionsCantBeClosed marks the corridor checked and spreads through
 * Connector.SendCantBeClosed to neighbouring unchecked corridors.
 */
using UnityEngine;

public class CorridorManager : MonoBehaviour {

	public PinManager[] pinManagers;
	public LinesManager[] linesManagers;
	public Connector[] connectors;

	public bool inClosedPattern;

	public bool startingTurnedOn;

	private bool isChecked;

	private int numberOfConnections;
	private int numberOfConnectors;

	private bool isTurnedOn;

	private int[] patternsNumber;

	private bool noLines;


	void Awake () {
	}

	void Start () {
		pinManagers = GetComponentsInChildren<PinManager>();
		linesManagers = GetComponentsInChildren<LinesManager>();
		connectors = GetComponentsInChildren<Connector>();


		numberOfConnectors = connectors.Length;

		for(int i = 0; i < linesManagers.Length; i++) {
			linesManagers[i].TurnOn(false);
			isTurnedOn = false;
		}
		// Corridors with no pins start lit, as do those flagged startingTurnedOn, using TurnOnFast
		// after every line was first switched off.
		if(startingTurnedOn || pinManagers.Length == 0) {
			isTurnedOn = true;

			for(int i = 0; i < linesManagers.Length; i++) {
				linesManagers[i].TurnOnFast(true);

			}
		}

	}

	public void HighlightConnected(bool highlight) {
		if(noLines)
			return;

		for(int i = 0; i < linesManagers.Length; i++) {
			linesManagers[i].HighlightConnected(highlight);
		}

	}

	public void ResetCheck() {
		inClosedPattern = true;
		isChecked = false;
		numberOfConnections = 0;
	}

	public void CheckNumberOfConnections() {
		for(int i = 0; i < connectors.Length; i++) {
			if(connectors[i].IsConnected())
				numberOfConnections++;
		}
	}

	/// <summary>
	/// Example: three connectors with two connected neighbours gives 3 &gt; 2, so the corridor
	/// leaves the closed pattern and this returns true.
	/// </summary>
	public bool IsPotentialCloseKiller() {
		if(numberOfConnectors > numberOfConnections) {
			inClosedPattern = false;
			return true;
		}
		else
			return false;
	}

	public void ConnectionsCantBeClosed() {

		// Set before recursing, so a neighbour's SendCantBeClosed sees this corridor as checked
		// and does not call back into it.
		isChecked = true;
		
		for(int i = 0; i < connectors.Length; i++) {
			connectors[i].SendCantBeClosed();
		}
	}

	public int NumberOfWorkingPins() {
		int n = 0;
		for(int i = 0; i < pinManagers.Length; i++) {
			if(!pinManagers[i].IsDead())
				n++;
		}

		return n;
	}

	public void CheckIfEmtyAndTurnLinesOn() {

		if(NumberOfWorkingPins() == 0 && !isTurnedOn) {
			for(int i = 0; i < linesManagers.Length; i++) {
				linesManagers[i].TurnOn(true);
			}

			isTurnedOn = true;
		}

	}

	/// <summary>
	/// Like CheckIfEmtyAndTurnLinesOn, it acts at most once because of the isTurnedOn guard;
	/// setting noLines then makes HighlightConnected return early.
	/// </summary>
	public void CheckIfEmtyAndTurnNoLinesOn() {
		
		if(NumberOfWorkingPins() == 0 && !isTurnedOn) {
			for(int i = 0; i < linesManagers.Length; i++) {
				linesManagers[i].NoLinesOn();
			}

			isTurnedOn = true;
			noLines = true;
			SetInClosedPattern(true);
		}
		
	}

	public void SetInClosedPattern(bool closed) {
		inClosedPattern = closed;
	}

	public bool IsTurnedOn() {
		return isTurnedOn;
	}

	public bool IsChecked() {
		return isChecked;
	}

	public bool IsInClosedPattern() {
		return inClosedPattern;
	}
}
