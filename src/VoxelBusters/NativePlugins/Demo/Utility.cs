/*
 * Captures a screenshot named Screenshot.png on Start, and GetScreenshotPath joins that name onto
 * Application.persistentDataPath.
 */
using UnityEngine;
using System.IO;

namespace VoxelBusters.NativePlugins.Demo
{
	public class Utility : MonoBehaviour
	{
		private void Start()
		{
			ScreenCapture.CaptureScreenshot("Screenshot.png");
		}
		
		public static string GetScreenshotPath()
		{
			return Path.Combine(Application.persistentDataPath, "Screenshot.png");
		}

	}
}
