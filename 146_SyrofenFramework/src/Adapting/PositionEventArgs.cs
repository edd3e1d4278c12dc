/*
 * Carries one position number for position-related events, fixed once constructed.
 */
using System;

namespace Syrofen.Framework.Adapting
{
  public class PositionEventArgs : EventArgs
	{
		private int m_intPosition;
		public PositionEventArgs(int aint)
		{
			m_intPosition = aint;
		}

		public int Position { get { return m_intPosition; }}
	}
}
