/*
 * Form model for flow–headloss curves that stores an element id and builds one
 * FlowHeadlossCurveListViewControlModel from it on first access, then reuses that model.
 */
namespace Syrofen.StormSewer.Application 
{
	using Syrofen.Support.User;
	using Syrofen.Support.Support;

	using Syrofen.Framework.Manager;


	using Syrofen.StormSewer.EditorModel;


	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Application;

	using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;

	using Syrofen.Support.Library;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Drawing.Control.Application;
	public class FlowHeadlossCurveEditorFormModel : SyrofenFormModel
	{
		#region FlowHeadlossCurveEditorFormModel
		/// <summary>
		/// The id only seeds the control model. Changing SelectedElementId after the first read of
		/// FlowHeadlossCurveListViewControlModel does not rebuild it.
		/// </summary>
		public FlowHeadlossCurveEditorFormModel(IApplicationModel applicationModel, int elementID) 
			: base ("FlowHeadlossCurveEditorFormModel", applicationModel)
		{
			SelectedElementId = elementID;
		}

		#endregion FlowHeadlossCurveEditorFormModel

		public int SelectedElementId { get; set; }

		public FlowHeadlossCurveListViewControlModel FlowHeadlossCurveListViewControlModel
		{
			get
			{
				// Created directly from the application model and the id rather than through a
				// factory, and kept in the field for later reads.
				if (m_FlowHeadlossCurveListViewControlModel == null)
				{
					m_FlowHeadlossCurveListViewControlModel = new FlowHeadlossCurveListViewControlModel(ApplicationModel, SelectedElementId);
				}
				return m_FlowHeadlossCurveListViewControlModel;
			}
		}

		private FlowHeadlossCurveListViewControlModel m_FlowHeadlossCurveListViewControlModel;
	}
}
