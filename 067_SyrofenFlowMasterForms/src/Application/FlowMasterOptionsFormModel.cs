/*
 * Holds the two option-page models of the options dialog, each made from the application model on
 * first read and kept for as long as this form model lives.
 */
using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// Form model of the options dialog (Tools Options): the units of the current project and the
	/// ProjectWise options.
	/// </summary>
	public class FlowMasterOptionsFormModel : SyrofenFormModel
	{
		private FlexUnitsOptionsUserControlModel m_flexUnitsOptionsUserControlModel;
		private ProjectWiseOptionsControlModel m_projectWiseOptionsControlModel;

		public FlowMasterOptionsFormModel(IApplicationModel aapplicationModel)
			: base("FlowMasterOptionsFormModel", aapplicationModel)
		{
		}

		public FlexUnitsOptionsUserControlModel FlexUnitsOptionsUserControlModel
		{
			get
			{
				// Made on first read only; later reads return the same instance, so changes made
				// through it stay visible to every caller of this form model.
				if (m_flexUnitsOptionsUserControlModel == null)
					m_flexUnitsOptionsUserControlModel = new FlexUnitsOptionsUserControlModel(ApplicationModel);
				return m_flexUnitsOptionsUserControlModel;
			}
		}

		public ProjectWiseOptionsControlModel ProjectWiseOptionsControlModel
		{
			get
			{
				// Same lazy pattern as the units page: one instance per form model, built from the
				// application model the form model was given.
				if (m_projectWiseOptionsControlModel == null)
					m_projectWiseOptionsControlModel = new ProjectWiseOptionsControlModel(ApplicationModel);
				return m_projectWiseOptionsControlModel;
			}
		}
	}
}
