/*
 * Carries the column being globally edited. Continue starts as true; a handler can set it to
 * false, and the code raising the event can read it after the handlers return.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class GlobalEditEventArgs : EventArgs
	{
		public GlobalEditEventArgs( ColumnDefinition cd )
		{
			m_cd = cd;
		}

		private ColumnDefinition m_cd;
		public ColumnDefinition ColumnDefinition
		{
			get { return m_cd; }
		}

		private bool m_boolContinue = true;
		public bool Continue
		{
			get { return m_boolContinue; }
			set { m_boolContinue = value; }
		}
	}
}
