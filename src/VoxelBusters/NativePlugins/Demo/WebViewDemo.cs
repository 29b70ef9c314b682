/*
 * Holds Inspector settings for a web view demo: a URL, HTML in a six-line box, JavaScript and
 * evaluation strings, and three default URL schemes.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class WebViewDemo : NPDisabledFeatureDemo
	{
		#region Fields

        [SerializeField]
		private string 		    m_url;

        [SerializeField, Multiline(6)]
        private string          m_HTMLString;

        [SerializeField]
        private string          m_javaScript;

        [SerializeField]
        private string          m_evalString;

        [SerializeField]
		private string[]	    m_schemeList			= new string[]{"unity", "mailto", "tel"};

		#endregion
	}
}
