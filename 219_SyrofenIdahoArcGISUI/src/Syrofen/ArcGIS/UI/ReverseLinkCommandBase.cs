// The base of the plug-in's reverse link command (namespace Syrofen.ArcGIS.UI), with only the members its
// callers use. The edit tool's shortcut menu offers it on the one link selected in the host's map; the
// core's domain manager swaps the link's start and stop nodes (and turns its points round), as the
// drawing's reverse does.
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ReverseLinkCommandBase : ParentCommandBase
	{
		protected ReverseLinkCommandBase()
		{
			SetCaptionKey("reverse");
			RequiresProject = true;
		}

		/// <summary>A link whose start or stop node is not known is left as it is.</summary>
		public override void OnClick()
		{
			ElementIdentifier link = FeatureUtil.SelectedElement();
			if (link == null)
				return;
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			ILabeledElementDomainProject project = FeatureUtil.CurrentProject(manager);
			ElementIdentifier[] ends = FeatureUtil.LinkEnds(project.DomainDataSet, link);
			if (ends[0] != null && ends[1] != null)
				manager.DomainManager.ReverseStartStopNodes(link, ends[0], ends[1], project);
		}
	}
}
