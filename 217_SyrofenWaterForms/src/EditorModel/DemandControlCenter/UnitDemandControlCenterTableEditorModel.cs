/*
 * Builds a control-center table of unit demand loads for demand nodes. Its columns are id, label,
 * number of loading units, unit load, base flow, pattern and zone. The constructor stores the unit
 * demand load manager and then builds field definitions followed by columns, which take the
 * fields' order. Unit-load choices come from a lazily created, caching wrapper that is reset after
 * the load editor dialog closes and when the pattern cache is reset. Edits to loading units or
 * unit load commit at once and repaint the current row, with the Committing flag blocking
 * re-entry.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Framework.Windows;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms;
using System.Windows.Forms;
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;

namespace Syrofen.Water.Forms.EditorModel.DemandControlCenter
{
	public class UnitDemandControlCenterTableEditorModel : DemandControlCenterTableEditorModelBase
	{
        /// <summary>
        /// Source of unit-load choices; when null, this class's field and column setup adds
        /// nothing.
        /// </summary>
        private ISupportElementManager m_unitDemandLoadManager;
        /// <summary>
        /// Stays null until the first unit-load choice request creates it in HandleGetUnitLoads.
        /// </summary>
        private ModelingElementManagerWrapper m_wrapperUnitDemands;
		
		public UnitDemandControlCenterTableEditorModel(ICollectionFieldListManager cflm, string name, Syrofen.Framework.Manager.NumericPresentationManager npmgr, ISupportElementManager patternManager, IDomainElementManager demandNodeManager, IApplicationModel aapplicationModel, int elementTypeId, ISupportElementManager unitDemandLoadManager, IParentFormUIModel parentFormUIModel) : base(cflm, name, npmgr, patternManager, demandNodeManager, aapplicationModel, elementTypeId, parentFormUIModel)
		{
			m_unitDemandLoadManager = unitDemandLoadManager;

			// Columns are built from FieldDefinitions, so the fields must exist first, and both
			// steps need m_unitDemandLoadManager already stored.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		public override void ResetPatternCache()
		{
			base.ResetPatternCache();
			// The unit-load wrapper is cleared along with the pattern cache; the null check covers
			// a table whose unit-load choices were never requested.
			if (UnitDemandWrapper != null) UnitDemandWrapper.Reset();
		}

		public override void BatchAddNew(int elementID, double demand, int patternID, double unitDemand, int unitLoadID)
		{
			// The single-argument overload adds the row and returns its position, which the
			// setters below write to.
			int position = BatchAddNew(elementID);

			// Now add things that have changed as well, from decimal units, or whatever
			IDomainFieldDefinition uidef = null;

			uidef = (IDomainFieldDefinition)FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandPatternID");
			// Pattern and unit-load ids are written only when positive, so 0 or a negative id
			// leaves the new row's default. The number of loading units is always written, from
			// unitDemand.
			if (patternID > 0)
                uidef.SetValue(position, patternID);

			uidef = (IDomainFieldDefinition)FieldDefinitionNamed("UnitDemandLoadCollection_NumberOfLoadingUnits");
            uidef.SetValue(position, unitDemand);

            uidef = (IDomainFieldDefinition)FieldDefinitionNamed("UnitDemandLoadCollection_UnitDemandLoadID");
			if (unitLoadID > 0)
                uidef.SetValue(position, unitLoadID);
		}


		public override void Refresh()
		{
			// rather than a hackfix with Refresh(), we can do this: 
			IList il = new ArrayList(Count);
			// Reports every row as modified, so listeners reload all of them; for example, Count 3
			// gives indices 0, 1, 2.
			for (int i = 0; i < Count; i++)
				il.Add(i);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, il));
		}

        public override string Label
        {
            get
            {
                // The title comes from the UDCC_Report text entry, with TableLabel passed in.
                return TextManager.Current["UDCC_Report", TableLabel];
            }
        }

		/// <summary>
		/// Each block adds a definition and then configures it through FieldDefinitions[Count - 1],
		/// so those lines must directly follow their own Add; another Add in between would
		/// configure the wrong field. The order of the Adds is also the column order.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (UnitDemandLoadManager == null)
				return;
			
			IField f = null;

			// ID
            FieldDefinitions.Add(new DemandControlCenterIDFieldDefinition(this, IdField, IdField.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			// The Label
            f = new Syrofen.Water.Forms.Support.DemandControlCenter.DemandControlCenterLabelField(IdField, DemandNodeLabelField);

            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, string.Empty));

			// Demand Load - demand
			f = CrossElementFieldListManager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
            // Number of loading units uses the Demand formatter, and its ValueSet hook commits as
            // soon as a value is set.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField)f).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Demand)]));
			((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(UnitDemandControlCenterTableEditorModel_ValueSet);

			IEditField unitLoadField = (IEditField)(CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandLoadID"));
			f = new Syrofen.Domain.ModelingObjects.ReferenceField(unitLoadField);
			// Unit load is a pick-only reference choice with Key as display and Value as stored
			// id. HandleGetUnitLoads fills it even with no row position, and an extra command
			// opens the load editor.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleGetUnitLoads), true, 0));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate  = new ChoicesDelegate(HandleGetUnitLoads);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditDemandLoads"], new SimpleCommand(new CommandDelegate(EditDemandLoads))));
			((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(UnitDemandControlCenterTableEditorModel_ValueSet);

			// Demand Load - unit demand (read only)
			f = CrossElementFieldListManager.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
			// Base flow uses the UnitDemand formatter and is display only: it is read-only and
			// refuses set values.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField)f).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitDemand)]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			// Demand Load - Pattern
			IEditField patternField = (IEditField)(CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandPatternID"));
			f = new Syrofen.Domain.ModelingObjects.ReferenceField(patternField);
			// The pattern choice is set up like unit load but has no ValueSet hook, so changing it
			// does not commit at once.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f, new ChoicesDelegate(HandleGetPatternList), true, 0));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate  = new ChoicesDelegate(HandleGetPatternList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPatterns"], new SimpleCommand(new CommandDelegate(EditPatterns))));

			// Demand Zone
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, ZoneField, ZoneField.Name, 0));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)(FieldDefinitions[FieldDefinitions.Count - 1])).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(GetZoneID);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetZoneList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
		}

		protected override void InitializeColumnDefinitions()
		{
			if (UnitDemandLoadManager == null)
				return;

			// Go through fields, utilize their column def name and size
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				// Command fields get no column; every other field gets one, of size 20, in field
				// order.
				if (!(FieldDefinitions[i] is CommandFieldDefinition))
					ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 20));
			}
		}

		private IList HandleGetUnitLoads(IFieldDefinition afd, int id)
		{
			// Built once with the current project's identifier format and list caching on; the
			// cached list is kept until Reset.
			if (UnitDemandWrapper == null)
			{
				UnitDemandWrapper = new ModelingElementManagerWrapper(UnitDemandLoadManager, true, (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat);
				UnitDemandWrapper.CacheList = true;
			}

			return UnitDemandWrapper.AvailableChoices(afd, id);
		}

		private void EditDemandLoads()
		{
			GraphicalApplicationModel gam = (GraphicalApplicationModel) ApplicationModel;
            Syrofen.Water.Forms.Application.Components.UnitDemandEditorFormModel editor = ((Syrofen.Water.Forms.Application.WaterEditorFormModelFactory)gam.EditorFormModelFactory).NewUnitDemandEditorFormModel();
			Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm nonDimEditor = new Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm(editor);
			FormLibrary.ShowDialog(nonDimEditor, ApplicationModel.UserInterface.OwnerWindow, true);

			// Reset drops the cached list, so loads added or changed in the dialog appear in the
			// next choice list.
			UnitDemandWrapper.Reset();
		}

		private void UnitDemandControlCenterTableEditorModel_ValueSet(object sender, EventArgs e)
		{
			// If Commit or the repaint raises ValueSet again, the flag turns the nested call into
			// a no-op, so only the outer call commits and repaints.
			if (!Committing)
			{
				Committing = true;

				Commit();

				// refresh the rows.
				IList il = new ArrayList();
				// Only the current row is reported as modified, unlike Refresh, which reports
				// every row.
				il.Add(Position);
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, il));

				Committing = false;
			}
		}

		private ISupportElementManager UnitDemandLoadManager
		{
			get
			{
				return m_unitDemandLoadManager;
			}
		}
		
		private ModelingElementManagerWrapper UnitDemandWrapper
		{
			get
			{
				return m_wrapperUnitDemands;
			}
			set
			{
				m_wrapperUnitDemands = value;
			}
		}

		/// <summary>
		/// True only while the ValueSet handler is committing.
		/// </summary>
		private bool m_boolCommitting = false;
		private bool Committing
		{
			get
			{
				return m_boolCommitting;
			}
			set
			{
				m_boolCommitting = value;
			}
		}
	}
}
