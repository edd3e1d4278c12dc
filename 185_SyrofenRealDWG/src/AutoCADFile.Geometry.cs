using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.RealDWG
{
	// The point and part geometry of the current record, which the model builder (177) and the terrain
	// extractor (211) read; wrappers in the style of CS_BuzzsawFileWrapper.cs.
	public partial class AutoCADFile
	{
		/// Wrapper for native calls:
		///   double AutoCADFileNative.getPointX(); double AutoCADFileNative.getPointY();
		public unsafe GeometryPoint GetPointLocation()
		{
			return new GeometryPoint(CS_tmpMethods.AutoCADFileNative_getPointX(m_AutoCADFileNative), CS_tmpMethods.AutoCADFileNative_getPointY(m_AutoCADFileNative));
		}

		/// Wrapper for native calls:
		///   int AutoCADFileNative.getPartPointCount(int part);
		///   double AutoCADFileNative.getPartPointX(int part, int index); ...getPartPointY(...);
		/// Returns the points (GeometryPoint) of one part of the current record, or null where it has no such part.
		public unsafe ArrayList GetPartData( int index )
		{
			int count = CS_tmpMethods.AutoCADFileNative_getPartPointCount(m_AutoCADFileNative, index);
			if (count < 0)
			{
				return null;
			}
			ArrayList points = new ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				points.Add(new GeometryPoint(CS_tmpMethods.AutoCADFileNative_getPartPointX(m_AutoCADFileNative, index, i), CS_tmpMethods.AutoCADFileNative_getPartPointY(m_AutoCADFileNative, index, i)));
			}
			return points;
		}
	}
}
