using System;
using System.Collections;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public abstract partial class GVFProfileBase
	{
		/// <summary>
		/// Builds the profile's geometry at the given scale (pixels per length unit), before it is
		/// translated onto the pane: the crown (or, for an open channel, the highest water level)
		/// along y = 0, the bed below it, the normal, critical and conjugate depths as dashed lines
		/// and the water surface through the profile's points (distance, depth). The tilt of the
		/// bed is added when the profile is drawn.
		/// </summary>
		protected virtual void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
		{
			double top = Math.Max(m_Height, Math.Max(m_NormalDepth, Math.Max(m_CriticalDepth, m_NormalDepthConjugate)));
			m_FlowLines = new ArrayList();
			Syrofen.Support.NumericalMethods.Point previous = new Syrofen.Support.NumericalMethods.Point();
			if (m_ProfilePoints != null)
			{
				foreach (Syrofen.Support.NumericalMethods.Point point in m_ProfilePoints)
					top = Math.Max(top, point.Y);
				for (int i = 0; i < m_ProfilePoints.Count; i++)
				{
					Syrofen.Support.NumericalMethods.Point point = (Syrofen.Support.NumericalMethods.Point)m_ProfilePoints[i];
					if (i > 0)
						m_FlowLines.Add(new Line((float)previous.X * aScaleHorizontal, (float)(top - previous.Y) * aScaleVertical,
							(float)point.X * aScaleHorizontal, (float)(top - point.Y) * aScaleVertical));
					previous = point;
				}
			}

			float length = (float)m_Length * aScaleHorizontal;
			float bed = (float)top * aScaleVertical;
			m_TopLine = new Line(0, 0, length, 0);
			m_BottomLine = new Line(0, bed, length, bed);
			m_NormalDepthLine = new DashedLine(0, (float)(top - m_NormalDepth) * aScaleVertical, length, (float)(top - m_NormalDepth) * aScaleVertical);
			m_CriticalDepthLine = new DashedLine(0, (float)(top - m_CriticalDepth) * aScaleVertical, length, (float)(top - m_CriticalDepth) * aScaleVertical);
			m_NormalDepthConjugateLine = new DashedLine(0, (float)(top - m_NormalDepthConjugate) * aScaleVertical, length, (float)(top - m_NormalDepthConjugate) * aScaleVertical);
			m_TopMost = 0;
		}
	}
}
