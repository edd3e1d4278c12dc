/*
 * Form model that pairs a zoom center model manager with an editor model built on it. The
 * constructor creates both, and Dispose releases the editor model before the base.
 */
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Maps.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
	public class ZoomCenterFormModel : SyrofenFormModel
	{
		public ZoomCenterFormModel(IApplicationModel applicationModel) 
			: base("zoomCenterFormModel", applicationModel)
		{
			// The manager must exist first because the editor model is constructed around it.
			m_modelManager = NewZoomCenterModelManager();
			m_editorModel = NewZoomCenterEditorModel(m_modelManager);
		}

		public Adapting.ZoomCenterModelManager ZoomCenterModelManager
		{
			get { return m_modelManager; }
		}

		public Adapting.ZoomCenterEditorModel ZoomCenterEditorModel 
		{
			get{return m_editorModel;}
		}

		public override void Dispose()
		{
			// Disposes the editor model before the base class is disposed.
			ZoomCenterEditorModel.Dispose();
			base.Dispose();
		}



		private ZoomCenterEditorModel NewZoomCenterEditorModel(ZoomCenterModelManager manager)
		{
			// Uses the numeric presentation manager of the project that is current when this form
			// model is constructed.
			var ecemodel = new ZoomCenterEditorModel("ZoomCenter", manager,
													ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);

			return ecemodel;
		}

		private ZoomCenterModelManager NewZoomCenterModelManager()
		{
			var mm =  new ZoomCenterModelManager();
			return mm;
		}

		private ZoomCenterModelManager m_modelManager;
		private ZoomCenterEditorModel m_editorModel;
	}
}
