/*
 * Backs an editable grid of unit demand rows, with columns for the number of loading units, the
 * chosen unit demand load, that load's unit, the computed base flow and the demand pattern. The
 * constructor builds the field definitions first and then the columns, which look the definitions
 * up by name. When rows change position, or when Refresh runs, the base flow of each affected row
 * is recomputed as number of units times the load's unit load in CFS. The result is written both
 * to the collection and to the grid. A committing flag shared by EditPattern and
 * CalculateBaseDemand stops that recomputation from re-entering while edits are committed. Choice
 * lists for loads, units and patterns are read from the current project's support element
 * managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using IField = Syrofen.Support.Support.IField;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
	/// <summary>
	/// Rows are addressed by grid position, and ElementIdAt maps a position to the collection
	/// element id that the underlying fields use.
	/// </summary>
	public class UnitDemandCollectionEditorModel : 
		SelectableCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Supplies the application model used for projects, dialogs and factories; when it is
		/// null, both initializers add nothing, so the grid has no fields or columns.
		/// </summary>
		private IParentFormUIModel m_parentFormUIModel;
		/// <summary>
		/// Set while edits are committed; CalculateBaseDemand returns at once while it is true, so
		/// commits made from EditPattern or from CalculateBaseDemand itself do not start another
		/// recalculation.
		/// </summary>
		private bool m_boolIsCommitting;

		public UnitDemandCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, IParentFormUIModel parentFormUIModel) : base(aicflm, stringName, anpm)
		{
			// Assigned before the initializers run, because both of them return early when the
			// parent model is null.
			this.m_parentFormUIModel = parentFormUIModel;
			this.InitializeFieldDefinitions();
			// Columns come after fields because each column resolves its field definition by name
			// through FieldDefinitionNamed.
			this.InitializeColumnDefinitions();
		}

		public override string GetTabularReportDisplayValue()
		{
			// Shows the CollectionMoreItems resource text with the row count as its argument (for
			// example "3" for three rows) instead of listing the rows.
			return Syrofen.Support.Support.TextManager.Current["CollectionMoreItems", new string[] {
				this.Count.ToString()
			}];
		}

		public void Refresh()
		{
			// An empty grid is left untouched, with no EndEdit/BeginEdit cycle.
			if (this.Count > 0)
			{
				for (int intCount = 0; intCount < this.Count; intCount++)
				{
					this.CalculateBaseDemand(intCount);
				}
				// The final EndEdit/BeginEdit commits the recomputed rows and then reopens
				// editing, so the grid stays editable.
				base.EndEdit();
				base.BeginEdit();
			}
		}

		public override bool IsSelectable(IFieldDefinition fd)
		{
			// The unit column is derived from the selected load and is read-only, so it is never
			// selectable; every other field follows the base rules.
			if (fd.Name == "UnitDemandUnitField")
			{
				return false;
			}
			return base.IsSelectable(fd);
		}

		#region CommandImplementations
		/// <summary>
		/// Gets a value indicating whether the column label can be edited.
		/// </summary>
		public override bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the columns can be reordered.
		/// </summary>
		public override bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the column widths can be resized.
		/// </summary>
		public override bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the row height can be resized
		/// </summary>
		public override bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the rows can be reordered.
		/// </summary>
		public override bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this grid supports sorting.
		/// </summary>
		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Whether to allow row addition
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Whether to allow row editing
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to allow row removing
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		#endregion CommandImplementations

		protected override void InitializeFieldDefinitions()
		{
			if (this.ParentFormUIModel == null)
			{
				return;
			}
			IEditField ief = null;
			// Number of loading units, shown with the count numeric formatter; this value is one
			// factor of the base flow.
			ief = (IEditField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, 
				ief.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Count.ToString().ToLowerInvariant()]));

			IEditField ifieldUnitDemandLoadID = (IEditField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandLoadID");
			ief = new Syrofen.Domain.ModelingObjects.ReferenceField(ifieldUnitDemandLoadID);
			// Load reference field: its choices come from HandleGetUnitLoadList, entries display
			// their Key and store their Value, and an extra command opens the load editor through
			// EditUnitDemandLoad. Each cast of FieldDefinitions[Count - 1] configures the
			// definition that was just added.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ief.Name, this, ief, 
				new ChoicesDelegate(HandleGetUnitLoadList), true, 0));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditUnitDemandLoad"], new SimpleCommand(new CommandDelegate(EditUnitDemandLoad))));

			// The unit column combines the load manager's load type field and its per-type unit
			// fields with the row's load ID field, so the value it shows depends on the chosen
			// load; its choices come from GetUnitList.
			Syrofen.Domain.ISupportElementManager idsem = ((Syrofen.Framework.Application.IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
			IField ifieldUnitDemandLoadType = idsem.SupportElementField("UnitDemandLoadType");
			IField icfUnitDemandUnitLoadType = idsem.SupportElementField("AreaBasedType_AreaUnit");
			IField icfUnitDemandPopulationLoadType = idsem.SupportElementField("PopulationBasedType_PopulationUnit");
			IField icfCountUnitLoadType = idsem.SupportElementField("CountUnitType_CountLoadUnit");
			Syrofen.Water.Forms.Support.Domain.UnitDemandUnitField uduf = new Syrofen.Water.Forms.Support.Domain.UnitDemandUnitField(ifieldUnitDemandLoadType, icfUnitDemandUnitLoadType, icfUnitDemandPopulationLoadType, icfCountUnitLoadType, ifieldUnitDemandLoadID);
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, uduf, uduf.Name, 0));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetUnitList);
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

			// Base flow is read-only and has set values disabled, so it changes only through
			// CalculateBaseDemand.
			ief = (IEditField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			IEditField ifieldUnitDemandPatternID = (IEditField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandPatternID");
			ief = new Syrofen.Domain.ModelingObjects.ReferenceField(ifieldUnitDemandPatternID);
			// Pattern reference field: its choices come from HandleGetPatternList, and an extra
			// command opens the pattern editor through EditUnitDemandPattern.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ief.Name, this, ief, 
				new ChoicesDelegate(HandleGetPatternList), true, 0));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPattern"], new SimpleCommand(new CommandDelegate(EditUnitDemandPattern))));
		}

		protected override void InitializeColumnDefinitions()
		{
			if (this.ParentFormUIModel == null)
			{
				return;
			}

			// Columns appear in this order, and each name must match a definition added in
			// InitializeFieldDefinitions.
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("UnitDemandLoadCollection_NumberOfLoadingUnits"), 15));

			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandLoadID"), 20));
			
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("UnitDemandUnitField"), 20));

			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandBaseFlow"), 15));

			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandPatternID"), 20));
		}

		private IList GetUnitList(IFieldDefinition fd, int id)
		{
			IList al = new ArrayList();
			// Every result starts with a none entry whose value is 0, and a position of -1 returns
			// only that entry.
			al.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0));
			if (id == -1)
			{
				return al;
			}

			Syrofen.Domain.ISupportElementManager idsem = ((Syrofen.Framework.Application.IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
			IField ifieldUnitDemandLoadType = idsem.SupportElementField("UnitDemandLoadType");
			IField ifieldUnitDemandLoadID = (IEditField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandLoadID");
			object oidUnitDemandLoadID = ifieldUnitDemandLoadID.GetValue(id);
			// Reads the load for row id; a null, DBNull or nonexistent load skips the switch, and
			// the list with only the none entry is returned.
			if (oidUnitDemandLoadID != null && oidUnitDemandLoadID != DBNull.Value && idsem.Exists((int)oidUnitDemandLoadID))
			{
				UnitDemandLoadTypeEnum udlTypeEnum = (UnitDemandLoadTypeEnum)ifieldUnitDemandLoadType.GetValue((int)oidUnitDemandLoadID);
				switch (udlTypeEnum)
				{
					case UnitDemandLoadTypeEnum.AreaBasedType:
                        // Area and population loads return the full sorted unit list of that
                        // dimension, and this list has no none entry.
                        return Syrofen.Water.Forms.Library.UtilityLibrary.DimensionListToDictionary(Syrofen.Support.Units.Dimension.Area.AvailableUnitsSorted);
					case UnitDemandLoadTypeEnum.CountUnitType:
						IField ifieldCountLoadUnitType = idsem.SupportElementField("CountUnitType_CountLoadUnit");
						// A count load has one fixed unit, so the list holds a single entry whose
						// key and value are both the stored count unit.
						IList alTemp = new ArrayList(1);
						alTemp.Add(new DictionaryEntryEx(ifieldCountLoadUnitType.GetValue((int)oidUnitDemandLoadID), ifieldCountLoadUnitType.GetValue((int)oidUnitDemandLoadID)));
						return alTemp;
					case UnitDemandLoadTypeEnum.PopulationBasedType:
                        return Syrofen.Water.Forms.Library.UtilityLibrary.DimensionListToDictionary(Syrofen.Support.Units.Dimension.Population.AvailableUnitsSorted);
				}
			}
			// Also reached for any load type that the switch does not handle.
			return al;
		}

		private void EditUnitDemandPattern()
		{
			this.EditPattern("UnitDemandLoadCollection_UnitDemandPatternID");
		}

		private void EditPattern(string patternFieldName)
		{
			//Commit the changes to the temporary collection.  We need to do this so that the 
			//pattern that are created are used. 
			m_boolIsCommitting = true;
			// The flag is raised around Commit so that any CalculateBaseDemand reached during it
			// returns without recomputing.
			this.Commit();
			m_boolIsCommitting = false;

			//Instantiate the comprehensive Demand pattern editor
			Syrofen.Water.Forms.Application.Components.Patterns.PatternEditorFormModel patternEditorFM = WaterEditorFormModelFactory.NewPatternEditorFormModel();
			Syrofen.Water.Forms.Forms.Components.Patterns.PatternEditorForm patternEditorForm = new Syrofen.Water.Forms.Forms.Components.Patterns.PatternEditorForm(patternEditorFM);

			// The editor works out which pattern this collection's pattern field refers to, and
			// that pattern is highlighted when the dialog opens.
			int intUnitDemandPatternID = patternEditorFM.GetEditPatternId(this, patternFieldName);

			patternEditorFM.InitiallyHighlightedPatternId = intUnitDemandPatternID;
			// Shown modally against the application's owner window; the method returns only after
			// the dialog closes.
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(patternEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);
		}
		
		private IList HandleGetPatternList(IFieldDefinition afd, int aintId)
		{
			// With no open project no patterns can be listed, so an empty list is returned.
			if (this.ApplicationModel.ProjectManager.CurrentProject != null && this.ApplicationModel.ProjectManager.CurrentProject.IsOpen)
			{
					Syrofen.Domain.IDomainDataSet dds = (this.ApplicationModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).DomainDataSet;

					Syrofen.Domain.ISupportElementManager sem = dds.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
					IField ifEntryType = sem.SupportElementField("PatternCategory");

					//Create filters
					IFilterContext ifc = new FilterContext(ifEntryType, ComparisonOperator.EqualTo, 0);
					// The filter limits the selected pattern ids to those whose PatternCategory
					// equals 0, and the sort collection is empty.
					FilterContextCollection fcc = new FilterContextCollection(new IFilterContext[] { ifc });

					HmIDCollection idCurrentIndexPatterns = (HmIDCollection)sem.SelectElementIDs(new SortContextCollection(), fcc);

                    IField fieldLabel = dds.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.SupportElement, 50);

					// The wrapper adds a FixedPattern entry with value 0 alongside the filtered
					// patterns and formats their labels with the project's identifier format.
					Syrofen.Framework.Adapting.ModelingElementManagerWrapper mfmWrapper = new Syrofen.Framework.Adapting.ModelingElementManagerWrapper(idCurrentIndexPatterns, sem, true,
						new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0),
						this.ApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

					return mfmWrapper.AvailableChoices(afd, aintId);
			}
			return new ArrayList();
		}

		/// <summary>
		/// Launch form to allow the user to edit (create new) a UNit Demand load
		/// </summary>
		private void EditUnitDemandLoad()
		{
			Syrofen.Water.Forms.Application.Components.UnitDemandEditorFormModel udLoadEditorFM = WaterEditorFormModelFactory.NewUnitDemandEditorFormModel();
			Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm udLoadEditorForm = new Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm(udLoadEditorFM);
			// Loads may have changed once the modal load editor closes, so the base flows that
			// depend on them are recomputed below.
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(udLoadEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);

			// Only collection managers that implement the bulk recompute interface are refreshed;
			// otherwise nothing further happens.
			if (this.CollectionFieldListManager is Syrofen.Domain.ModelingObjects.Water.IUnitDemandBulkReCompute)
			{
				//Update collections which have unit demand loads associated with them
				((Syrofen.Domain.ModelingObjects.Water.IUnitDemandBulkReCompute)this.CollectionFieldListManager).ReComputeAll();
				// A FilterChanged notification with no indices tells listeners to reload; it does
				// not trigger CalculateBaseDemand, which reacts only to PositionChanged.
				this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.FilterChanged, new ArrayList()));
			}
		}

		private IList HandleGetUnitLoadList(IFieldDefinition afd, int aintId)
		{
			if (this.ApplicationModel.ProjectManager.CurrentProject != null && this.ApplicationModel.ProjectManager.CurrentProject.IsOpen)
			{
				IDomainProject idp = (IDomainProject)this.ApplicationModel.ProjectManager.CurrentProject;
				Syrofen.Domain.ISupportElementManager sem = idp.DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
				// Lists every unit demand load of the manager, formatted with the project's
				// identifier format.
				Syrofen.Framework.Adapting.ModelingElementManagerWrapper mfmw = new Syrofen.Framework.Adapting.ModelingElementManagerWrapper(sem, true, this.ApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat);
				return mfmw.AvailableChoices(afd, aintId);
			}
			return new ArrayList();
		}

		/// <summary>
		/// Calculates the base demand when a value is entered into the FlowDemand table.  The currentPosition
		/// is the table row index
		/// </summary>
		/// <param name="currentPosition"></param>
		private void CalculateBaseDemand(int currentPosition)
		{
			// A position of -1 means there is no current row.
			if (currentPosition == -1)
			{
				return;
			}
			// Skips recomputation while edits are committed, which also stops the
			// EndEdit/BeginEdit below from re-entering this method.
			if (m_boolIsCommitting)
			{
				return;
			}
			IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandLoadID");
			if (ipfd != null)
			{
				object oValue = ipfd.GetValueAt(currentPosition);
				// Rows with no load, or with a value that is not an integer, keep their base flow;
				// IDs of 0 or below are ignored as well.
				if (oValue != null && oValue != DBNull.Value && oValue is Int32)
				{
					int intUnitDemandLoadID = (int)oValue;
					if (intUnitDemandLoadID > 0)
					{
						Syrofen.Domain.ISupportElementManager idsem = ((Syrofen.Framework.Application.IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
						IUnitizedField iudUDLoad = (IUnitizedField)idsem.SupportElementField("UnitDemandLoad_UnitLoad");
						// Both unitized fields are switched to CFS before use, so the product is
						// in CFS whatever the display units are; this changes the working unit of
						// the field objects returned here.
						iudUDLoad.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(Syrofen.Support.Units.Unit.CFS);
						double dblUnitLoadInCFS = (double)iudUDLoad.GetValue(intUnitDemandLoadID);

						IUnitizedField iufDLNumberOfLoadingUnits = (IUnitizedField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
						// The number of units is read by element id, not by grid position.
						double numUnits = (double)iufDLNumberOfLoadingUnits.GetValue(this.ElementIdAt(currentPosition));

						IUnitizedField iudfBaseDemand = (IUnitizedField)this.CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");

						// The product is written to the collection field for the row's element;
						// for example 4 units × 0.5 CFS = 2.0 CFS.
						iudfBaseDemand.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(Syrofen.Support.Units.Unit.CFS);
						((IEditField)iudfBaseDemand).SetValue(this.ElementIdAt(currentPosition), numUnits * dblUnitLoadInCFS);

						IPositioningFieldDefinition ipfdCalculatedBaseDemand = (IPositioningFieldDefinition)this.FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandBaseFlow");
						// The same value is set on the grid's field definition at the row
						// position, so the displayed cell matches the stored value.
						ipfdCalculatedBaseDemand.SetValueAt(currentPosition, numUnits * dblUnitLoadInCFS);

						// EndEdit/BeginEdit commits the row and reopens editing while the flag is
						// raised, so the commit cannot recurse into this method.
						m_boolIsCommitting = true;
						this.EndEdit();
						this.BeginEdit();
						m_boolIsCommitting = false;
					}
				}
			}
		}

		private IParentFormUIModel ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel;
			}
		}

		private Syrofen.Drawing.Control.Application.GraphicalApplicationModel ApplicationModel
		{
			get
			{
				// Hard cast: if the parent's application model is not a GraphicalApplicationModel,
				// an InvalidCastException is thrown here.
				return (Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ParentFormUIModel.ApplicationModel;
			}
		}

		private Syrofen.Water.Forms.Application.WaterEditorFormModelFactory WaterEditorFormModelFactory
		{
			// Hard cast: if the application's editor form model factory is not a
			// WaterEditorFormModelFactory, an InvalidCastException is thrown here.
			get { return (Syrofen.Water.Forms.Application.WaterEditorFormModelFactory)ApplicationModel.EditorFormModelFactory; }
		}

		protected override void OnItemsChanged(ItemsChangedEventArgs e)
		{
			// Only position changes that list row indices recompute base flows, and they do so
			// before the base class raises the event, so listeners see the updated values; other
			// change types pass straight through.
			if (e.ItemChangeType == ItemChangeType.PositionChanged && e.ItemIndices.Count > 0)
			{
				for (int intCount = 0; intCount < e.ItemIndices.Count; intCount++)
				{
					this.CalculateBaseDemand((int)e.ItemIndices[intCount]);
				}
			}
			base.OnItemsChanged(e);
		}
	}
}
