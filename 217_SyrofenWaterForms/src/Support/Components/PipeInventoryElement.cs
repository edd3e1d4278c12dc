/*
 * Plain data holder for one pipe inventory row: a diameter, a material and a length, with no logic
 * beyond storing them.
 */
namespace Syrofen.Water.Forms.Support.Components
{
	public class PipeInventoryElement
	{
		private double m_diameter;
		private string m_material;
		private double m_length;

		public PipeInventoryElement()
		{
		}

		public double Diameter
		{
			get { return m_diameter; }
			set { m_diameter = value; }
		}

		public string Material
		{
			get { return m_material; }
			set { m_material = value; }
		}

		public double Length
		{
			get { return m_length; }
			set { m_length = value; }
		}
	}
}
