/*
 * Declares an empty cloud services demo type built on NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.Utility;


namespace VoxelBusters.NativePlugins.Demo
{
	public class CloudServicesDemo : NPDisabledFeatureDemo
	{
	}
}
