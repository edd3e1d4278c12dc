// The base of the plug-in's polygon placement tools (namespace Syrofen.ArcGIS.UI), with only the members
// the tools and the sketch's Done and Delete commands use. Each left click adds a vertex to the sketch;
// the sketch's shortcut menu finishes it (DonePolygonCommand, from three vertices on), laying out a
// polygon element of the tool's type through the core's domain manager, or discards it
// (DeletePolygonCommand). One sketch is open at a time, so the commands reach it through the class.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.ArcGIS.UI
{
	public abstract class PolygonToolBase : NodeToolBase
	{
		private static PolygonToolBase s_sketchTool;
		private readonly List<IPoint> m_sketch = new List<IPoint>();
		protected bool m_bInSketch;

		protected PolygonToolBase(int elementTypeId)
			: base(elementTypeId)
		{
		}

		/// <summary>The number of vertices of the open sketch; 0 without one.</summary>
		public static int PointCount
		{
			get { return s_sketchTool == null ? 0 : s_sketchTool.m_sketch.Count; }
		}

		/// <summary>Lays out the open sketch as a polygon element of its tool's type and ends the sketch.</summary>
		public static void FinishSketch()
		{
			PolygonToolBase tool = s_sketchTool;
			if (tool == null)
				return;
			try
			{
				FeatureUtil.LayoutPolygon(tool.m_iElementTypeId, tool.m_sketch.ToArray());
			}
			catch (Exception exc)
			{
				MessageBoxLibrary.ShowWarning(exc.Message, string.Empty);
			}
			finally
			{
				tool.EndSketch();
			}
		}

		/// <summary>Discards the open sketch.</summary>
		public static void DeleteSketch()
		{
			if (s_sketchTool != null)
				s_sketchTool.EndSketch();
		}

		public override void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pMxApplication == null)
				return;
			if (s_sketchTool != this)
			{
				DeleteSketch();
				s_sketchTool = this;
			}
			m_sketch.Add(ToMapPoint(x, y));
			m_bInSketch = true;
		}

		public override void OnKeyDown(int keyCode, int shift)
		{
			if (keyCode == (int)Keys.Escape)
				EndSketch();
		}

		public override bool Deactivate()
		{
			EndSketch();
			return true;
		}

		private void EndSketch()
		{
			m_sketch.Clear();
			m_bInSketch = false;
			if (s_sketchTool == this)
				s_sketchTool = null;
		}
	}
}
