// Stand-in for the VoxelBusters native-services plugin: the review prompt (NPBinding's
// RateMyApp), which reaches no store and writes "rate this app: MESSAGE" to standard output, its
// settings (NPSettings), and the empty types that the plugin's demo components name.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public interface IRateMyAppDelegate
    {
        bool CanShowRateMyAppDialog();
        void OnBeforeShowingRateMyAppDialog();
    }

    public class RateMyApp
    {
        public IRateMyAppDelegate Delegate;

        internal static void Reset() => NPBinding.Utility.RateMyApp.Delegate = null;

        /// <summary>Shows the prompt when there is no delegate or the delegate allows it.</summary>
        public void AskForReview()
        {
            if (Delegate != null && !Delegate.CanShowRateMyAppDialog()) return;
            Delegate?.OnBeforeShowingRateMyAppDialog();
            Console.WriteLine("rate this app: " + NPSettings.Utility.RateMyApp.Message);
        }
    }

    public class UtilityBinding
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public class RateMyAppSettings
    {
        public string Message = "";
    }

    public class UtilitySettings
    {
        public readonly RateMyAppSettings RateMyApp = new RateMyAppSettings();
    }

    public class NPDisabledFeatureDemo : MonoBehaviour { }

    public class AddressBookContact { }

    public class Leaderboard { }

    public enum eLeaderboardTimeScope { }

    [Flags]
    public enum NotificationType { }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView { }

    public class EnumMaskFieldAttribute : Attribute
    {
        public EnumMaskFieldAttribute(Type type) { }
    }
}

public static class NPBinding
{
    public static readonly VoxelBusters.NativePlugins.UtilityBinding Utility = new VoxelBusters.NativePlugins.UtilityBinding();
}

public static class NPSettings
{
    public static readonly VoxelBusters.NativePlugins.UtilitySettings Utility = new VoxelBusters.NativePlugins.UtilitySettings();
}
