// The base of the plug-in's merge nodes in close proximity command (namespace Syrofen.ArcGIS.UI),
// with only the members its callers use. On the one node selected in the host's map it opens the
// core's merge tool (146's MergeNodesInCloseProximityTool), as the drawing's shortcut menu does; the
// product says which element types it is enabled for.
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class MergeNodesInCloseProximityCommandBase : ParentCommandBase
	{
		protected MergeNodesInCloseProximityCommandBase()
		{
			SetCaptionKey("MergeNodesInCloseProximity");
			RequiresProject = true;
		}

		/// <summary>Whether the command is enabled for elements of the domain element type (the selected element's type or one it derives from).</summary>
		protected abstract bool EnableForDomainElementType(int elementTypeId);

		public override bool Enabled
		{
			get
			{
				ElementIdentifier node = base.Enabled ? FeatureUtil.SelectedElement() : null;
				if (node == null)
					return false;
				IDomainDataSetType types = FeatureUtil.CurrentProject(ApplicationManagerBase.GetInstance()).DomainDataSet.DomainDataSetType();
				for (int typeId = node.ElementTypeID; typeId > 0; typeId = types.DomainElementType(typeId).ParentID)
				{
					if (EnableForDomainElementType(typeId))
						return true;
				}
				return false;
			}
		}

		public override void OnClick()
		{
			ElementIdentifier node = FeatureUtil.SelectedElement();
			if (node != null)
				ExecuteCommand(CommandType.MergeNodesInCloseProximityTool, node);
		}
	}
}
