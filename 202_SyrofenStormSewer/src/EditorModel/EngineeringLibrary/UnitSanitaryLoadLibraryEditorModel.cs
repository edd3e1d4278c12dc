/*
 * Defines the editor model for a unit sanitary load library entry. It builds the field definitions
 * for every load type, reads the entry and the unit choice lists from the engineering library that
 * serves as this model's manager, and writes changes back through Commit.
 * InitializeFieldDefinitions adds every field whatever load type is selected; choosing which ones
 * to show is left to subclasses such as the property-grid model. The read-only flag given to the
 * constructor is kept for the model's lifetime and drives the Allow permissions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    public class UnitSanitaryLoadLibraryEditorModel : DomainElementEditorModelBase
	{

        #region Private Fields
        /// <summary>
        /// Set once from the constructor and only read afterwards, through IsReadOnly.
        /// </summary>
        private bool m_boolIsReadOnly;

        #endregion //Private Fields

        #region Constructors

        public UnitSanitaryLoadLibraryEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel,
			UndoManager aundomanager, Syrofen.Framework.Application.IDomainProject project, Syrofen.Framework.Application.IApplicationModel aapplicationModel, bool isReadOnly)
			: base("FlowHeadlossCurveLibraryEditorModel", 104, amanager, anpm, achannel, aundomanager, project)
		{
            m_boolIsReadOnly = isReadOnly;
        }

		#endregion //Constructors

		#region Properties
		/// <summary>
		/// The manager passed to the constructor is treated as the engineering library. The
		/// explicit cast throws InvalidCastException if the manager is of any other type, so this
		/// model needs an IEngineeringLibrary manager.
		/// </summary>
		protected IEngineeringLibrary EngineeringLibrary
		{
			get
			{
				return (IEngineeringLibrary)this.Manager;
			}
		}
		#endregion //Properties

		#region Methods

		public override int Commit()
		{
			// The base commit runs first, and its ID is what the caller gets back. The library
			// itself is committed only when it exists and is editable, so a library that is not
			// editable does not stop the base changes from being committed.
			int id = base.Commit();
			if (this.EngineeringLibrary != null && this.EngineeringLibrary.IsEditable)
			{
				this.EngineeringLibrary.Commit();
			}
			// ItemsModified is raised after both commits with an empty item list, so listeners
			// learn that something changed without being told which items.
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new System.Collections.ArrayList()));
			return id;
		}
		/// <summary>
		/// Gets a value indicating whether [allow edit].
		/// </summary>
		/// <returns>
		/// true if [allow edit]; otherwise, false.
		/// </returns>
		public override bool AllowEdit
		{
			get
			{
                // Editing is refused whenever IsReadOnly is true; because IsReadOnly is virtual, a
                // subclass can change this rule.
                if (this.IsReadOnly) return false;
				return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [allow new].
		/// </summary>
		/// <returns>
		/// true if [allow new]; otherwise, false.
		/// </returns>
		public override bool AllowNew
		{
			// Note the result: this returns false when the model is read-only, and true
			// otherwise.
			get
			{
                if (this.IsReadOnly) return false;
                return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [allow remove].
		/// </summary>
		/// <returns>
		/// true if [allow remove]; otherwise, false.
		/// </returns>
		public override bool AllowRemove
		{
			get
			{
                if (this.IsReadOnly) return false;
                return false;
			}
		}
		public override string Label
		{
			get
			{
				// The label comes from the localized text table, keyed by the model name in
				// invariant lower case, so the key is the same under every culture. For example, a
				// name of "Abc" looks up "abc".
				return TextManager.Current[this.Name.ToLower(CultureInfo.InvariantCulture)];
			}
		}

        /// <summary>
        /// Virtual so that a subclass can change the rule; by default it returns the flag passed to
        /// the constructor.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return m_boolIsReadOnly;
            }
        }
        
        #endregion //Methods

        #region Protected Methods

        /// <summary>
        /// Builds a definition for every field of every load type in one pass. Each Add is followed
        /// by indexing FieldDefinitions[Count - 1] to adjust the definition just added. These steps
        /// must stay in this order, because inserting another Add between them would change which
        /// definition receives the setting.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
			// The reference and source fields get their values through GetReference, which looks
			// up the current element each time it is called rather than once here.
			IField field = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(this.GetReference));
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

			field = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(this.GetReference));
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ""));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				
			// ElementID, Label, the reference and the source are shown but made read-only; Notes
			// stays editable.
			field = this.Manager.ModelingElementField("ElementID");
			field.Category = "GeneralCategory";
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

			field = this.Manager.ModelingElementField("Label");
			field.Category = "GeneralCategory";
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            // Besides normal inline editing, Notes gets an extra localized "edit" command that
            // runs EditNotes.
            field = this.Manager.ModelingElementField("Notes");
            field.Category = "GeneralCategory";
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            ((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["edit"], new SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(this.EditNotes))));

            field = EngineeringLibrary.EngineeringLibraryField("UnitSanitaryLoad_UnitLoad");
            // The unit load uses the Partial numeric formatter, while the population equivalent
            // fields below use Whole. The formatter key is the enum member name in lower case.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Partial.ToString().ToLowerInvariant()]));

            field = EngineeringLibrary.EngineeringLibraryField("UnitSanitaryLoadType");
            // The load type is a choice field built from the enumerated library field; its value
            // is what the property-grid subclass switches on.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field));
            
            field = EngineeringLibrary.EngineeringLibraryField("AreaBasedType_AreaUnit");
            // The unit fields take their choices from the GetAreaUnitList, GetDischargeUnitList
            // and GetPopulationUnitList callbacks. The display and value members are set to Key
            // and Value so that the grid reads the entries those callbacks return.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this,field,new ChoicesDelegate(GetAreaUnitList),true,Unit.AcreFeet.EnumValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

            field = EngineeringLibrary.EngineeringLibraryField("AreaBasedType_AreaPopulationEquivalent");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,field,field.Name,(field as IEditField).DefaultValue,this.NumericPresentationManager[StandardNumericFormatters.Whole.ToString().ToLowerInvariant()]));

            field = EngineeringLibrary.EngineeringLibraryField("AreaBasedType_AreaReportPopEquivalent");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = EngineeringLibrary.EngineeringLibraryField("CountBasedType_CountLoadUnit");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = EngineeringLibrary.EngineeringLibraryField("CountBasedType_CountPopEquivalent");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Whole.ToString().ToLowerInvariant()]));

            field = EngineeringLibrary.EngineeringLibraryField("CountBasedType_CountReportAdjustedEquivalent");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = EngineeringLibrary.EngineeringLibraryField("DischargeBasedType_DischargeUnitLoadUnit");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, new ChoicesDelegate(GetDischargeUnitList), true, Unit.CFS.EnumValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

            field = EngineeringLibrary.EngineeringLibraryField("DischargeBasedType_DischargePopEquivalent");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Whole.ToString().ToLowerInvariant()]));

            field = EngineeringLibrary.EngineeringLibraryField("DischargeBasedType_DischargeReportAdjustedPopulation");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = EngineeringLibrary.EngineeringLibraryField("PopulationBasedType_PopSanitaryUnitLoadUnit");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, new ChoicesDelegate(GetPopulationUnitList), true, Unit.Capita.EnumValue));
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
		}

		/// <summary>
		/// Opens the notes editor as a modal dialog, owned by the application's owner window, with
		/// this model as the source of the notes.
		/// </summary>
		private void EditNotes()
		{
            Syrofen.Framework.Dialogs.NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(this.ActiveProject().ProjectManager.ApplicationModel, this);
			Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm frm = new Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm(model);
            FormLibrary.ShowDialog(frm, this.ActiveProject().ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true);
		}

		private IEngineeringReference GetReference()
		{
			// Looked up by the current ElementId on each call. The cast throws if the element is
			// not an IEngineeringReference.
			return (IEngineeringReference)this.EngineeringLibrary.Element(this.ElementId);
		}

		/// <summary>
		/// The field definition and position arguments are ignored, so every row gets the same
		/// sorted list of area units, converted by UnitLibrary into the keyed entries the choice
		/// field displays.
		/// </summary>
		private IList GetAreaUnitList(IFieldDefinition afd, int aintPosition)
		{
            return UnitLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted);
		}

		private IList GetDischargeUnitList(IFieldDefinition afd, int aintPosition)
		{
            // Same as GetAreaUnitList, but for flow units.
            return UnitLibrary.DimensionListToDictionary(Dimension.Flow.AvailableUnitsSorted);		
        }

        private IList GetPopulationUnitList(IFieldDefinition afd, int aintPosition)
		{
            // Same as GetAreaUnitList, but for population units.
            return UnitLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);		
        }

        #endregion //Private Methods

    }
}
