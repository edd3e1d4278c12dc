using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.Application.SanitaryLoadsControlCenter
{
    /// <summary>
    /// This class extends ControlCenterFormModelBase with sanitary load functionality
    /// </summary>
    public class SanitaryLoadControlCenterFormModel : ControlCenterFormModelBase
    {
		#region Constructors (1)

		/// <summary>
		/// this constructor uses a four parameter base class constructor
		/// </summary>
		/// <param name="aapplicationModel">the application model</param>
		/// <param name="layoutController">the layout controller</param>
		/// <param name="selectedElements">the selected elements</param>
		/// <param name="controlCenterFormType">the type of control center form</param>
		public SanitaryLoadControlCenterFormModel(IApplicationModel aapplicationModel, LayoutControllerBase layoutController, SelectionSetItemCollection selectedElements, Type controlCenterFormType)
			: base("SanitaryLoadControlCenterFormModel", aapplicationModel, layoutController, selectedElements, controlCenterFormType)
        {
        }

        #endregion Constructors 

        #region Methods (9) 

        // Public Methods (7) 

		/// <summary>
		/// this function adds an inflow
		/// </summary>
		/// <param name="progressIndicator">the progressIndicator</param>
		/// <param name="elementTypeID">the elementTypeID</param>
		/// <param name="ids">the ids</param>
		/// <param name="loadDefinition">the loadDefinition</param>
		/// <param name="patternID">the patternID</param>
		/// <param name="baseFlow">the baseFlow</param>
		/// <param name="unitLoadID">the unitLoadID</param>
		/// <param name="unitLoadCount">the unitLoadCount</param>
		public void AddInflows(IProgressIndicator progressIndicator, int elementTypeID, HmIDCollection ids, int loadDefinition, int patternID, double baseFlow, int unitLoadID, double unitLoadCount)
		{
            // Registers one task, then sizes it to one step per id; an empty id list yields a
            // zero-step task.
            progressIndicator.AddTask(TextManager.Current["ICC_AddingLoads"]);
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(ids.Count);

            int lastSuccessfulIndex = -1;
			// Each id is added before the abort check, so the id in progress when abort is
			// requested is still added.
			for(int i=0; i < ids.Count; i++)
			{
				AddInflow(elementTypeID, ids[i], loadDefinition, patternID, baseFlow, unitLoadID, unitLoadCount);

				progressIndicator.IncrementStep();
                // Holds the index of the last id added; it stays -1 only when there were no ids.
                lastSuccessfulIndex = i;
				if (progressIndicator.IsAborted)
				{
					break;
				}
			}

			progressIndicator.EndTask();
			progressIndicator.Done();
            // SafeDispose runs only when at least one load was added; an empty id list leaves
            // state untouched.
            if (lastSuccessfulIndex > -1)
            {
                SafeDispose();
            }
		}

		/// <summary>
		/// this function adds an inflow
		/// </summary>
		/// <param name="elementTypeID">the elementTypeID</param>
		/// <param name="id">the id</param>
		/// <param name="loadDefinition">the loadDefinition</param>
		/// <param name="patternID">the patternID</param>
		/// <param name="baseFlow">the baseFlow</param>
		/// <param name="unitLoadID">the unitLoadID</param>
		/// <param name="unitLoadCount">the unitLoadCount</param>
        public void AddInflow(int elementTypeID, int id, int loadDefinition, int patternID, double baseFlow, int unitLoadID, double unitLoadCount)
		{
			// The value order must match the column order the table model expects: definition,
			// pattern, base flow, unit load, unit load count.
			ControlCenterTableModelFor(elementTypeID).BatchAddNew(id, new object[] { loadDefinition, patternID, baseFlow, unitLoadID, unitLoadCount });
		}

        /// <summary>
        /// This function opens the report for the Sanitary Loads Control Center
        /// </summary>
        /// <param name="elementTypeID">The element type identifier</param>
        /// <param name="tableModel">The table model</param>
        /// <param name="measureStringDelegate">The delegate to measure strings.</param>
        public override void OpenReport(int elementTypeID, ControlCenterTableEditorModelBase tableModel, MeasureStringDelegate measureStringDelegate)
        {
            // Report covers each distinct element id in the table once, even if the table holds
            // several loads for it.
            HmIDCollection ids = tableModel.GetUniqueIds();
            SanitaryLoadsControlCenterReportEditorModel reportEditorModel = new SanitaryLoadsControlCenterReportEditorModel(ids, elementTypeID, DomainDataSet.DomainElementManager(elementTypeID), CurrentNumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.UndoManager, ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject, DomainApplicationModel, false, 0);


            ReportGeneratorCollection reportGenerators = reportEditorModel.NewReport();
            using (XtraGenericReportModel xtraGenericReportModel = new XtraGenericReportModel(((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject, reportGenerators))
            {
                xtraGenericReportModel.MeasureStringDelegate = measureStringDelegate;

                try
                {
                    // The progress form is not referenced again; its constructor ties it to the
                    // report model, and CloseAll in finally closes it.
                    EyeCandyProgressForm form = new EyeCandyProgressForm(xtraGenericReportModel, ApplicationModel.UserInterface.OwnerWindow);

                    // Page breaks are switched off before the report runs.
                    xtraGenericReportModel.UsePageBreak = false;
                    // The report opens only when the run reports success.
                    if (xtraGenericReportModel.RunReport())
                    {
                        xtraGenericReportModel.OpenReport();
                    }
                }
                finally
                {
                    // Runs even if the report throws, so no progress or other managed forms are
                    // left open.
                    FormManager.Current.CloseAll();
                }
            }
        }

		/// <summary>
		/// this function indicates if pattern loading is supported
		/// </summary>
		/// <param name="elementTypeID">the element type id</param>
		/// <returns>true if the pattern loading is supported</returns>
		public override bool SupportsPatternLoad(int elementTypeID)
		{
			// Pattern loading is offered for every element type.
			return true;
		}

        /// <summary>
        /// This function indicates if pressure junctions are supported
        /// </summary>
        public override bool SupportsPressureJunction
        {
            get
            {
                return true;
            }
        }
        // Protected Methods (5) 

        /// <summary>
		/// this function gets the control center table editor model
		/// </summary>
		/// <param name="elementTypeID">the element type id</param>
		/// <returns>the control center table editor model</returns>
		protected override ControlCenterTableEditorModelBase NewControlCenterTableModel(int elementTypeID)
		{
            // Type id 0 gives an empty table with no element type name, backed by a null field
            // list manager.
            if (elementTypeID == 0)
            {
                return new SanitaryLoadControlCenterTableEditorModel(new NullCrossElementFieldListManager(), string.Empty, DomainProject.NumericPresentationManager, 0, new CollectionEventArgs(DomainApplicationModel));
            }

            IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(elementTypeID);

            // Loads are read from the sanitary loading alternative of the active scenario, so
            // switching scenarios changes which rows appear.
            int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId);
            int alternativeId = activeScenario.AlternativeID("SanitaryLoading");
            // "SanitaryLoads" and "SanitaryLoading" must match InflowCollectionName and
            // AlternativeTypeName below.
            ICrossElementFieldListManager elementFieldlist = domainElementManager.CrossElementFieldListManager("SanitaryLoads", "SanitaryLoading", alternativeId, new SortContextCollection(), new FilterContextCollection());
 
            return new SanitaryLoadControlCenterTableEditorModel(elementFieldlist, StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID), DomainProject.NumericPresentationManager, elementTypeID, new CollectionEventArgs(DomainApplicationModel));
			
		}

		/// <summary>
		/// this function gets the inflow element editor form model
		/// </summary>
		/// <param name="elementTypeID">the element type id</param>
		/// <returns>the inflow element editor form model</returns>
		protected override InflowElementEditorFormModel NewInflowElementEditorFormModel(int elementTypeID)
		{
			return new SanitaryLoadElementFormModel(DomainApplicationModel, typeof(SanitaryLoadElementForm), SupportsPatternLoad(elementTypeID));
		}

		/// <summary>
		/// this function gets the new converter
		/// </summary>
		/// <param name="dataSet">the data set</param>
		/// <returns>the new converter</returns>
        protected override HydrographConverter GetNewConverter(Syrofen.Domain.IDomainDataSet dataSet)
		{
            return new SanitaryLoadHydrographConverter(dataSet);
		}
        // Properties (5) 

        /// <summary>
        /// This property gets the name of the Alternative type
        /// </summary>
        protected override string AlternativeTypeName
        {
            // Must match the alternative name used in NewControlCenterTableModel.
            get { return "SanitaryLoading"; }
        }
        /// <summary>
        /// This property gets the inflow collection name
        /// </summary>
        protected override string InflowCollectionName
        {
            get
            {
                return "SanitaryLoads";
            }
        }

        /// <summary>
        /// This property gets the inflow collection count name
        /// </summary>
        protected override string InflowCollectionCountName
        {
            get
            {
                return "SanitaryLoadsCount";
            }
        }

        /// <summary>
        /// This property gets the adding inflows key
        /// </summary>
        protected override string AddingInflowsKey
        {
            get
            {
                // Same text key AddInflows uses for its progress task.
                return "ICC_AddingLoads";
            }
        }
        #endregion Methods 
    }

    #region SanitaryLoadElementFormModel
	/// <summary>
	/// This class is the model for an inflow form.
	/// </summary>
	public class SanitaryLoadElementFormModel : InflowElementEditorFormModel
	{
		#region Constructors (1)

		/// <summary>
		/// This is the constructor for the inflow element editor form model
		/// </summary>
		/// <param name="aapplicationModel">the application model</param>
		/// <param name="elementEditorForm">the element editor form to use</param>
        public SanitaryLoadElementFormModel(IApplicationModel aapplicationModel, Type elementEditorForm, bool supportsPatternLoad)
			: base(aapplicationModel, elementEditorForm, supportsPatternLoad)
        {
        }

		/// <summary>
		/// This method returns an editor model appropriate for the element type.
		/// </summary>
		/// <returns>and editor model</returns>
		protected override InflowElementEditorModelBase NewInflowElementEditorModel()
		{
			// Identifier format and numeric presentation come from the current project at the time
			// the editor model is built.
			return new SanitaryLoadElementEditorModel(DomainApplicationModel, ((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet, ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat, ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager, SupportsPatternLoad);
		}

        #endregion Constructors 
    }
    #endregion SanitaryLoadElementFormModel
}
