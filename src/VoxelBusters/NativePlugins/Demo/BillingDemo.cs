/*
 * Declares an empty billing demo type built on NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class BillingDemo : NPDisabledFeatureDemo
    {
    }
}
