/*
 * Event data carrying an element id and a GeometryPoint, both fixed at construction and exposed
 * read-only.
 */
namespace Syrofen.Framework.Adapting
{
	public class GeometryUpdatedEventArgs : System.EventArgs
	{
		private int m_id;
		private Syrofen.Support.Support.GeometryPoint m_point;

		public GeometryUpdatedEventArgs(int aid, Syrofen.Support.Support.GeometryPoint apoint)
		{
			m_id = aid;
			m_point = apoint;
		}

		public int ID
		{
			get
			{
				return m_id;
			}
		}

		public Syrofen.Support.Support.GeometryPoint Point
		{
			get
			{
				return m_point;
			}
		}
	}
}
