/*
 * Backs the completed pond maker step for one pond maker record: it creates that record's editor
 * model on first use, sends Commit to it and produces the pond maker report. OpenReport finds the
 * pond maker support elements in the current project. It builds a report editor model from them
 * and runs the report behind a progress form. The report opens only when the run succeeds, and all
 * managed forms are closed afterwards.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.PondMaker
{
	public class PondMakerCompletedUserControlModel :
		PondMakerUserControlModelBase
	{
		#region fields
		/// <summary>
		/// Stays null until PondMakerCompletedEditorModel is first read, then holds the same
		/// instance for the life of this model.
		/// </summary>
		private PondMakerCompletedEditorModel m_PondMakerCompletedEditorModel;
        private IPondMakerFactory m_PondMakerFactory;
		#endregion

		#region contructors
        public PondMakerCompletedUserControlModel(IPondMakerFactory pondMakerFactory, int pondMakerId, PondMakerUndoContainer pondMakerContainer, IApplicationModel aapplicationModel)
			: base("PondMakerCompletedUserControlModel", pondMakerId, pondMakerContainer, aapplicationModel)
		{
            m_PondMakerFactory = pondMakerFactory;
		}
		#endregion

		#region overrides
		/// <summary>
		/// This function commits the changes of the edit fields
		/// </summary>
		public override void Commit()
		{
			// Reading the property creates the editor model if no one has used it yet, so Commit
			// still has a target before the UI touches it.
			PondMakerCompletedEditorModel.Commit();
		}
		#endregion

		#region public methods

		/// <summary>
		/// This function opens the report
		/// </summary>
		/// <param name="includeDesignWorksheet"></param>
		/// <param name="includeRoutingWorksheet"></param>
		/// <param name="measureStringDelegate"></param>
		/// <param name="ownerWindow"></param>
		public void OpenReport(bool includeDesignWorksheet, bool includeRoutingWorksheet, MeasureStringDelegate measureStringDelegate, object ownerWindow, PondMakerOutletStructureAdditionalSeriesData outletStructureSeriesData, PondMakerOutletStructureAdditionalSeriesData outletDesignData, ITableEditorModel pondMakerDesignWorkshset, ITableEditorModel pondMakerRoutingWorkshset)
		{
		    int pondMakerId = PondMakerId;
		    // The current project is cast to IDomainProject to reach its data set, where the pond
		    // maker support element manager is stored.
		    IDomainDataSet dataSet = (AppModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            ISupportElementManager pondMakerManager = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            PondMakerReportEditorModel pondMakerReportEditorModel = new PondMakerReportEditorModel(pondMakerId, PondMakerFactory, pondMakerManager, base.CurrentNumericPresentationManager, base.DomainApplicationModel, outletStructureSeriesData, outletDesignData);

            // The using block disposes the report model once the report has run and, when the run
            // succeeds, opened.
            using (IReportModel reportModel = pondMakerReportEditorModel.NewReportModel(includeDesignWorksheet, includeRoutingWorksheet, pondMakerDesignWorkshset, pondMakerRoutingWorkshset)) 
            {
                ((XtraReportModelBase)reportModel).MeasureStringDelegate = measureStringDelegate;

                EyeCandyProgressForm pcpf = new EyeCandyProgressForm(reportModel, ownerWindow);

                try
                {
                    // OpenReport is called only when RunReport returns true, so a run that fails
                    // or returns false shows nothing.
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    // This sits in finally, so the managed forms, including the progress form
                    // created above, close even when running or opening the report throws.
                    FormManager.Current.CloseAll();
                }
            }

			
		}

		#endregion

		#region public properties
		/// <summary>
		/// This property gets the Pond Maker Completed editor model
		/// </summary>
		public PondMakerCompletedEditorModel PondMakerCompletedEditorModel
		{
			get
			{
				// The editor model is built with the pond maker support element manager from the
				// project's data set, the numeric presentation manager and the undo manager from
				// the base class.
				if (m_PondMakerCompletedEditorModel == null)
				{
					m_PondMakerCompletedEditorModel = new PondMakerCompletedEditorModel(PondMakerFactory, PondMakerId, DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker), DomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, PondMakerUndoManager, DomainProject, ApplicationModel);
				}

				return m_PondMakerCompletedEditorModel;
			}
		}

		/// <summary>
		/// This property returns the domain application model
		/// </summary>
		public IDomainApplicationModel AppModel
		{
			get
			{
				// AppModel returns the same object as DomainApplicationModel, so both names reach
				// one model.
				return DomainApplicationModel;
			}
		}
        #endregion

        #region privateproperties
        /// <summary>
        /// This property returns a pond maker factory
        /// </summary>
        private IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_PondMakerFactory;
            }
        }
        #endregion
    }
}
