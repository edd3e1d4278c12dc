// The base of the plug-in's select tools (namespace Syrofen.ArcGIS.UI), with only the members its
// building callers use. While the GIS core runs a pick for the product, its select tool is current; the
// tool's shortcut menu offers Cancel (a single pick) or Done (a multiple pick); the menu's commands
// (CancelSelectionCommand, DoneSelectionCommand) set the flag, which the tool reads once the menu
// closes, and the tool then ends the core's current pick (ArcGISFeatureManager.CurrentPicker, in 075). A
// tool that selects by rectangle starts a drag where the left button goes down (OnMouseDownMultiSelect);
// the host draws the rectangle as the mouse moves.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Drawing.Resources;

namespace Syrofen.ArcGIS.UI
{
	public abstract class PickToolBase : ParentCommandBase, ITool
	{
		/// <summary>Set by the pick menu's Cancel command: the running pick is to be cancelled.</summary>
		public static bool Cancel { get; set; }

		/// <summary>Set by the pick menu's Done command: the running multiple pick is complete.</summary>
		public static bool Done { get; set; }

		/// <summary>Whether the tool is current in the host (from the host's click on it to its deactivation).</summary>
		protected bool m_InUse;

		/// <summary>The handle of the cursor the host shows over the map while the tool is current (0: the host's).</summary>
		protected int m_cursorHandle;

		/// <summary>The product's pick cursors.</summary>
		protected CursorFactory m_pCursorFactory = new CursorFactory();

		/// <summary>Whether the left button went down on the map and has not come up.</summary>
		protected bool m_bIsMouseDown;

		/// <summary>The map point where the left button went down.</summary>
		protected IPoint m_pPoint;

		/// <summary>The rectangle dragged from m_pPoint; null until the mouse moves with the button down.</summary>
		protected INewEnvelopeFeedback m_pSelFeedback;

		/// <summary>The ProgId of the add command the multiple pick's shortcut menu lists.</summary>
		protected abstract string AddNodeProgId { get; }

		/// <summary>The GIS core's feature manager, which runs the pick.</summary>
		protected ArcGISFeatureManager FeatureManager
		{
			get { return (ArcGISFeatureManager)ApplicationManagerBase.GetInstance().LayoutController.FeatureManager; }
		}

		/// <summary>Ends the core's current pick without a selection; the menu's flag is spent.</summary>
		protected void CancelSelection()
		{
			Cancel = false;
			FeatureManager.CurrentPicker.CancelSelection();
		}

		/// <summary>Ends the core's current multiple pick with what it holds; the menu's flag is spent.</summary>
		protected void DoneSelection()
		{
			Done = false;
			((IArcGISMultiplePick)FeatureManager.CurrentPicker).DoneSelection();
		}

		/// <summary>The left button went down at the window point: a drag may start there.</summary>
		protected void OnMouseDownMultiSelect(int button, int shift, int x, int y)
		{
			if (button != 1)
				return;
			m_bIsMouseDown = true;
			m_pPoint = ToMapPoint(x, y);
		}

		/// <summary>The host makes the tool current.</summary>
		public override void OnClick()
		{
			m_InUse = true;
		}

		#region ITool

		public virtual int Cursor { get { return m_cursorHandle; } }

		public virtual bool Deactivate()
		{
			m_InUse = false;
			return true;
		}

		public virtual bool OnContextMenu(int x, int y) { return false; }

		public virtual void OnDblClick() { }

		public virtual void OnKeyDown(int keyCode, int shift) { }

		public virtual void OnKeyUp(int keyCode, int shift) { }

		public virtual void OnMouseDown(int button, int shift, int x, int y) { }

		/// <summary>With the left button down, the rectangle's other corner follows the mouse.</summary>
		public virtual void OnMouseMove(int button, int shift, int x, int y)
		{
			if (!m_bIsMouseDown || button != 1)
				return;
			if (m_pSelFeedback == null)
			{
				m_pSelFeedback = new NewEnvelopeFeedbackClass { Display = m_pMxApplication.Display };
				m_pSelFeedback.Start(m_pPoint);
			}
			m_pSelFeedback.MoveTo(ToMapPoint(x, y));
		}

		public virtual void OnMouseUp(int button, int shift, int x, int y) { }

		public virtual void Refresh(int hdc) { }

		#endregion ITool
	}
}
