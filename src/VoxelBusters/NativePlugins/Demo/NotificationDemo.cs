/*
 * Holds a notification type set in the Inspector and marked with EnumMaskField over
 * NotificationType, plus a list of scheduled notification IDs.
 */
using System.Collections;
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NotificationDemo : NPDisabledFeatureDemo
	{
		#region Fields

        [SerializeField, EnumMaskField(typeof(NotificationType))]
		private NotificationType 		m_notificationType;

		private ArrayList				m_scheduledNotificationIDList 	= new ArrayList();

		#endregion
	}

}
