/*
 * Base form model for a control center that edits inflows for one element type at a time. Table
 * editor models are cached by element type id: each is created on first request through the
 * abstract NewControlCenterTableModel. Ok commits every cached model and Dispose disposes them.
 * Each batch add also disposes them once at least one inflow has been added, so later requests
 * build new ones. The selection passed to the constructor is indexed by element type for
 * SelectedElementIds and HasSelectedElements. Map picking hides this form, runs a multiple select
 * and then shows the form again, in the order BeginSelection, then EndSelection or
 * CancelSelection. Subclasses supply field names, reports, converters and the table models
 * themselves.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;

#endregion

namespace Syrofen.StormSewer.Application.InflowControlCenter
{
	public abstract class ControlCenterFormModelBase : SyrofenFormModel
	{
		#region Fields

		/// <summary>
		/// Map selection saved by HasCurrentSelection; when it is not null, FilterOnSelection uses
		/// it instead of reading the map selection again.
		/// </summary>
		private ElementIdentifier[] m_originalSelection;

		/// <summary>
		/// Source of FeatureManager and SelectionSetInteraction; a null controller makes both
		/// properties throw.
		/// </summary>
		private LayoutControllerBase m_layoutController = null;

		/// <summary>
		/// Element type that a multiple select is limited to; it is None until
		/// NewMultiPickAssitWithQueriesFormModel sets it.
		/// </summary>
		private int m_intDomainElementTypeID = (int)Syrofen.Domain.ModelingElementType.None;

		/// <summary>
		/// Created lazily by MultipleSelect and set back to null by EndSelection and
		/// CancelSelection, so each pick gets a new instance.
		/// </summary>
		private IMultipleSelectEx m_multipleSelect;

		/// <summary>
		/// Cache of table models keyed by element type id, created on the first read of
		/// TableModelMap.
		/// </summary>
		private IHmIDToObjectDictionary m_tableModelMap = null;

		private SelectionSetItemCollection m_selectedElements;

		/// <summary>
		/// Used as the key in ModelessFormRegistry to find the open control center form, which is
		/// hidden during map picking and shown again afterwards.
		/// </summary>
		private Type _controlCenterFormType;
		/// <summary>
		/// Element type id mapped to the selected ids of that type, built once in the constructor
		/// and never rebuilt.
		/// </summary>
		private IHmIDToObjectDictionary m_selectedElementsMap;

		#endregion

		#region Protected/Private Methods

		public abstract void OpenReport(int elementTypeID, ControlCenterTableEditorModelBase tableModel, MeasureStringDelegate measureStringDelegate);

		public abstract bool SupportsPatternLoad(int elementTypeID);

		/// <summary>
		/// There is one entry for each SelectionSetItem, keyed by its ElementTypeId. If two items
		/// share a type, the later one overwrites the earlier. With a null selection the map is
		/// still created, but empty, so later lookups never meet a null map.
		/// </summary>
		private void InitializeSelectedElementsMap()
		{
			if(null != SelectedElements)
			{
				m_selectedElementsMap = new HmIDToObjectHashtable(SelectedElements.Count);
			}
			else
			{
				m_selectedElementsMap = new HmIDToObjectHashtable(0);
			}

			if(null != SelectedElements)
			{
				for (int ii = 0; ii < this.SelectedElements.Count; ii++)
				{
					SelectedElementsMap[SelectedElements[ii].ElementTypeId] = SelectedElements[ii].Ids;
				}
			}
		}

		#endregion Protected/Private Methods

		#region Constructors

		/// <summary>
		/// The selection map is built here and not refreshed afterwards, so SelectedElementIds
		/// answers from the selection as it was at construction.
		/// </summary>
		public ControlCenterFormModelBase(string name, IApplicationModel aapplicationModel, LayoutControllerBase layoutController, 
			SelectionSetItemCollection selectedElements, Type controlCenterFormType) : base(name, aapplicationModel)
		{
			this.m_layoutController = layoutController;
			this.m_selectedElements = selectedElements;
			
			_controlCenterFormType = controlCenterFormType;
			InitializeSelectedElementsMap();
		}

		#endregion Constructors

		/// <summary>
		/// Returns false for element type ids the data set type does not know, and for any product
		/// the switch does not list. Five products defer to the element type's own
		/// SupportsAlternativeType. For Culverter, only the listed element types defer; for example
		/// Subcatchment returns that check's result, and any unlisted type returns false.
		/// </summary>
		public bool SupportsElementType(int elementTypeID, int alternativeType)
		{
			// The cast is made up front but is only read in the Culverter branch.
			Syrofen.Domain.DomainElementType domainElementEnum = (DomainElementType)elementTypeID;

			if(DomainDataSet.DomainDataSetType().DomainElementTypeExists(elementTypeID))
			{
				switch((HmiProductBeta)ApplicationModel.Description.HmiProduct)
				{
					case HmiProductBeta.Sediment:
					case HmiProductBeta.PipeNet:
					case HmiProductBeta.HydroGEMS:			
					// The storm-sewer products here (HmiProduct.StormCAD, and Melrevik, which 204's storm product description names); the three above name no product here.
					case HmiProductBeta.StormCAD:
					case HmiProductBeta.Melrevik:
						return DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID).SupportsAlternativeType(alternativeType, true);

					case HmiProductBeta.Culverter:
						switch (domainElementEnum)
						{
							case Syrofen.Domain.DomainElementType.BaseNodeElementManager:
							case Syrofen.Domain.DomainElementType.Subcatchment:
							case Syrofen.Domain.DomainElementType.InletLateral:
							case Syrofen.Domain.DomainElementType.OutletLateral:
							case Syrofen.Domain.DomainElementType.CurveSeries:
							case Syrofen.Domain.DomainElementType.ManningSeries:
							case Syrofen.Domain.DomainElementType.ChannelSection:
							case Syrofen.Domain.DomainElementType.RiprapStone:
							case Syrofen.Domain.DomainElementType.PondElementManager:
								return DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID).SupportsAlternativeType(alternativeType, true);
							default:
								return false;
						}
				}
			}

			// Reached when the type id is unknown or the product matches no case, since the outer
			// switch has no default.
			return false;
		}

		/// <summary>
		/// Sends a ShowForm application change with this model as sender.
		/// </summary>
		public void LockParent()
		{
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowForm);
		}

		#region TableModel and Event Handling

		/// <summary>
		/// Only models already requested through ControlCenterTableModelFor are in the map, so
		/// element types never opened have nothing to commit. Commits run before base.Ok.
		/// </summary>
		public override void Ok()
		{
			IHmIDToObjectDictionaryEnumerator enumerator = this.TableModelMap.GetEnumerator();

			while(enumerator.MoveNext())
			{
				((ControlCenterTableEditorModelBase)enumerator.Value).Commit();
			}

			base.Ok();
		}

		/// <summary>
		/// Table models are disposed and the cache is cleared before the base class disposes.
		/// </summary>
		public override void Dispose()
		{
			SafeDispose();

			base.Dispose();
		}

		/// <summary>
		/// Negative ids are ignored. Otherwise the element's type is looked up from its id, and the
		/// map is centred on it at the current zoom, so the zoom level does not change.
		/// </summary>
		public void ZoomIn(int id)
		{
			if (id < 0)
			{
				return;
			}

			int intDomainElementTypeID = DomainDataSet.DomainElementTypeID(id);			

			FeatureManager.CenterOn(DomainProject, intDomainElementTypeID, id, FeatureManager.GetCurrentZoom());
		}

		#endregion

		#region Interaction Methods

		public SelectionSetElementEditorModel NewSelectionSetElementEditorModel()
		{
			return new SelectionSetElementEditorModel(null, DomainProject.SelectionSetManager, DomainProject.NumericPresentationManager,
				DomainApplicationModel.ModelingElementEventChannel, DomainProject.UndoManager, DomainApplicationModel.ProjectManager, DomainApplicationModel);
		}

		/// <summary>
		/// Sorts the table's unique ids ascending before the selection set is created.
		/// </summary>
		public void CreateDomainSelectionSet(ControlCenterTableEditorModelBase controlCenterTableModel)
		{
			HmIDCollection selectedElements = controlCenterTableModel.GetUniqueIds();
			selectedElements.Sort();
			SelectionSetInteraction.CreateDomainSelectionSet(selectedElements, DomainProject);
		}

		public AddToSelectionSetFormModel NewAddToSelectionSetFormModel()
		{
			return new AddToSelectionSetFormModel("AddToSelectionSetFormModel", DomainApplicationModel);
		}

		/// <summary>
		/// Needs at least one existing selection set; with none, a warning is shown instead.
		/// </summary>
		public void AddToDomainSelectionSet(ControlCenterTableEditorModelBase controlCenterTableModel)
		{
			if(DomainProject.SelectionSetManager.Count > 0)
			{
				HmIDCollection selectedElements = controlCenterTableModel.GetUniqueIds();
				selectedElements.Sort();
				SelectionSetInteraction.AddToDomainSelectionSet(selectedElements, DomainProject);
			}
			else
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["ICC_NoSelectionSetAvailable"], ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Same guard as AddToDomainSelectionSet, but here the ids are passed unsorted.
		/// </summary>
		public void RemoveFromSelectionSet(ControlCenterTableEditorModelBase controlCenterTableModel)
		{
			if(DomainProject.SelectionSetManager.Count > 0)
			{
				HmIDCollection selectedElements = controlCenterTableModel.GetUniqueIds();
				SelectionSetInteraction.RemoveFromDomainSelectionSet(selectedElements, DomainProject);
			}
			else
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["ICC_NoSelectionSetAvailable"], ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// The type is stored first, because DomainElementTypeID feeds both the type filter built
		/// here and any multiple select that MultipleSelect creates.
		/// </summary>
		public MultiPickAssistWithQueriesFormModel NewMultiPickAssitWithQueriesFormModel(int domainElementTypeID)
		{
			m_intDomainElementTypeID = domainElementTypeID;

			return new MultiPickAssistWithQueriesFormModel(FeatureManager, MultipleSelect, 
				new HmIDCollection(new int[] { DomainElementTypeID }));
		}

		/// <summary>
		/// Hides the control center form, opens the non-modal map select UI and then starts the
		/// multiple select. EndSelection or CancelSelection must follow to restore the form.
		/// </summary>
		public void BeginSelection()
		{
			Form window = ModelessFormRegistry.Current.GetForm(
				DomainProject, _controlCenterFormType);

			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(window, ApplicationChangeType.HideForm);

			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowNonModalMapSelectOrPick);

			FeatureManager.DoMultipleSelect(MultipleSelect, false, string.Empty);
		}

		/// <summary>
		/// Restores the UI in reverse order: the map select UI is hidden first, then the form is
		/// shown. The ids of all selection items are flattened in order, whatever their type; for
		/// example items {3,5} and {9} give {3,5,9}. A cancelled selection gives an empty
		/// collection.
		/// </summary>
		public HmIDCollection EndSelection(MultiSelectExSelectionEndedEventArgs e)
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.HideNonModalMapSelectOrPick);

			Form window = ModelessFormRegistry.Current.GetForm(
				DomainProject, _controlCenterFormType);

			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(window, ApplicationChangeType.ShowForm);

			HmIDCollection ids = new HmIDCollection();
			
			if(!e.Cancelled)
			{
				for(int ii = 0; ii < e.Ids.Count; ii++)
				{
					SelectionSetItem item = e.Ids[ii];
					ids.AddRange(item.Ids);
				}
			}

			// The selection is ended, then the field is cleared so that the next MultipleSelect
			// read builds a new instance using the current DomainElementTypeID.
			if(null != m_multipleSelect)
			{
				m_multipleSelect.EndSelection();
			}

			m_multipleSelect = null;

			return ids;
		}

		/// <summary>
		/// Same UI restore as EndSelection; no ids are collected and the selection is cancelled
		/// rather than ended.
		/// </summary>
		public void CancelSelection()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,ApplicationChangeType.HideNonModalMapSelectOrPick);

			Form window = ModelessFormRegistry.Current.GetForm(
				DomainProject, _controlCenterFormType);

			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(window, ApplicationChangeType.ShowForm);

			if(null != m_multipleSelect)
			{
				m_multipleSelect.CancelSelection();
			}

			m_multipleSelect = null;
		}

		#endregion Interaction Methods

		/// <summary>
		/// A missing or null entry is replaced by a new model. For example, the first call for type
		/// 5 creates and stores a model, and later calls return that same instance until
		/// SafeDispose clears the cache.
		/// </summary>
		public ControlCenterTableEditorModelBase ControlCenterTableModelFor(int elementTypeID)
		{
			if(!TableModelMap.Contains(elementTypeID) || null == TableModelMap[elementTypeID])
			{
				TableModelMap[elementTypeID] = NewControlCenterTableModel(elementTypeID);
			}

			return (ControlCenterTableEditorModelBase)TableModelMap[elementTypeID];
		}

		/// <summary>
		/// Skips null entries, disposes the rest and empties the cache, so the next
		/// ControlCenterTableModelFor call for any type creates a new model.
		/// </summary>
		public void SafeDispose()
		{
			IHmIDToObjectDictionaryEnumerator enumerator = this.TableModelMap.GetEnumerator();

			while(enumerator.MoveNext())
			{
				if(null != enumerator.Value)
				{
					((ControlCenterTableEditorModelBase)enumerator.Value).Dispose();
				}
			}

			TableModelMap.Clear();
		}

		#region Load/Add Methods

		/// <summary>
		/// Uses the same factory with type None; the result is not stored in the cache.
		/// </summary>
		public ITableEditorModel NewEmptyTableModel()
		{
			return NewControlCenterTableModel((int)Syrofen.Domain.ModelingElementType.None);
		}

		/// <summary>
		/// Gets the selected ids for a particular element type.
		/// </summary>
		/// <param name="elementTypeID">The element type ID.</param>
		/// <returns>The selected element ids.</returns>
		public HmIDCollection SelectedElementIds(int elementTypeID)
		{
			// Returns a new empty collection for a type that has no entry, never null.
			if (this.SelectedElementsMap.Contains(elementTypeID))
			{
				return (HmIDCollection)this.SelectedElementsMap[elementTypeID];
			}
			else
			{
				return new HmIDCollection();
			}			
		}

		/// <summary>
		/// Adds one inflow per id, using the inflow type and fixed load from the editor model. The
		/// progress shows one step per id. An abort stops after the id in progress. With an empty
		/// id list the loop never runs, lastStep stays -1 and the cache is kept.
		/// </summary>
		public virtual void AddInflows(
			IProgressIndicator progressIndicator,
			int elementTypeID,
			HmIDCollection ids,
			InflowElementEditorFormModel inflowElementFormModel)
		{
			progressIndicator.AddTask(TextManager.Current[AddingInflowsKey]);

			progressIndicator.IncrementTask();

			progressIndicator.BeginTask(ids.Count);

			// Index of the last id processed; -1 means nothing was added.
			int lastStep = -1;

			for(int cc = 0; cc < ids.Count; cc++)
			{
				AddInflow(elementTypeID, ids[cc], inflowElementFormModel.InflowElementEditorModel.InflowType, inflowElementFormModel.InflowElementEditorModel.FixedLoad);
				
				progressIndicator.IncrementStep();

				lastStep = cc;
				
				if(progressIndicator.IsAborted)
				{
					break;
				}

			}

			progressIndicator.EndTask();

			progressIndicator.Done();
			
			// Cached models are discarded only after at least one add, so the grids are rebuilt
			// and show the new rows.
			if(lastStep > -1)
			{
				SafeDispose();
			}
		}

		/// <summary>
		/// Adds inflows only to selected elements whose inflow count field is 0. For example, with
		/// {4,7,9} selected and 7 already holding an inflow, 4 and 9 get one. An empty selection
		/// returns before any progress task is added.
		/// </summary>
		public virtual void AddInflows(IProgressIndicator indicator, int elementTypeID, HmIDCollection selectedIDs,
			int inflowType)
		{
			if(0 == selectedIDs.Count)
			{
				return;
			}

			indicator.AddTask(TextManager.Current[AddingInflowsKey]);
			indicator.AddTask(TextManager.Current["ICC_RetrievingElementIds"]);

			indicator.IncrementTask();
			indicator.BeginTask(1);

			IDomainElementManager domainElementManager = DomainProject.DomainDataSet.DomainElementManager(elementTypeID);

			FilterContextCollection filterContextCollection =  new FilterContextCollection();
			// The field name in this SQL fragment is linked through the field map to the field
			// resolved with AlternativeTypeName.
			filterContextCollection.AdditionalFilterSQL = InflowCollectionCountName + " = 0";
			filterContextCollection.AdditionalFilterStringToFieldsMap[InflowCollectionCountName] = 
				domainElementManager.DomainElementField(InflowCollectionCountName, AlternativeTypeName);
			// Limits the query to the selected ids.
			filterContextCollection.IdsToFilter = selectedIDs;

			HmIDCollection potentialInflowIds = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);

			indicator.IncrementStep();
			indicator.EndTask();

			indicator.IncrementTask();

			indicator.BeginTask(potentialInflowIds.Count);

			int lastStep = -1;

			for (int ii = 0; ii < potentialInflowIds.Count; ii++)
			{
				AddInflow(elementTypeID, potentialInflowIds[ii], inflowType);
				
				indicator.IncrementStep();

				lastStep = ii;

				if(indicator.IsAborted)
				{
					break;
				}
			}

			// The query result is disposed once the loop ends, whether it finished or was aborted.
			Syrofen.Support.Library.DisposeLibrary.SafeDispose<HmIDCollection>(ref potentialInflowIds);

			indicator.EndTask();
			indicator.Done();

			if(lastStep > -1)
			{
				SafeDispose();
			}
		}

		/// <summary>
		/// Without a selection, queries every element of the type whose inflow count is 0. If none
		/// are found, the indicator is only marked done and is never shown. Otherwise it is shown,
		/// owned by this model, and refreshed before the work starts; this requires the indicator
		/// to be a Form.
		/// </summary>
		public void AddInflows(IProgressIndicator indicator, int elementTypeID, int inflowType)
		{
			IDomainElementManager domainElementManager = DomainProject.DomainDataSet.DomainElementManager(elementTypeID);

			DomainQueryElement domainQueryElement = new DomainQueryElement();
			domainQueryElement.DomainElementTypeId = elementTypeID;
			domainQueryElement.SQLStatement = InflowCollectionCountName + " = 0";
			string errorMessage;
			HmIDCollection potentialInflowIds = domainQueryElement.Execute(DomainProject, DomainProject.NumericPresentationManager, null, out errorMessage);

			if(0 == potentialInflowIds.Count)
			{
				indicator.Done();
				return;
			}

			FormLibrary.Show((Form)indicator, this);
			((Form)indicator).Refresh();

			indicator.AddTask(TextManager.Current[AddingInflowsKey]);
			indicator.AddTask(TextManager.Current["ICC_RetrievingElementIds"]);

			// The retrieval task is a single step, finished at once because the query has already
			// run.
			indicator.IncrementTask();
			indicator.BeginTask(1);
			indicator.IncrementStep();
			indicator.EndTask();

			indicator.IncrementTask();

			indicator.BeginTask(potentialInflowIds.Count);

			int lastStep = -1;

			for (int ii = 0; ii < potentialInflowIds.Count; ii++)
			{
				AddInflow(elementTypeID, potentialInflowIds[ii], inflowType);

				indicator.IncrementStep();

				lastStep = ii;

				if(indicator.IsAborted)
				{
					break;
				}
			}

			Syrofen.Support.Library.DisposeLibrary.SafeDispose<HmIDCollection>(ref potentialInflowIds);

			indicator.EndTask();
			indicator.Done();

			if(lastStep > -1)
			{
				SafeDispose();
			}
		}
		
		/// <summary>
		/// parameters[0] must be a boxed int inflow type and parameters[1] a boxed double fixed
		/// load, as the first AddInflows overload passes them. Other boxed types fail to unbox, and
		/// fewer than two values throw.
		/// </summary>
		public virtual void AddInflow(int elementTypeID, int id, params object[] parameters)
		{
			ControlCenterTableModelFor(elementTypeID).BatchAddNew(
				id, (int)parameters[0], (double)parameters[1]);
		}

		/// <summary>
		/// Both calls reach the same cached model, so the inflow type is set before the row is
		/// added.
		/// </summary>
		public void AddInflow(int elementTypeID, int id, int inflowType)
		{
			ControlCenterTableModelFor(elementTypeID).NewInflowType = inflowType;

			ControlCenterTableModelFor(elementTypeID).BatchAddNew(id);
		}

		#endregion

		#region Selection Methods

		/// <summary>
		/// Needs a constructor selection and an entry for the type.
		/// </summary>
		public bool HasSelectedElements(int elementTypeID)
		{
			return (null != SelectedElements) && (this.SelectedElementsMap.Contains(elementTypeID));
		}

		/// <summary>
		/// Saves the current map selection for FilterOnSelection, even when it is empty, and
		/// returns whether it holds any elements.
		/// </summary>
		public bool HasCurrentSelection()
		{
			ElementIdentifier[] selectedElementIdentifiers;
			bool result = FeatureManager.GetSelectedElementIdentifiers(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, out selectedElementIdentifiers) > 0;
			m_originalSelection = selectedElementIdentifiers;
			return result;
		}

		/// <summary>
		/// With reset, the table model gets an empty id collection. Otherwise only ids whose type
		/// matches the table are kept; for example (type 2, id 10) and (type 3, id 11) with a type
		/// 2 table give {10}. A false result from the table model shows a warning about too many
		/// selections.
		/// </summary>
		public void FilterOnSelection(ControlCenterTableEditorModelBase tableModel, bool reset)
		{
			if(!reset)
			{
			
				ElementIdentifier[] selectedElementIdentifiers = m_originalSelection;
				if(selectedElementIdentifiers == null)
					FeatureManager.GetSelectedElementIdentifiers(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, out selectedElementIdentifiers);
						
				HmIDCollection ids = new HmIDCollection(selectedElementIdentifiers.Length);
                for (int ii = 0; ii < selectedElementIdentifiers.Length; ii++)
                {
                    if (selectedElementIdentifiers[ii].ElementTypeID == tableModel.ElementTypeID)
                    {
                        ids.Add(selectedElementIdentifiers[ii].ID);
                    }
                }

				bool success = tableModel.FilterOnSelection(ids);

				if(!success)
				{
					MessageBoxLibrary.ShowWarning(this.ApplicationModel.UserInterface.OwnerWindow,
						TextManager.Current["ExceedsMaxNumberOfSelectionsForFilter"], 
						ApplicationModel.Description.Label);
				}
			}
			else
			{
				tableModel.FilterOnSelection(new HmIDCollection());
			}
		}

		#endregion Selection Methods

		#region Hydrograph Load/Save Methods

		public void ImportHydrographs(IProgressIndicator progress, params string[] filePaths)
		{
			// The display units of time_extended and flow are resolved once and given to every
			// importer.
			UnitConversionManager.UnitIndex timeUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.CurrentNumericPresentationManager["time_extended"].DisplayUnit);
			UnitConversionManager.UnitIndex flowUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.CurrentNumericPresentationManager["flow"].DisplayUnit);

			// Files are imported one after another. A failed file shows its own message box and
			// the remaining files are still imported.
			foreach(string filePath in filePaths)
			{
				BulkHydrographFileImporter bulkHydrographimporter = new BulkHydrographFileImporter(filePath, timeUnitIndex, flowUnitIndex, GetNewConverter(DomainDataSet));

				bool loaded = bulkHydrographimporter.Load(progress);

				// The import replaces the elements' load rows, which the cached table models still index: they are
				// reloaded before a message lets their grids paint.
				IHmIDToObjectDictionaryEnumerator enumerator = this.TableModelMap.GetEnumerator();
				while(enumerator.MoveNext())
				{
					ControlCenterTableEditorModelBase tableModel = (ControlCenterTableEditorModelBase)enumerator.Value;
					((ICrossElementFieldListManager)tableModel.CollectionFieldListManager).Reload(new SortContextCollection(), new FilterContextCollection());
					tableModel.ApplySortFilter();
				}

				if(!loaded)
				{
					MessageBox.Show(bulkHydrographimporter.GetOutputMessage(), TextManager.Current["HydrographImportMessageHeader"]);
				}
			}
		}

		protected abstract HydrographConverter GetNewConverter(IDomainDataSet dataSet);

		#endregion Hydrograph Load/Save Methods

		#region Properties
		/// <summary>
		/// Created on first read; the type filter comes from DomainElementTypeID at that moment.
		/// </summary>
		public IMultipleSelectEx MultipleSelect
		{
			get
			{
				if(null == m_multipleSelect)
				{
					m_multipleSelect = NewMultipleSelect();
				}

				return m_multipleSelect;
			}
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public abstract bool SupportsPressureJunction
		{
			get;
		}
		#endregion

		#region Non-Patterned Code

		/// <summary>
		/// Factory used by ControlCenterTableModelFor and NewEmptyTableModel.
		/// </summary>
		protected abstract ControlCenterTableEditorModelBase NewControlCenterTableModel(int elementTypeID);

		protected abstract InflowElementEditorFormModel NewInflowElementEditorFormModel(int elementTypeID);

		protected abstract string InflowCollectionName
		{
			get;
		}

		/// <summary>
		/// Field name placed in the "= 0" filters that pick elements without inflows.
		/// </summary>
		protected abstract string InflowCollectionCountName
		{
			get;
		}

		/// <summary>
		/// Alternative type used to resolve the inflow count field in the first AddInflows filter.
		/// </summary>
		protected abstract string AlternativeTypeName
		{
			get;
		}

		protected abstract string AddingInflowsKey
		{
			get;
		}

		/// <summary>
		/// Returns a new model on every call; nothing is cached.
		/// </summary>
		public InflowElementEditorFormModel InflowElementEditorFormModel(int elementTypeID)
		{
			return NewInflowElementEditorFormModel(elementTypeID);
		}

		/// <summary>
		/// Starts with no ids and is limited to the single type in DomainElementTypeID.
		/// </summary>
		protected IMultipleSelectEx NewMultipleSelect()
		{
			return new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(new int[0]),
				new HmIDCollection(new int[] { DomainElementTypeID }));
		}

		protected LayoutControllerBase LayoutController
		{
			get
			{
				return m_layoutController;
			}
		}

		protected IFeatureManager FeatureManager
		{
			get
			{
				return LayoutController.FeatureManager;
			}
		}

		protected IDomainProject DomainProject
		{
			get
			{
				// Null when the current project is not an IDomainProject.
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}

		protected ISelectionSetInteraction SelectionSetInteraction
		{
			get
			{
				// Null when the domain manager does not implement ISelectionSetInteraction.
				return LayoutController.DomainManager as ISelectionSetInteraction;
			}
		}

		/// <summary>
		/// Gets the Domain Element ID for the selected element on the worksheet when
		/// Add from map is activated.
		/// </summary>
		protected int DomainElementTypeID
		{
			get
			{
				return m_intDomainElementTypeID;
			}
		}

		/// <summary>
		/// Gets the Table Model Map allow access to individual element high speed
		/// editor models.
		/// </summary>
		protected IHmIDToObjectDictionary TableModelMap
		{
			get
			{
				if(null == this.m_tableModelMap)
				{
					m_tableModelMap = new HmIDToObjectHashtable(8);
				}

				return m_tableModelMap;
			}
		}


		/// <summary>
		/// Gets a list of element type ids and the ids of the elements associated with that element type.
		/// </summary>
		protected SelectionSetItemCollection SelectedElements
		{
			get 
			{ 
				return this.m_selectedElements;
			}
		}


		/// <summary>
		/// Gets the selected elements map.
		/// </summary>
		protected IHmIDToObjectDictionary SelectedElementsMap
		{
			get
			{
				return m_selectedElementsMap;
			}
		}

		#endregion Non-Patterned Code
	}
}
