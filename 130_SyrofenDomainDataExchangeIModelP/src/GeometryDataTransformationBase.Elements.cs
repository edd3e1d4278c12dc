using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	// The half of GeometryDataTransformationBase that builds the design-file elements: units and
	// level of the active model, and the line strings, shapes, links and nodes that the
	// transformations hand to the exporter target.
	public abstract partial class GeometryDataTransformationBase : IDisposable
	{
		/// <summary>
		/// The data set's storage units are the design file's master units (the seed is chosen by
		/// the model's length unit), so a storage value becomes UORs by the UORs per master unit.
		/// </summary>
		private void InitializeConversionFactor()
		{
			m_masterConversionFactor = Module1.mdlModelRef_getUorPerMaster();
			m_storageConversionFactor = Module1.mdlModelRef_getUorPerStorage();
			m_drawingConversionFactor = m_masterConversionFactor;
		}

		private void InitializeLevel()
		{
			m_levelID = Module1.mdlLevel_getActive();
		}

		public virtual void Dispose()
		{
		}

		protected IntPtr OnLevel(IntPtr element)
		{
			Module1.mdlElement_setLevel(element, LevelId);
			return element;
		}

		protected IntPtr NewLineString(GeometryPoint[] pnts, double[] zValues, int elementId)
		{
			double[] xs = new double[pnts.Length];
			double[] ys = new double[pnts.Length];
			for (int i = 0; i < pnts.Length; i++)
			{
				xs[i] = pnts[i].X;
				ys[i] = pnts[i].Y;
			}
			return OnLevel(Module1.mdlLineString_create(xs, ys, zValues));
		}

		/// <summary>
		/// One ring gives a shape; several give a group of shapes (the first the outline, the
		/// others its holes).
		/// </summary>
		protected IntPtr NewPolygon(GeometryPoint[][] rings, double elevation, int elementId)
		{
			List<IntPtr> shapes = new List<IntPtr>(rings.Length);
			foreach (GeometryPoint[] ring in rings)
			{
				double[] xs = new double[ring.Length];
				double[] ys = new double[ring.Length];
				double[] zs = new double[ring.Length];
				for (int i = 0; i < ring.Length; i++)
				{
					xs[i] = ring[i].X;
					ys[i] = ring[i].Y;
					zs[i] = elevation;
				}
				shapes.Add(OnLevel(Module1.mdlShape_create(xs, ys, zs)));
			}
			if (shapes.Count == 1)
			{
				return shapes[0];
			}
			return OnLevel(Module1.mdlCell_create("GroupedHole", shapes));
		}

		/// <summary>
		/// A link drawn as one cylinder of the given diameter per segment, grouped when there are
		/// several segments.
		/// </summary>
		protected virtual IntPtr New3DLink(GeometryPoint[] pnts, double[] zValues, double diameter)
		{
			double radius = diameter * 0.5;
			List<IntPtr> cones = new List<IntPtr>();
			for (int i = 1; i < pnts.Length; i++)
			{
				cones.Add(OnLevel(Module1.mdlCone_create(radius, radius,
					new double[] { pnts[i - 1].X, pnts[i - 1].Y, zValues[i - 1] },
					new double[] { pnts[i].X, pnts[i].Y, zValues[i] })));
			}
			if (cones.Count == 1)
			{
				return cones[0];
			}
			return OnLevel(Module1.mdlCell_create(String.Empty, cones));
		}
	}
}
