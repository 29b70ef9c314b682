/*
 * Registers this component as the RateMyApp delegate in Awake, always allows the dialog, and sets
 * its message just before it is shown.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate
{
	
	void Awake ()
	{
		NPBinding.Utility.RateMyApp.Delegate			= this;
	}

	#region RateMyApp delegate methods

	public bool CanShowRateMyAppDialog ()
	{
		return true;
	}

	public void OnBeforeShowingRateMyAppDialog ()
	{
		NPSettings.Utility.RateMyApp.Message			= "My own localised message";
	}

	#endregion
}
