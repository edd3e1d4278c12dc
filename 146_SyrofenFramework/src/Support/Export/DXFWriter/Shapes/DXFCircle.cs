using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// CIRCLE entity: colour, centre and radius after the shared type and layer header.
	/// </summary>
	public class DXFCircle : DXFShapeBase
	{
		//Members
		protected int m_CADColor;
		protected double m_Radius;

		//contructors

		public DXFCircle(double aXPosition, double aYPosition, double aRadius) :
			this(aXPosition, aYPosition, aRadius, "0", 0)
		{
		}

		public DXFCircle(double aXPosition, double aYPosition, double aRadius,
			string aLayer, int aCADColor) : base(aXPosition, aYPosition, 0)
		{
			m_Radius = aRadius;
			m_Layer = aLayer;
			m_CADColor = aCADColor;
			m_Product = "Bentley_Syrofen_Solutions";
		}

		//method overrides
		public override void Write(StreamWriter aStream)
		{
			Begin(aStream);
			End(aStream);
		}

		protected override void Begin(StreamWriter aStream)
		{
			// Entity type and layer must precede the circle's own group codes.
			base.Begin(aStream);

			//Color
			aStream.WriteLine("  62");
			aStream.WriteLine(m_CADColor.ToString(CultureInfo.InvariantCulture));
			//XPosition
			aStream.WriteLine("  10");
			aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
			//YPosition
			aStream.WriteLine("  20");
			aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));
			//Radius
			aStream.WriteLine("  40");
			aStream.WriteLine(m_Radius.ToString(CultureInfo.InvariantCulture));
		}

		protected override void End(StreamWriter aStream)
		{
			//vaporware to allow child types to add data
		}

		public override string Name()
		{
			return "CIRCLE";
		}
	}
}
