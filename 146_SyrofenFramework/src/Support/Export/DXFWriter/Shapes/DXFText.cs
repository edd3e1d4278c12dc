using System;
using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// Single-line TEXT entity; line breaks are replaced with spaces because it cannot hold more
	/// than one line.
	/// </summary>
	public class DXFText : DXFShapeBase
	{
		//members
		protected double m_Scale = 1.0;
		protected string m_TextString;
		protected int m_Justification;
		/// <summary>
		/// Vertical justification defaults to 1 while horizontal defaults to 0.
		/// </summary>
		protected int m_VerticalJustification = 1;
		protected int m_CADColor;
		protected double m_RotationalAngle;

		//contructors
		public DXFText(string aTextString, double aXPosition, double aYPosition, double aRotationalAngle) :
            this(aTextString, aXPosition, aYPosition, aRotationalAngle, "0", 256)
		{
		}

		public DXFText(string aTextString, double aXPosition, double aYPosition, double aRotationalAngle,
			string aLayer, int aCADColor) : base(aXPosition, aYPosition, 0)
		{
			m_TextString = FixupString(aTextString);
			m_RotationalAngle = aRotationalAngle;
			m_Layer = aLayer;
			m_CADColor = aCADColor;
		}

		//method overrides
		public override void Write(StreamWriter aStream)
		{
			Begin(aStream);
			End(aStream);
		}

		protected override void Begin(StreamWriter aStream)
		{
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
			//Scale
			aStream.WriteLine("  40");
			// m_Scale goes under group code 40, so it is written as the text height.
			aStream.WriteLine(m_Scale.ToString(CultureInfo.InvariantCulture));
			//RotationalAngle
			aStream.WriteLine("  50");
			aStream.WriteLine(m_RotationalAngle.ToString(CultureInfo.InvariantCulture));
			//Horizontal Justification
			aStream.WriteLine("  72");
			aStream.WriteLine(m_Justification.ToString(CultureInfo.InvariantCulture));
			//Vertcial Justification
			aStream.WriteLine("  73");
			aStream.WriteLine(m_VerticalJustification.ToString(CultureInfo.InvariantCulture));
			//justification Point  
			aStream.WriteLine("  11");
			aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
			aStream.WriteLine("  21");
			aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));
			aStream.WriteLine("  1");
			DXFUtilities.WriteTextString(aStream, m_TextString);

		}

		protected override void End(StreamWriter aStream)
		{
			//vaporware to allow child types to add data
		}

		public override string Name()
		{
			return "TEXT";
		}

		//properties

		public double Scale
		{
			get
			{
				return m_Scale;
			}

			set
			{
				m_Scale = value;
			}
		}

		public int Justification
		{
			get
			{
				return m_Justification;
			}

			set
			{
				m_Justification = value;
			}
		}

		public int VerticalJustification
		{
			get
			{
				return m_VerticalJustification;
			}

			set
			{
				m_VerticalJustification = value;
			}
		}

		public int Color
		{
			set
			{
				m_CADColor = value;
			}
			get
			{
				return m_CADColor;
			}
		}

        private string FixupString(string text)
        {
            // Only the "\r\n" pair is replaced; a lone "\n" or "\r" is left in the text. A null
            // string throws here.
            return text.Replace("\r\n", " ");
        }

	}
}
