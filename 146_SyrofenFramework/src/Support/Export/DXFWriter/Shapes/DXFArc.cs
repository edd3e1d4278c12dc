using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// ARC entity: centre, radius and start and end angles after the shared type and layer header.
	/// </summary>
	public class DXFArc : DXFShapeBase
	{
		//Members
		protected int m_CADColor;
		protected double m_Radius;
        protected double m_StartAngle;
        protected double m_EndAngle;

		//contructors

        public DXFArc(double aXPosition, double aYPosition, double aRadius, 
            double aStartAngle, double aEndAngle) :
            this(aXPosition, aYPosition, aRadius, aStartAngle, aEndAngle, "0", 0)
        {
        }

        public DXFArc(double aXPosition, double aYPosition, double aRadius, 
            double aStartAngle, double aEndAngle,
			string aLayer, int aCADColor) : base(aXPosition, aYPosition, 0)
		{
            m_Radius = aRadius;
            m_StartAngle = aStartAngle;
            m_EndAngle = aEndAngle;

            m_Layer = aLayer;
			m_CADColor = aCADColor;
			// m_Product is assigned but never written by this class.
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
			// The base writes the entity type and layer, which must come before the entity's own
			// group codes.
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
            // StartAngle
            aStream.WriteLine("  50");
            aStream.WriteLine(m_StartAngle.ToString(CultureInfo.InvariantCulture));
            // EndAngle
            aStream.WriteLine("  51");
            aStream.WriteLine(m_EndAngle.ToString(CultureInfo.InvariantCulture));
  		}

		protected override void End(StreamWriter aStream)
		{
			//vaporware to allow child types to add data
		}

		public override string Name()
		{
			return "ARC";
		}
	}
}
