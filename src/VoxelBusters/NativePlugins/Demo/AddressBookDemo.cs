/*
 * Declares the state an address book demo built on NPDisabledFeatureDemo keeps: a column width, a
 * row height of 150, a limit of 50 contacts to render, contact and texture arrays, and a scroll
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
		#region Fields

        private float                       m_eachColumnWidth;

        private float                       m_eachRowHeight     = 150f;

        private int                         m_maxContactsToRender = 50;

        private AddressBookContact[]        m_contactsInfo;

        private Texture[]                   m_contactPictures;

        private GUIScrollView               m_contactsScrollView;

		#endregion

    }
}
