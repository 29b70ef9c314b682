/*
 * Holds one Inspector-set notification type, marked with EnumMaskField over NotificationType.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class RemoteNotificationTest : NPDisabledFeatureDemo
	{
		#region Fields

        [SerializeField, EnumMaskField(typeof(NotificationType))]
		private NotificationType		m_notificationType;

		#endregion
	}
}
