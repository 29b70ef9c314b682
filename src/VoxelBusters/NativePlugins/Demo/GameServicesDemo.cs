/*
 * Keeps leaderboard and achievement selection state for a game services demo: an Inspector-set
 * time scope and a limit of 20 score results, plus ID lists that start empty with current indexes
 * of -1, which point at no element.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class GameServicesDemo : NPDisabledFeatureDemo
	{
		#region Fields

        [SerializeField]
		[Header("Leaderboard Properties")]
		private eLeaderboardTimeScope 	m_timeScope;

		[SerializeField]
		private int 				    m_maxScoreResults				= 20;

		private int 				    m_curLeaderboardGIDIndex 		= -1;

        private string[]			    m_leaderboardGIDList 			= new string[0];

		private Leaderboard			    m_curLeaderboard;

		private string 				    m_curLeaderboardGID;

		private int 				    m_curAchievementGIDIndex		= -1;

        private string[]			    m_achievementGIDList 			= new string[0];

		private string 				    m_curAchievementGID;

		#endregion
	}
}
