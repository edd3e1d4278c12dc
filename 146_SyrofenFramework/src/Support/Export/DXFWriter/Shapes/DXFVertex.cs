using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Shapes
{
	/// <summary>
	/// VERTEX entity of a polyline; unlike other shapes it also writes Z under group code 30.
	/// </summary>
	public class DXFVertex : DXFShapeBase
	{
		//contructors
		public DXFVertex(double aXPosition, double aYPosition, double aZPosition)
			: base(aXPosition, aYPosition, aZPosition)
		{
		}
		
		//method overrides
		public override string Name()
		{
			return "VERTEX";
		}

		protected override void Begin(StreamWriter aStream)
		{
			base.Begin(aStream);
			//XPosition
			aStream.WriteLine("  10");
			aStream.WriteLine(m_XPosition.ToString(CultureInfo.InvariantCulture));
			//YPosition
			aStream.WriteLine("  20");
			aStream.WriteLine(m_YPosition.ToString(CultureInfo.InvariantCulture));
			//ZPosition
			aStream.WriteLine("  30");
			aStream.WriteLine(m_ZPosition.ToString(CultureInfo.InvariantCulture));
		}
	}
}
