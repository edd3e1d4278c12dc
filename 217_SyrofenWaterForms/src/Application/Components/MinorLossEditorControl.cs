/*
 * Supplies the form model and list-view control model behind the minor loss coefficient editor.
 * The form model stores an element ID and creates the control model with that ID on first access.
 * The control model passes the ID to the list view editor model it builds over the project's minor
 * loss support element manager. Reports go through that editor model's report generator. They are
 * either run directly for a list position or wrapped in a report form model by the graphical
 * application model's report factory. Disposing the form model disposes the control model it
 * created.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Drawing.Control.Application;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Application.Components
{
	public class MinorLossCoefficientEditorFormModel : SyrofenFormModel
	{
		#region Private Fields

		/// <summary>
		/// Created lazily by the property below and released in Dispose; null until first access.
		/// </summary>
		private MinorLossCoefficientListViewControlModel m_controlModelMinorLoss;

		#endregion

		#region Constructors

        public MinorLossCoefficientEditorFormModel(IApplicationModel aapplicationModel, int elementID)
            : base("MinorLossCoefficientEditorFormModel", aapplicationModel)
		{
            SelectedElementId = elementID;
		}
        #endregion

        #region Public Properties

		/// <summary>
		/// Builds the control model on first access with the ID held at that moment, so setting
		/// SelectedElementId afterwards does not change an existing control model.
		/// </summary>
		public MinorLossCoefficientListViewControlModel MinorLossCoefficientListViewControlModel
		{
			get
			{
				if (m_controlModelMinorLoss == null)
				{
					m_controlModelMinorLoss = new MinorLossCoefficientListViewControlModel(DomainApplicationModel, SelectedElementId);
				}

				return m_controlModelMinorLoss;
			}
		}

        public int SelectedElementId { get; set; }

        #endregion

        #region Overridden Member Functions
        
        public override void Dispose()
		{
			if (m_controlModelMinorLoss != null)
			{
				m_controlModelMinorLoss.Dispose();
			}

			// Clearing the field means a later property read creates a fresh control model instead
			// of returning the disposed one.
			m_controlModelMinorLoss = null;
			
            base.Dispose();
		}

		#endregion
	}

    public class MinorLossCoefficientListViewControlModel : WaterListViewControlModelBase, ISynchronizableListViewUserControlModelEx
	{
		#region Constructors
        
        public MinorLossCoefficientListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
            : base("MinorLossCoefficientListViewControlModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }

		#endregion

        #region Overridden Member Functions

        #region ListViewControlModel

        /// <summary>
        /// Runs a report for the single element at the given list position: one generator is added,
        /// the report runs against the current project, and it opens only when RunReport returns
        /// true. The finally block disposes the report model even when running or opening throws.
        /// </summary>
        public override void ShowDetailedReport(int aintPosition)
        {
            ReportGeneratorCollection coll = new ReportGeneratorCollection();
            coll.Add(MinorLossCoefficientListViewEditorModel.NewReportGenerator(MinorLossCoefficientListViewEditorModel.ElementIdAt(aintPosition)));
            XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, coll);
            reportModel.MeasureStringDelegate = this.MeasureStringDelegate;
            try
            {
                if (reportModel.RunReport())
                {
                    reportModel.OpenReport();
                }
            }
            finally
            {
                reportModel.Dispose();
            }
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
        }

        #endregion

        #region ISynchronizableListViewControlModel

        /// <summary>
        /// Four icons are added; only the second uses the synced minor loss icon, and the other
        /// three reuse the plain one.
        /// </summary>
        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            ImageList imagelist = new ImageList();

            imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["minorloss"]);
            imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["minorlosssynced"]);
            imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["minorloss"]);
            imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["minorloss"]);

            return imagelist;
        }

		/// <summary>
		/// Asks the synchronizable element editor model about the element currently held by the
		/// list view editor model.
		/// </summary>
		public override bool IsSupportElementConnected
		{
			get
			{
				return this.SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
			}
		}

		#endregion

		#endregion

		#region Protected Member Functions

		protected override SyrofenFormModel NewReportFormModel()
        {
            return NewReportFormModel(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
        }

        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            IReportModel reportModel;

            // Builds a generic detailed report for the given element over the minor loss support
            // element manager, using this control model's editor model.
            reportModel = ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)SupportElementType.MinorLossCoefficientElementManager, aintElementId, MinorLossCoefficientListViewEditorModel, true, null, null);

            // The title text comes from TextManager with the element label of the editor model
            // filled in.
            return ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "CatalogConduitReportTitle", TextManager.Current["MinorLossReportTitle", MinorLossCoefficientListViewEditorModel.ElementLabel]);

        }

        protected override IListViewEditorModel GetListViewEditorModel()
        {
          // Passes the element ID stored at construction together with the current project's minor
          // loss support element manager, numeric presentation manager and undo manager, plus the
          // application's support element event channel.
          return new MinorLossCoefficientListViewEditorModel(SelectedElementId, DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.MinorLossCoefficientElementManager),
                DomainProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainProject.UndoManager,
                DomainApplicationModel,  DomainProject);

        }

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
			return null;
		}

	    #endregion

		#region Protected Properties

        /// <summary>
        /// Null when the current project does not implement IDomainProject, since it is read with
        /// an as cast.
        /// </summary>
        private IDomainProject DomainProject
        {
            get
            {
                return this.DomainApplicationModel.ProjectManager.CurrentProject as
                                          IDomainProject;
            }
        }

        #endregion

		#region Public Properties

      public MinorLossCoefficientListViewEditorModel MinorLossCoefficientListViewEditorModel
		{
			get
			{
				return (MinorLossCoefficientListViewEditorModel)this.ListViewEditorModel;
			}
		}
		public override string[] StandardEngineeringLibraryTypes
		{
            get
            {
                // A new one-entry array is returned on each read.
                return new string[] { "MinorLossDictionary", };
            }
		}

	    #endregion

        private int SelectedElementId { get; set; }
	}
}
