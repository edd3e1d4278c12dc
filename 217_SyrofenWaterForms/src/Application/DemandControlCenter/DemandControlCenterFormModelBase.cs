/*
 * Backs a demand-editing window with one lazily built table editor model for each of junctions,
 * hydrants, tanks and surge tanks, created through abstract factories that derived classes supply.
 * The tables are filtered by query results, selection sets or the current map selection, always
 * reduced to ids of the table's own element type. Bulk demand entry walks a list of ids with
 * progress reporting, then drops the cached tables so that the next access rebuilds them. Some
 * state is shared between calls. The element type stored by NewMultiPickAssistWithQueriesFormModel
 * drives multi-select and AddDemand, and the selection snapshot taken by HasCurrentSelection
 * drives FilterOnSelection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using Syrofen.Drawing.Control;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Application;


namespace Syrofen.Water.Forms.Application.DemandControlCenter
{
	/// <summary>
	/// Derived classes decide whether this works as a demand or a unit-demand center, and build the
	/// concrete table, demand element and cross-element models.
	/// </summary>
	public abstract class DemandControlCenterFormModelBase : SyrofenFormModel
	{
		private IFeatureManager m_featureManager = null;
		private LayoutControllerBase m_layoutController;
		private DemandControlCenterTableEditorModelBase m_tableModelJunction = null;
		private DemandControlCenterTableEditorModelBase m_tableModelHydrants = null;
		private DemandControlCenterTableEditorModelBase m_tableModelTanks = null;
		private DemandControlCenterTableEditorModelBase m_tableModelSurgeTanks = null;
		private DemandElementFormModel m_formModelDemandElement = null;

		/// <summary>
		/// Element type stored by NewMultiPickAssistWithQueriesFormModel. NewMultipleSelect, the
		/// multi-pick form and the protected AddDemand dispatch all read it.
		/// </summary>
		private int m_intDomainElementTypeID = 0;
		private IMultipleSelectEx m_multipleSelect = null;
		/// <summary>
		/// Snapshot of the map selection taken by HasCurrentSelection. FilterOnSelection prefers it
		/// over the live selection.
		/// </summary>
		private ElementIdentifier[] m_originalSelection = null;
		private DomainQueryElement m_junctionQuery = null;
		private DomainQueryElement m_hydrantQuery = null;
		private DomainQueryElement m_tankQuery = null;
		private DomainQueryElement m_surgeTankQuery = null;
		/// <summary>
		/// User interface saved by SetOwnerWindow so that ResetOwnerWindow can put it back.
		/// </summary>
		private IUserInterface m_ownerWindow = null;
		private IParentFormUIModel m_parentFormUIModel = null;

		#region Abstract Methods
		/// <summary>
		/// Picks the progress text in AddDemands(progressIndicator, domainElementTypeId).
		/// </summary>
		public abstract bool IsDemandControlCenter{get;}
		protected abstract DemandElementFormModel NewDemandElementFormModel();
		protected abstract DemandControlCenterTableEditorModelBase NewDemandControlCenterTableEditorModel(int domainElementTypeId);
		protected abstract ICrossElementFieldListManager  NewCrossElementDemandsManager(int domainElementTypeId);
		protected abstract void AddDemand(int id, int domainElementTypeId);
		/// <summary>
		/// Name of the field whose value 0 selects elements with no entries; it builds the SQL in
		/// AddDemands.
		/// </summary>
		protected abstract string CollectionCountFieldName { get; }
		protected abstract string CollectionCountAlternativeTypeName { get; }
		#endregion

		/// <summary>
		/// The feature manager is read from layoutController here, so layoutController must not be
		/// null.
		/// </summary>
		public DemandControlCenterFormModelBase(string name, IApplicationModel aapplicationModel,
			LayoutControllerBase layoutController, IParentFormUIModel parentFormUIModel)
			: base(name, aapplicationModel)
		{
			this.m_featureManager = layoutController.FeatureManager;
			this.m_layoutController = layoutController;
			this.m_parentFormUIModel = parentFormUIModel;
		}

		/// <summary>
		/// Calls SyrofenFormModel.Begin directly, so any override of Begin in a derived class is
		/// skipped.
		/// </summary>
		public void Restart()
		{
			base.Begin();
		}

		#region BaseClass Overrides
		public override void Begin()
		{
			base.Begin();
		}

		public override void Cancel()
		{
			base.Cancel();
		}

		/// <summary>
		/// The project is marked dirty before the base Ok runs, so edits from this form count as
		/// unsaved project changes.
		/// </summary>
		public override void Ok()
		{
			this.DirtyTheProject();
			base.Ok();
		}

		public override void End()
		{
			base.End();
		}
		#endregion

		#region Structural models

		/// <summary>
		/// Type id 0 produces a table model that is not tied to any of the four element types
		/// handled here.
		/// </summary>
		public ITableEditorModel NewEmptyTableModel()
		{
			return this.NewDemandControlCenterTableEditorModel(0);
		}

		#endregion

        /// <summary>
        /// Releases the four cached tables and the demand element model, and nulls each field,
        /// before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            if(m_tableModelJunction != null)
                m_tableModelJunction.Dispose();
            m_tableModelJunction = null;
            if (m_tableModelHydrants != null)
                m_tableModelHydrants.Dispose();
            m_tableModelHydrants = null;
            if (m_tableModelTanks != null)
                m_tableModelTanks.Dispose();
            m_tableModelTanks = null;
            if (m_tableModelSurgeTanks != null)
                m_tableModelSurgeTanks.Dispose();
            m_tableModelSurgeTanks = null;
            if (m_formModelDemandElement != null)
                m_formModelDemandElement.Dispose();
            m_formModelDemandElement = null;
            base.Dispose();
        }

		#region QueryBuilder

		/// <summary>
		/// Always hides the alternative filter and runs against the active scenario of the current
		/// project.
		/// </summary>
		public QueryBuilderFormModel NewQueryBuilderFormModel(DomainQueryElement query)
		{
            return new QueryBuilderFormModel(query,      //query
                false,  //showAlternativeFilter
            ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject,   //project
            (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID);    //activeScenarioId
		}

		/// <summary>
		/// Hydrant, tank and surge tank map to their cached query objects, and junction and
		/// AnalysisZ share the junction query. Any other type gets a new query that carries only
		/// that type id.
		/// </summary>
		public QueryBuilderFormModel NewQueryBuilderFormModel(int elementTypeID)
		{
            DomainQueryElement query = new DomainQueryElement();
            switch (elementTypeID)
            {
                case (int)DomainElementType.IdahoHydrantElementManager:
                    query = HydrantQueryElement;
                    break;
                case (int)DomainElementType.IdahoTankElementManager:
                    query = TankQueryElement;
                    break;
                case (int)DomainElementType.SurgeTank:
                    query = SurgeTankQueryElement;
                    break;
                case (int)DomainElementType.IdahoJunctionElementManager:
                case (int)DomainElementType.AnalysisZ:
                    query = JunctionQueryElement;
                    break;
                default:
                    query.DomainElementTypeId = elementTypeID;
                    break;
            }


            return new QueryBuilderFormModel(query,      //query
                false,  //showAlternativeFilter
            ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject,   //project
            (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID);    //activeScenarioId
		}

        /// <summary>
        /// Runs the query against the current project. Any exception is turned into an error
        /// message, and when a message is present the table is left unchanged.
        /// </summary>
        public void ExecuteQuery(DemandControlCenterTableEditorModelBase tableModel, DomainQueryElement query)
        {
            string errorMessage = string.Empty;
            HmIDCollection ids = null;

            try
            {
                try
                {
                    ids = query.Execute(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                                        ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, null, out errorMessage);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
                if (errorMessage == string.Empty)
                {
                    // The ids are copied so that the collection passed to the table model is not
                    // the one disposed in the finally block.
                    HmIDCollection ids2 = new HmIDCollection(ids.Count);
                    for (int i = 0; i < ids.Count; i++)
                        ids2.Add(ids[i]);
                    if(ids2.Count == 0)
                        ids2.Add(0); //zero id will result in zero rows, as the value has to exist

                    tableModel.FilterOnSelection(ids2);
                }
            }
            finally
            {
                if (ids != null)
                    ((IDisposable)ids).Dispose();
            }
        }
		#endregion

		#region Report
		/// <summary>
		/// Builds an XtraReports report for the table under the active scenario. The scenario
		/// summary keeps only the ElementID, Label, Notes and Demandalternative fields.
		/// </summary>
		public void OpenReport(DemandControlCenterTableEditorModelBase tableModel, MeasureStringDelegate measureStringDelegate, object owner)
		{
			IReportGenerator generator = new XtraReportGenerator(StandardDomainElementTypeName.GetStandardDomainElementTypeName(tableModel.ElementTypeID),
				TextManager.Current["DCC_Report", tableModel.TableLabel], (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
			generator.ScenarioSummarySection = ((GraphicalApplicationModel)this.ApplicationModel).ReportSectionFactory.NewScenarioSummarySection(generator);
            HmIDCollection indexList = new HmIDCollection();
			// Walks the field list from the end, so indexList receives the indices of fields to
			// drop in descending order.
			for (int i = generator.ScenarioSummarySection.FieldDefinitions.Count - 1; i > -1; i--)
			{
				string value = ((IFieldDefinition)generator.ScenarioSummarySection.FieldDefinitions[i]).Name;
				if (!value.Equals("ElementID") &&
					!value.Equals("Label") &&
					!value.Equals("Notes") &&
					!value.Equals("Demandalternative"))
				{
					indexList.Add(i);
				}
			}
			// Sorting makes the order ascending, and the loop below then removes from the highest
			// index down so that earlier removals do not shift later ones. Example: fields
			// [ElementID, A, Label, B] collect 3 and 1, sort to [1, 3], remove 3 then 1, and leave
			// ElementID and Label.
			indexList.Sort();
            for (int j = indexList.Count - 1; j > -1; j--)
            {
                generator.ScenarioSummarySection.FieldDefinitions.RemoveAt(indexList[j]);
            }
			// The table model itself is the data source of the single report section, titled with
			// the table label.
			ITableReportSection section = new XtraReportCollectionSection(tableModel.Name, TextManager.Current["DCC_Report", tableModel.TableLabel],
				generator, tableModel);
			section.AddPageBreak = false;
			section.DisplayGroupHeader = false;
			section.UseBorders = true;
			section.UseColumnWidthInCharacters = true;
			section.UseGroupHeader = false;
			section.WrapTable = true;
			generator.ReportSections.Add(section);

			ReportGeneratorCollection xtragenerator = new ReportGeneratorCollection();
			xtragenerator.Add(generator);
			using (XtraGenericReportModel m = new XtraGenericReportModel(ProjectApplicationModel.ProjectManager.CurrentProject, xtragenerator))
			{
				m.MeasureStringDelegate = measureStringDelegate;
				try
				{
					// The progress form is tied to the report model and owner. The finally block
					// closes every form the form manager holds, even if the report fails.
					EyeCandyProgressForm progressForm = new EyeCandyProgressForm(m, owner);
					if (m.RunReport())
					{
						m.OpenReport();
					}
				}
				finally
				{
					Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
				}
			}
		}

		#endregion

		#region Manager

		public void DirtyTheProject()
		{
			(ProjectApplicationModel.ProjectManager.CurrentProject as ProjectBase).MakeDirty();
		}

		/// <summary>
		/// Negative ids are ignored. Otherwise the element's type is looked up and the map is
		/// centered on it with a factor of 1.0.
		/// </summary>
		public void ZoomIn(int id)
		{
			if (id < 0)
				return;
			IDomainDataSet dds = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
			int domainType = dds.DomainElementTypeID(id);
			FeatureManager.CenterOn(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, domainType, id, 1.0);
		}

		/// <summary>
		/// Adds the same demand values to every id, one progress step each. It goes through the
		/// protected AddDemand, which dispatches on the type stored by
		/// NewMultiPickAssistWithQueriesFormModel.
		/// </summary>
		public void AddDemands(IProgressIndicator progressIndicator, HmIDCollection ids,
			double demand, int patternID, double unitDemand, int unitLoadID)
		{
			progressIndicator.AddTask(TextManager.Current["DCC_AddingDemand"]);
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(ids.Count);
			int lastIndex = -1;
			for (int i = 0; i < ids.Count; i++)
			{
				AddDemand(ids[i], demand, patternID, unitDemand, unitLoadID);
				progressIndicator.IncrementStep();
				lastIndex = i;
				// An abort is checked after the current id is processed, so the element that was
				// being handled still receives its demand.
				if (progressIndicator.IsAborted)
					break;
			}
			progressIndicator.EndTask();
			progressIndicator.Done();
			// The cached table models are disposed only when at least one id was processed. An
			// empty id list leaves them in place.
			if (lastIndex > -1)
				SafeDispose();
		}
        /// <summary>
        /// Uses two progress tasks: first it queries the ids of elements of the given type whose
        /// collection count field is 0, then it adds a demand to each through the abstract
        /// AddDemand.
        /// </summary>
        public void AddDemands(IProgressIndicator progressIndicator, int domainElementTypeId)
        {
            progressIndicator.AddTask(TextManager.Current["DCC_RetrievingElementIds",
				TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId)],
				IsDemandControlCenter ? TextManager.Current["DCC_ProcessingDemands"] : TextManager.Current["DCC_ProcessUnitDemands"]]);
            progressIndicator.AddTask(TextManager.Current["DCC_AddingDemand"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);

			IDomainDataSet domainDataSet = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
			IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(domainElementTypeId);
			DomainQueryElement query = new DomainQueryElement();
			query.DomainElementTypeId = domainElementTypeId;
			// Example: if CollectionCountFieldName is "Count", the SQL is "Count = 0", which
			// selects elements that have no entries yet.
			query.SQLStatement = CollectionCountFieldName + " = 0";
			string errormessage = null;
			HmIDCollection ids = query.Execute(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject,
										(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).NumericPresentationManager, null, out errormessage);
			progressIndicator.IncrementStep();
			progressIndicator.EndTask();

			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(ids.Count);
			int lastIndex = -1;
			for (int i = 0; i < ids.Count; i++)
			{
				AddDemand(ids[i], domainElementTypeId);
				progressIndicator.IncrementStep();
				lastIndex = i;
				if (progressIndicator.IsAborted)
					break;
			}
			// The id collection is released before the progress ends. The tables are then dropped,
			// as in the other overload, if anything was added.
			DisposeLibrary.SafeDispose(ref ids);
			progressIndicator.EndTask();
			progressIndicator.Done();
			if (lastIndex > -1)
				SafeDispose();
        }
		#endregion

		#region Selection Set Element Editor Model

		public SelectionSetElementEditorModel NewSelectionSetElementEditorModel()
		{
			IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			return new SelectionSetElementEditorModel(null, project.SelectionSetManager,
				  project.NumericPresentationManager,
				  this.DomainApplicationModel.ModelingElementEventChannel,
				  project.UndoManager, ProjectApplicationModel.ProjectManager, this.ApplicationModel);
		}

		/// <summary>
		/// Unlike the add and remove variants, this sorts the table's unique ids before creating
		/// the selection set. The layout controller's domain manager must implement
		/// ISelectionSetInteraction.
		/// </summary>
		public void CreateDomainSelectionSet(DemandControlCenterTableEditorModelBase tableModel)
		{
			HmIDCollection ids = tableModel.GetUniqueIds();
			ids.Sort();
			IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            ISelectionSetInteraction selectionSetInteraction = (ISelectionSetInteraction) LayoutController.DomainManager;
			selectionSetInteraction.CreateDomainSelectionSet(ids, project);
		}

		public AddToSelectionSetFormModel NewAddToSelectionSetFormModel()
		{
			return new AddToSelectionSetFormModel("AddToSelectionSetFormModel", this.DomainApplicationModel);
		}

		public void AddToDomainSelectionSet(DemandControlCenterTableEditorModelBase tableModel)
		{
			HmIDCollection ids = tableModel.GetUniqueIds();
            ISelectionSetInteraction selectionSetInteraction =
                (ISelectionSetInteraction)LayoutController.DomainManager;

			selectionSetInteraction.AddToDomainSelectionSet(ids, ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject);
		}

		public void RemoveFromSelectionSet(DemandControlCenterTableEditorModelBase tableModel)
		{
			HmIDCollection ids = tableModel.GetUniqueIds();
			ISelectionSetInteraction selectionSetInteraction =
				(ISelectionSetInteraction)LayoutController.DomainManager;
			selectionSetInteraction.RemoveFromDomainSelectionSet(ids, ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject);
		}
		#endregion

		#region Single Select

		/// <summary>
		/// Stores the element type before building the form. MultipleSelect, AddDemand and
		/// NewMultipleSelect depend on it, so this call must come first.
		/// </summary>
		public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel(int domainElementTypeID)
		{
			this.m_intDomainElementTypeID = domainElementTypeID;
			return new MultiPickAssistWithQueriesFormModel(FeatureManager,
				this.MultipleSelect, new HmIDCollection(new int[] { DomainElementTypeID }));
		}

		/// <summary>
		/// Tells listeners that multi-element selection has begun, then starts the selection with
		/// the cached MultipleSelect.
		/// </summary>
		public void BeginSelection()
		{
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
				ApplicationChangeType.SelectingMultipleElementsBegan);
			this.FeatureManager.DoMultipleSelect(MultipleSelect, false, string.Empty);
		}

		/// <summary>
		/// Flattens the ids of every selection item into one collection, or returns an empty one if
		/// the selection was cancelled. Clearing m_multipleSelect makes the next access build a
		/// fresh selector for the current element type.
		/// </summary>
		public HmIDCollection EndSelection(MultiSelectExSelectionEndedEventArgs e)
		{
			this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
				ApplicationChangeType.SelectingMultipleElementsEnded);
			HmIDCollection ids = new HmIDCollection();
			if (!e.Cancelled)
			{
				for (int i = 0; i < e.Ids.Count; i++)
				{
#pragma warning disable 612,618
					SelectionSetItem item = e.Ids[i];
					ids.AddRange(item.Ids);
#pragma warning restore 612,618
				}
			}
			this.m_multipleSelect = null;
			return ids;
		}

		/// <summary>
		/// Saves the current selection as well as reporting whether it is non-empty. A later
		/// FilterOnSelection works on this saved snapshot.
		/// </summary>
		public bool HasCurrentSelection()
		{
			ElementIdentifier[] ids;
			bool retval = FeatureManager.GetSelectedElementIdentifiers(
				ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, out ids) > 0;
			m_originalSelection = ids;
			return retval;
		}

		/// <summary>
		/// When reset is false, only ids of the table's element type are kept, and a warning is
		/// shown if the table reports the set as out of range. When reset is true, an empty
		/// collection is passed rather than the zero id used elsewhere for no matches.
		/// </summary>
		public void FilterOnSelection(DemandControlCenterTableEditorModelBase tableModel, bool reset)
		{
			if (!reset)
			{
				ElementIdentifier[] ids = m_originalSelection;
				if (ids == null)
					FeatureManager.GetSelectedElementIdentifiers( 
						ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, out ids);
				HmIDCollection filteredIds = new HmIDCollection(ids.Length);
				for (int i = 0; i < ids.Length; i++)
				{
					if (ids[i].ElementTypeID == tableModel.ElementTypeID)
						filteredIds.Add(ids[i].ID);
				}
				bool isWithinRange = tableModel.FilterOnSelection(filteredIds);
				if (!isWithinRange)
				{
					MessageBoxLibrary.ShowWarning(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
						TextManager.Current["ExceedsMaxNumberOfSelectionsForFilter"], ApplicationModel.Description.Label);
				}
			}
			else
			{
				tableModel.FilterOnSelection(new HmIDCollection());
			}
		}
		#endregion

		#region Query Builder

		/// <summary>
		/// Saves the domain application model's current user interface, then installs the given
		/// window as the COM user interface. ResetOwnerWindow restores the saved one.
		/// </summary>
		public void SetOwnerWindow(IUserInterface window)
		{
			m_ownerWindow = this.DomainApplicationModel.UserInterface;
			(DomainApplicationModel as GraphicalApplicationModel).SetCOMUserInterface(window);
		}

		public void ResetOwnerWindow()
		{
			(DomainApplicationModel as GraphicalApplicationModel).SetCOMUserInterface(m_ownerWindow);
		}

		/// <summary>
		/// The id is either a query selection set, which is run with the project, shared and
		/// predefined query managers, or a plain selection set whose ids are read from its
		/// SelectionSetElementIDs field.
		/// </summary>
		public void ExecuteAndPublishQueryResults(DemandControlCenterTableEditorModelBase tableModel,
			int id, IMessageHandler msgHandler, bool addToSelection)
		{
			QuerySetElementManager querySetManager =
				(ProjectApplicationModel.ProjectManager.CurrentProject as DomainProjectBase).QuerySetElementManager;

			HmIDCollection ids = null;
			try
			{
				if (querySetManager.IsQuerySelectionSet(id))
				{
					IHmIDToObjectDictionary dict = new HmIDToObjectHashtable(3);
					((System.Collections.IDictionary)dict)[QueryElementManagerType.Project] = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).ProjectQueryManager;
					((System.Collections.IDictionary)dict)[QueryElementManagerType.Shared] = DomainApplicationModel.SharedQueryManager;
					((System.Collections.IDictionary)dict)[QueryElementManagerType.Predefined] = DomainApplicationModel.PredefinedQueryManager;
					ids = querySetManager.QuerySetFor(id).Execute(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, 
						ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, dict, msgHandler);
				}
				else
				{
					IField field =(((ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).
						SelectionSetManager)).ModelingElementField("SelectionSetElementIDs");
					ids = (HmIDCollection)field.GetValue(id);
				}

				if (ids != null)
				{
					HmIDCollection ids2 = new HmIDCollection(ids.Count);
					IDomainDataSet ds = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
					for (int i = 0; i < ids.Count; i++)
					{
						if (ds.DomainElementTypeID(ids[i]) == tableModel.ElementTypeID)
							ids2.Add(ids[i]);
					}
                    // When no ids match, the id 0 is passed instead of an empty set, as
                    // ExecuteQuery does, so the table shows no rows.
                    if(ids2.Count == 0)
                        ids2.Add(0);

					tableModel.FilterOnSelection(ids2, true);
				}
			}
			finally
			{
				if (ids != null && ids is IDisposable)
					((IDisposable)ids).Dispose();
				ids = null;
			}
		}

        /// <summary>
        /// A null or empty error message counts as success. An exception from the query is caught
        /// and turned into a message, so a failing query leaves the table unchanged.
        /// </summary>
        public void ExecuteAndPublishQueryResults(DemandControlCenterTableEditorModelBase tableModel,
            IQueryElement query, IMessageHandler msgHandler, bool addToSelection)
        {
            string errorMessage = string.Empty;
            HmIDCollection ids = null;
            try
            {
                try
                {
                    ids = query.Execute(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                                        ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, msgHandler, out errorMessage);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
                if (errorMessage == string.Empty || errorMessage == null)
                {
                    if (ids != null)
                    {
                        HmIDCollection ids2 = new HmIDCollection(ids.Count);
                        IDomainDataSet dataSet = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
                        for (int i = 0; i < ids.Count; i++)
                        {
                            if (dataSet.DomainElementTypeID(ids[i]) == tableModel.ElementTypeID)
                                ids2.Add(ids[i]);
                        }

                        if (ids2.Count == 0)
                            ids2.Add(0);

                        tableModel.FilterOnSelection(ids2);
                    }
                }
            }
            finally
            {
                if (ids != null && ids is IDisposable)
                    ((IDisposable)ids).Dispose();
                ids = null;
            }
        }

		/// <summary>
		/// Filters the table to the single given id. The id is not checked against the table's
		/// element type.
		/// </summary>
		public void ExecuteAndPublishQueryResults(DemandControlCenterTableEditorModelBase tableModel, int id)
		{
			HmIDCollection ids = new HmIDCollection(new int[] { id });
			tableModel.FilterOnSelection(ids);
		}

		#endregion

		/// <summary>
		/// The column's field definition must implement both IDomainFieldDefinition, which supplies
		/// the storage unit, and IUnitizedFieldDefinition, which supplies the formatter name.
		/// </summary>
		public StatisticsEditorFormModel NewStatisticsEditorFormModel(double[] stats, ColumnDefinition acolumndef)
		{
			return new StatisticsEditorFormModel(DomainApplicationModel, stats, ((IDomainFieldDefinition)acolumndef.FieldDefinition).StatisticsStorageUnit,
					((IUnitizedFieldDefinition)acolumndef.FieldDefinition).NumericFormatterEditorModel().NumericFormatter.Name, false);
		}

		/// <summary>
		/// Only junction, hydrant, tank and surge tank return true.
		/// </summary>
		public virtual bool SupportsElementType(DomainElementType elementType)
			{
				if (elementType == DomainElementType.IdahoTankElementManager || 
					elementType == DomainElementType.IdahoJunctionElementManager ||
					elementType == DomainElementType.IdahoHydrantElementManager ||
					elementType == DomainElementType.SurgeTank)
				{
					return true;
				}
				return false;
			}

		/// <summary>
		/// Index order is junction 0, hydrant 1, tank 2, surge tank 3, and any other index gives
		/// -1. Example: 2 gives the tank type id.
		/// </summary>
		public virtual int ElementTypeIDForIndex(int index)
		{
			switch (index)
			{
                case 0:
                    return (int)DomainElementType.IdahoJunctionElementManager;
                case 1:
                    return (int)DomainElementType.IdahoHydrantElementManager;
                case 2:
                    return (int)DomainElementType.IdahoTankElementManager;
                case 3:
                    return (int)DomainElementType.SurgeTank;
                default:
                    return -1;
			}
		}

        /// <summary>
        /// The data source of the current project must implement IDataSourceMessaging. It receives
        /// both handlers for the operations that follow.
        /// </summary>
        public void SetProgressIndicator(IProgressIndicator progressIndicator, IMessageQuestionHandler questionHandler)
        {
            IDomainProject project = (IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject;
            IDataSourceMessaging source = (IDataSourceMessaging)project.DomainDataSet.DomainDataSetManager.DataSource;
            source.Initialize(questionHandler, progressIndicator);            
        }

		#region properties

		public IUserInterface IdahoInterface
		{
			get
			{
				return this.m_ownerWindow;
			}
		}

		public object OwnerWindow
		{
			get
			{
				return DomainApplicationModel.UserInterface.OwnerWindow;
			}
		}

        /// <summary>
        /// Looks up the Demand alternative of the active scenario and reports whether it has a
        /// parent, meaning ParentID is greater than 0.
        /// </summary>
        public bool IsChildAlternative
        {
            get
            {
                IDomainDataSet dataSet = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;

                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                IScenario activeScenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
                int demandAltID = activeScenario.AlternativeID("Demand");
                IAlternativeManager altMgr = dataSet.AlternativeManager("Demand");
                IAlternative demandAlternative = (IAlternative)altMgr.Element(demandAltID);
                return (demandAlternative.ParentID > 0);
            }
        }

		public ISelectionSetManager SelectionSetManager
		{
			get
			{
				return (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).SelectionSetManager;
			}
		}

		/// <summary>
		/// Created on first access and cached until Dispose or SafeDispose clears it. The three
		/// properties below follow the same pattern.
		/// </summary>
		public virtual DemandControlCenterTableEditorModelBase JunctionDemandControlCenterTableEditorModel
		{
			get
			{
				if (m_tableModelJunction == null)
				{
					m_tableModelJunction = NewDemandControlCenterTableEditorModel( (int) DomainElementType.IdahoJunctionElementManager);
				}
				return m_tableModelJunction;
			}
		}

		public virtual DemandControlCenterTableEditorModelBase HydrantsDemandControlCenterTableEditorModel
		{
			get
			{
				if (m_tableModelHydrants == null)
				{
					m_tableModelHydrants = NewDemandControlCenterTableEditorModel( (int)DomainElementType.IdahoHydrantElementManager);
				}
				return m_tableModelHydrants;
			}
		}

		public virtual DemandControlCenterTableEditorModelBase TankDrmandControlCenterTableEditorModel
		{
			get
			{
				if (m_tableModelTanks == null)
				{
					m_tableModelTanks = NewDemandControlCenterTableEditorModel( (int)DomainElementType.IdahoTankElementManager);
				}
				return m_tableModelTanks;
			}
		}

		public virtual DemandControlCenterTableEditorModelBase SurgeTankDemandControlCenterTableEditorModel
		{
			get
			{
				if (m_tableModelSurgeTanks == null)
				{
					m_tableModelSurgeTanks = NewDemandControlCenterTableEditorModel( (int)DomainElementType.SurgeTank);
				}
				return m_tableModelSurgeTanks;
			}
		}

		public DemandElementFormModel DemandElementFormModel
		{
			get
			{
				if (m_formModelDemandElement == null)
				{
					m_formModelDemandElement = NewDemandElementFormModel();
				}
				return m_formModelDemandElement;
			}
		}

		/// <summary>
		/// Built on first access for the current element type. EndSelection clears it so the next
		/// selection is rebuilt.
		/// </summary>
		public IMultipleSelectEx MultipleSelect
		{
			get
			{
				if (m_multipleSelect == null)
				{
					this.m_multipleSelect = NewMultipleSelect();
				}
				return this.m_multipleSelect;
			}
		}

		/// <summary>
		/// Returns the same three managers, in the same order, that ExecuteAndPublishQueryResults
		/// places in its dictionary: project, shared, predefined.
		/// </summary>
		public QueryElementManager[] QueryElementManagers
		{
			get
			{
				QueryElementManager[] managers = new QueryElementManager[3];
				managers[0] = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).ProjectQueryManager;
				managers[1] = DomainApplicationModel.SharedQueryManager;
				managers[2] = DomainApplicationModel.PredefinedQueryManager;
				return managers;
			}
		}

		public bool HasSelectionSets
		{
			get
			{
				return ((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject).SelectionSetManager.Count > 0;
			}
		}

		public virtual string JunctionTabLabel
		{
			get
			{
				return TextManager.Current["tabPageJunctions"];
			}
		}

        /// <summary>
        /// Drops only the four table models and leaves the demand element form model alive, so
        /// later access to the tables rebuilds them with fresh data.
        /// </summary>
        protected void SafeDispose()
        {
            if (m_tableModelJunction != null)
                m_tableModelJunction.Dispose();
            m_tableModelJunction = null;
            if (m_tableModelHydrants != null)
                m_tableModelHydrants.Dispose();
            m_tableModelHydrants = null;
            if (m_tableModelTanks != null)
                m_tableModelTanks.Dispose();
            m_tableModelTanks = null;
            if (m_tableModelSurgeTanks != null)
                m_tableModelSurgeTanks.Dispose();
            m_tableModelSurgeTanks = null;
        }

		#endregion

		#region Helpers

		/// <summary>
		/// Starts with no preselected ids and limits selection to the stored element type.
		/// </summary>
		protected virtual IMultipleSelectEx NewMultipleSelect()
		{
			IDomainDataSet dataset = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
			return new StandardMultiSelectEx(dataset, new HmIDCollection(new int[0]), new HmIDCollection(new int[] { DomainElementTypeID }));
		}

		/// <summary>
		/// AnalysisZ goes to the junction table, as in NewQueryBuilderFormModel. A type that
		/// matches no case adds nothing.
		/// </summary>
		protected void AddDemand(int id, double demand, int patternID, double unitDemand, int unitDemandID)
		{
			switch (DomainElementTypeID)
			{
                case (int)DomainElementType.IdahoJunctionElementManager:
                case (int)DomainElementType.AnalysisZ:
					JunctionDemandControlCenterTableEditorModel.BatchAddNew(id, demand, patternID, unitDemand, unitDemandID);
					break;
                case (int)DomainElementType.IdahoHydrantElementManager:
					HydrantsDemandControlCenterTableEditorModel.BatchAddNew(id, demand, patternID, unitDemand, unitDemandID);
					break;
                case (int)DomainElementType.IdahoTankElementManager:
					TankDrmandControlCenterTableEditorModel.BatchAddNew(id, demand, patternID, unitDemand, unitDemandID);
					break;
                case (int)DomainElementType.SurgeTank:
					SurgeTankDemandControlCenterTableEditorModel.BatchAddNew(id, demand, patternID, unitDemand, unitDemandID);
					break;
            }
		}
		#endregion

		#region internals

		protected LayoutControllerBase LayoutController
		{
			get
			{
				return m_layoutController;
			}
		}

		/// <summary>
		/// Created once and then returned as the same instance on every call for the life of this
		/// model. The other three query properties work the same way.
		/// </summary>
		protected virtual DomainQueryElement JunctionQueryElement
		{
			get
			{
				if (m_junctionQuery == null)
				{
				    m_junctionQuery = new DomainQueryElement
				    {
				        DomainElementTypeId = (int) DomainElementType.IdahoJunctionElementManager
				    };
				}
				return m_junctionQuery;
			}
		}

		protected virtual DomainQueryElement HydrantQueryElement
		{
			get
			{
				if (m_hydrantQuery == null)
				{
				    m_hydrantQuery = new DomainQueryElement
				    {
				        DomainElementTypeId = (int) DomainElementType.IdahoHydrantElementManager
				    };
				}
				return m_hydrantQuery;
			}
		}

		protected virtual DomainQueryElement TankQueryElement
		{
			get
			{
				if (m_tankQuery == null)
				{
				    m_tankQuery = new DomainQueryElement
				    {
				        DomainElementTypeId = (int) DomainElementType.IdahoTankElementManager
				    };
				}
				return m_tankQuery;
			}
		}

		protected virtual DomainQueryElement SurgeTankQueryElement
		{
			get
			{
				if (m_surgeTankQuery == null)
				{
				    m_surgeTankQuery = new DomainQueryElement
				    {
				        DomainElementTypeId = (int) DomainElementType.SurgeTank
				    };
				}
				return m_surgeTankQuery;
			}
		}

        protected IParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
        }

		private IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		private int DomainElementTypeID
		{
			get
			{
				return m_intDomainElementTypeID;
			}
		}

		/// <summary>
		/// Exposes DomainApplicationModel through the project interface. Most members reach the
		/// current project through it and cast it to IDomainProject.
		/// </summary>
		private IProjectApplicationModel ProjectApplicationModel
		{
			get
			{
				return DomainApplicationModel;
			}
		}

		#endregion
	}
}
