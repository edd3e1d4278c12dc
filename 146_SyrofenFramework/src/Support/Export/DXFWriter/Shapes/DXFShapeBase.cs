using System.IO;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// Common header for all entities: group 0 with the type name and group 8 with the layer.
	/// </summary>
	public abstract class DXFShapeBase : IDXFElement
	{
		//Data
		protected string m_ShapeName = string.Empty;
		protected double m_XPosition;
		protected double m_YPosition;
		protected double m_ZPosition;
		protected string m_Layer = "0";
		protected string m_Product;

		//contructors
		public DXFShapeBase(double aXPosition, double aYPosition, 
			double aZPosition)
		{
			// Virtual call from the constructor; Name must return a constant that does not depend
			// on subclass fields.
			m_ShapeName = Name();
			m_XPosition = aXPosition;
			m_YPosition = aYPosition;
			m_ZPosition = aZPosition;
		}

		public virtual string LayerName
		{
			get
			{
				return m_Layer;
			}

			set
			{
				m_Layer = value;
			}
		}

		//public methods

		public virtual void Write(StreamWriter aStream)
		{
			Begin(aStream);
			End(aStream);
		}

		//helpers
		protected virtual void Begin(StreamWriter aStream)
		{
			aStream.WriteLine("  0");
			aStream.WriteLine(m_ShapeName);
			//layer name
			aStream.WriteLine("  8");
			DXFUtilities.WriteTextString(aStream, m_Layer);
		}

		protected virtual void End(StreamWriter aStream)
		{
			//vaporware to allow child types to add data
		}

		//method overrides
		public abstract string Name();
	}
}
