/*
 * Event arguments carrying one flag, fixed at construction, that tells handlers whether menu items
 * should be adjusted.
 */
using System;

namespace Syrofen.Drawing.Control.Application
{
	public class OptionsEventArgs : System.EventArgs
	{
		private bool m_boolAdjustMenuItems;
		

		public OptionsEventArgs(bool adjustMenuItems)
		{
			m_boolAdjustMenuItems = adjustMenuItems;
		}

		public bool AdjustMenuItems
		{
			get{return m_boolAdjustMenuItems;}
		}
	}
}
