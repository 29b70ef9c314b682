/*
 * Holds the Inspector-set image, message and URL for a Twitter sharing demo, with a default
 * message and link.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class TwitterDemo : NPDisabledFeatureDemo
	{
		#region Fields

        [SerializeField]
		private Texture2D		m_shareImage;

        [SerializeField]
		private string 			m_shareMessage 		= "this is what I wanted to share";

        [SerializeField]
		private string 			m_shareURL 			= "http://www.sharedemo.example";

		#endregion
	}
}
