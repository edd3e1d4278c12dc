using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Application.Tools
{
	/// <summary>
	/// The hydraulic reviewer's form model (its caller is OpenHydraulicReviewerAction): the
	/// reviewer lists the current project's elements, and an element picked in it is handed to the
	/// zoom handler the action gives, which selects the element in the drawing and zooms to it.
	/// </summary>
	public class HydraulicReviewerParentFormModel : SyrofenFormModel
	{
		private readonly ZoomToElementHandler m_zoomToElement;

		public HydraulicReviewerParentFormModel(IApplicationModel aapplicationModel, ZoomToElementHandler azoomToElement)
			: base("HydraulicReviewerParentFormModel", aapplicationModel)
		{
			m_zoomToElement = azoomToElement;
		}

		/// <summary>The project the reviewer was opened on.</summary>
		public IDomainProject Project
		{
			get { return AssociatedProject as IDomainProject; }
		}

		public void ZoomToElement(int aelementID)
		{
			if (m_zoomToElement != null)
			{
				m_zoomToElement(aelementID);
			}
		}
	}
}
