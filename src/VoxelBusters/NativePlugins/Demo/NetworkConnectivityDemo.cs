/*
 * Declares an empty network connectivity demo type built on NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NetworkConnectivityDemo : NPDisabledFeatureDemo
    {
    }
}
