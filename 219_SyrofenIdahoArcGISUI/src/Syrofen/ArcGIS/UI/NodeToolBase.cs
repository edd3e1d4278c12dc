// The base of the plug-in's node placement tools (namespace Syrofen.ArcGIS.UI), with only the members
// the tools use. The host makes the tool current and hands it the map's mouse events; a left click
// lays out a node of the tool's element type there.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Drawing.Resources;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class NodeToolBase : ParentCommandBase, ITool
	{
		protected int m_iElementTypeId;
		protected Cursor m_pCursor;
		protected CursorFactory m_pCursorFactory = new CursorFactory();

		protected NodeToolBase(int elementTypeId)
		{
			m_iElementTypeId = elementTypeId;
			RequiresProject = true;
		}

		/// <summary>The link types that a node placed on them does not split.</summary>
		protected virtual int[] DisallowSplitLinkElementIds { get { return new int[0]; } }

		/// <summary>Whether the node joins links (false for elements that only stand beside the network).</summary>
		protected virtual bool IsConnectiveNode { get { return true; } }

		/// <summary>Whether the node refers to other elements rather than sitting in the network.</summary>
		protected virtual bool IsReferenceNode { get { return false; } }

		public override void OnCreate(object hook)
		{
			m_pMxApplication = hook as IMxApplication;
		}

		#region ITool

		public virtual int Cursor { get { return m_pCursor == null ? 0 : m_pCursor.Handle.ToInt32(); } }

		public virtual bool Deactivate() { return true; }

		public virtual bool OnContextMenu(int x, int y) { return false; }

		public virtual void OnDblClick() { }

		public virtual void OnKeyDown(int keyCode, int shift) { }

		public virtual void OnKeyUp(int keyCode, int shift) { }

		public virtual void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pMxApplication == null)
				return;
			try
			{
				FeatureUtil.LayoutNode(m_iElementTypeId, ToMapPoint(x, y));
			}
			catch (Exception exc)
			{
				MessageBoxLibrary.ShowWarning(exc.Message, string.Empty);
			}
		}

		public virtual void OnMouseMove(int button, int shift, int x, int y) { }

		public virtual void OnMouseUp(int button, int shift, int x, int y) { }

		public virtual void Refresh(int hdc) { }

		#endregion ITool
	}
}
