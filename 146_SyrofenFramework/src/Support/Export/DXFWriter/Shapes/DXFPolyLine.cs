using System.Collections;
using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// POLYLINE entity followed by its VERTEX entities and a closing SEQEND.
	/// </summary>
	public class DXFPolyLine : DXFShapeBase
	{
		//Members
		protected int m_CADColor;
		protected ArrayList m_Vertices = new ArrayList();
		protected bool m_Closed;

		protected double m_lineWeight;
		protected double m_elevation;
		
		//contructors

		public DXFPolyLine(double aXPosition, double aYPosition) :
			this(aXPosition, aYPosition, "0", 0)
		{
			// Repeats what the chained constructor already set.
			m_Product = "Bentley_Syrofen_Solutions";
		}

		public DXFPolyLine(double aXPosition, double aYPosition,
			string aLayer, int aCADColor) : base(aXPosition, aYPosition, 0)
		{
			m_Layer = aLayer;
			m_CADColor = aCADColor;
			m_Product = "Bentley_Syrofen_Solutions";
		}

		//method overrides 
		public override void Write(StreamWriter aStream)
		{
			// Order is fixed by the format: header, then every vertex, then SEQEND.
			Begin(aStream);
			WriteVertices(aStream);
			End(aStream);
		}

		protected override void Begin(StreamWriter aStream)
		{
			base.Begin(aStream);
			//Color
			aStream.WriteLine("  62");
			aStream.WriteLine(m_CADColor.ToString(CultureInfo.InvariantCulture));
			//Polyline Flag
			aStream.WriteLine("  66");
			// Group 66 set to 1 announces that vertex entities follow.
			aStream.WriteLine("1");
			//XPosition
			aStream.WriteLine("  10");
			aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
			//YPosition
			aStream.WriteLine("  20");
			aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));

			// Flag 70 is written only when closed; open polylines omit it.
			if(m_Closed)
			{
				//Flag
				aStream.WriteLine("  70");
				aStream.WriteLine("1");

			}

            // Group codes 40 and 41 both get LineWeight, so start and end width are always equal.
            aStream.WriteLine(" 40");
            aStream.WriteLine(LineWeight.ToString(CultureInfo.InvariantCulture));

            aStream.WriteLine(" 41");
            aStream.WriteLine(LineWeight.ToString(CultureInfo.InvariantCulture));

            aStream.WriteLine(" 38");
            aStream.WriteLine(Elevation.ToString(CultureInfo.InvariantCulture));

		}

		protected override void End(StreamWriter aStream)
		{
			aStream.WriteLine("  0");
			aStream.WriteLine("SEQEND");
		}

		/// <summary>
		/// Vertices take the polyline's current layer; the LayerName override keeps them in step if
		/// it changes later.
		/// </summary>
		public void AddVertex(DXFVertex aVertex)
		{
			//set the layer name
			aVertex.LayerName = LayerName;
			m_Vertices.Add(aVertex);
		}

		public void AddVertex(double aXPosition, double aYPosition)
		{
			DXFVertex vertex = new DXFVertex(aXPosition, aYPosition, 0);
			//set the layer name
			vertex.LayerName = LayerName;
			m_Vertices.Add(vertex);
		}


		public void AddVertex(double aXPosition, double aYPosition, double aZPosition)
		{
			DXFVertex vertex = new DXFVertex(aXPosition, aYPosition, aZPosition);
			//set the layer name
			vertex.LayerName = LayerName;
			m_Vertices.Add(vertex);
		}

		public override string Name()
		{
			return "POLYLINE";
		}

		public bool Closed
		{
			get
			{
				return m_Closed;
			}

			set
			{
				m_Closed = value;
			}
		}

		public double LineWeight
		{
			get { return m_lineWeight; }
			set { m_lineWeight = value; }
		}


		public double Elevation
		{
			get { return m_elevation; }
			set { m_elevation = value; }
		}


		public int Color
		{
			set { m_CADColor = value; }
			get { return m_CADColor; }
		}

		/// <summary>
		/// this sets the layer name for all child vertices so that
		/// they can be properly written out
		/// </summary>
		public override string LayerName
		{
			get
			{
				return base.LayerName;
			}

			set
			{
				base.LayerName = value;
				//set the layer name for all child vertices

				for(int i = 0; i < m_Vertices.Count; i++)
				{
					((DXFVertex) m_Vertices[i]).LayerName = value;
				}
			}
		}

		//helpers
		protected void WriteVertices(StreamWriter aStream)
		{
			for(int i = 0; i < m_Vertices.Count; i++)
			{
				//	vertex 1
				((DXFVertex)m_Vertices[i]).Write(aStream);
			}
		}
	}
}
