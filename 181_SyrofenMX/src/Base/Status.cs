/*
 * Holds one integer status value, zero until set.
 */
namespace Syrofen.MX.Base
{
	public class Status
	{
		private int m_Status = 0;

		public int StatusInt
		{
			get
			{
				return m_Status;
			}
			set
			{
				m_Status = value;
			}
		}

		public Status()
		{
		}
	}
}
