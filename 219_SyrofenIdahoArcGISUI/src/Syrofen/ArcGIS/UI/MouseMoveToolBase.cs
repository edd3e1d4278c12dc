// The base of the plug-in's mouse move tool (namespace Syrofen.ArcGIS.UI); its caller adds only a COM
// identity. While the product follows the mouse over the model (IFeatureManager.DoMouseMove: the contour
// tip window shows the contoured value under the pointer), the GIS core keeps the product's mouse move
// (ArcGISFeatureManager.CurrentMouseMove, in 075) and makes this tool current. As the drawing's mouse move
// interaction does, each move over the map hands the mouse move the point under the pointer in the model's
// coordinates (feet: an SI project's map is in meters); clicks are ignored.
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Mapping.Support;
using Syrofen.Support.Units;

namespace Syrofen.ArcGIS.UI
{
	public abstract class MouseMoveToolBase : ParentCommandBase, ITool
	{
		public virtual void OnMouseMove(int button, int shift, int x, int y)
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			IMouseMove mouseMove = ((ArcGISFeatureManager)manager.LayoutController.FeatureManager).CurrentMouseMove;
			if (mouseMove == null)
				return;
			IPoint point = ToMapPoint(x, y);
			bool si = manager.CurrentProject.IsSI;
			mouseMove.SetLocation(si ? Unit.Feet.ConvertFrom(point.X, Unit.Meters) : point.X, si ? Unit.Feet.ConvertFrom(point.Y, Unit.Meters) : point.Y);
		}

		#region ITool

		int ITool.Cursor { get { return 0; } }
		bool ITool.Deactivate() { return true; }
		bool ITool.OnContextMenu(int x, int y) { return false; }
		void ITool.OnDblClick() { }
		void ITool.OnKeyDown(int keyCode, int shift) { }
		void ITool.OnKeyUp(int keyCode, int shift) { }
		void ITool.OnMouseDown(int button, int shift, int x, int y) { }
		void ITool.OnMouseUp(int button, int shift, int x, int y) { }
		void ITool.Refresh(int hdc) { }

		#endregion ITool
	}
}
