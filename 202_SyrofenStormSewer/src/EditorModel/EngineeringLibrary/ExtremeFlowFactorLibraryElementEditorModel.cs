/*
 * Edits one extreme flow factor entry of the engineering library, which the model reaches as its
 * Manager cast to IEngineeringLibrary. InitializeFieldDefinitions builds the field set: read-only
 * reference, source, id and label fields, an editable notes field, two choice fields that select
 * table or equation data, two table collections, the equation cutoff, unit choices and
 * coefficients. The table collections and the notes field carry extra edit commands that open
 * modal dialogs, and the table editors call Commit when their dialog closes. Commit saves through
 * the base, then through the library when it is editable, and then raises a change event for bound
 * views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors;
using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using TextManager=Syrofen.Support.Support.TextManager;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    public class ExtremeFlowFactorLibraryElementEditorModel : DomainElementEditorModelBase
    {
        /// <summary>
        /// Set once at construction; IsReadOnly returns it, and the Allow* properties read
        /// IsReadOnly.
        /// </summary>
        private bool m_IsReadOnly;
        private IApplicationModel m_ApplicationModel;

        #region Constructors

        /// <summary>
        /// The read-only flag and the application model are only stored here; all other arguments
        /// go to the base.
        /// </summary>
        public ExtremeFlowFactorLibraryElementEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm,
            DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel appModel, bool isReadOnly)
            : base("ExtremeFlowFactor Library Reference", 3, amanager, anpm, achannel, aundomanager, project)
        {
            m_IsReadOnly = isReadOnly;
            m_ApplicationModel = appModel;
        }

        #endregion

        #region Methods

        public override int Commit()
        {
            // The base commit runs first and its return value is what the caller gets; the library
            // commit that follows does not change it.
            int retval = base.Commit();

            // AND update library.
            if (EngineeringLibrary != null && EngineeringLibrary.IsEditable)
                EngineeringLibrary.Commit();

            // An empty ItemsModified list is raised so that bound views refresh after every commit, even
            // when no single item is named.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));

            return retval;
        }

        #endregion

        #region Overloaded Properties

        public override bool AllowEdit
        {
            get
            {
                if (IsReadOnly)
                    return false;
                else
                    return true;
            }
        }

        public override bool AllowNew
        {
            // New items are allowed only when the editor is not read-only.
            get { return !IsReadOnly; }
        }

        public override bool AllowRemove
        {
            get
            {
                // Both branches return false, so this class refuses removal whatever the read-only
                // flag is; the property grid subclass overrides this.
                if (IsReadOnly)
                    return false;
                return false;
            }
        }

        public override string Label
        {
            get
            {
                // Lower-casing with the invariant culture keeps the text key the same under any
                // machine locale; a Name of "Abc" looks up "abc". A null Name throws here.
                string name = Name.ToLower(CultureInfo.InvariantCulture);

                return TextManager.Current[name];
            }
        }

        public virtual bool IsReadOnly
        {
            // Being virtual, this can be overridden in a derived model, and the Allow* properties
            // here read it through that override.
            get
            {
                return m_IsReadOnly;
            }
        }
        #endregion //Overloaded Properties


        #region Overloaded methods

        protected override void InitializeFieldDefinitions()
        {
            // Each Add is immediately followed by a cast of the last entry to adjust it, so every
            // setting must stay directly after its own Add or it lands on the wrong definition.
            // The reference and source fields get GetReference so they can reach the entry by
            // ElementId.
            IField fd = new EngineeringReferenceGuidField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, fd, fd.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            fd = new EngineeringLibrarySourceField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, fd, fd.Name, String.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Initialize general category fields.
            IEditField fdtype = (IEditField)Manager.ModelingElementField("ElementID");
            // ElementID and Label come from the element manager and are shown read-only; Notes,
            // below, stays editable.
            fdtype.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, fdtype, fdtype.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            fdtype = (IEditField)Manager.ModelingElementField("Label");
            fdtype.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            fdtype = (IEditField)Manager.ModelingElementField("Notes");
            fdtype.Category = "GeneralCategory";
            // Notes keeps its default value and gains an edit command that opens the notes dialog
            // through EditNotes.
            FieldDefinitions.Add(new DomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
                TextManager.Current["edit"], new SimpleCommand(EditNotes)));

            //SourceDataType
            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("SourceDataType");
            fdtype.Category = "ExtremeFlowFactorCategory";
            // SourceDataType and EffDataType are the two choices whose values
            // FilteredFieldDefinitions in the property grid model reads to pick the visible
            // fields.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fdtype.Name, this, (IEnumeratedField)fdtype));

            //EffDataType
            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffDataType");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fdtype.Name, this, (IEnumeratedField)fdtype));


            // Add EffBaseLoad table collection field.
            AddEffBaseLoadCollectionFieldDefinition();
            // Both table collections are always added; which one the grid shows depends on
            // SourceDataType.
            AddEffPopulationCollectionFieldDefinition();

            // EffTableCurveCount
            fd = EngineeringLibrary.EngineeringLibraryField("EffTableCurveCount");
            // Added with a default of 0 and no category, unlike the fields around it.
            FieldDefinitions.Add(new DomainFieldDefinition(this, fd, fd.Name, 0));

            // ExtremeFlowFactor_CutOffValue
            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("ExtremeFlowFactor_CutOffValue");
            fdtype.Category = "ExtremeFlowFactorCategory";
            // The cutoff and the seven coefficients below all use the Double3Dot3 numeric
            // formatter.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            //ExtremeFlowFactor_FlowUnitID
            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("ExtremeFlowFactor_FlowUnitID");
            fdtype.Category = "ExtremeFlowFactorCategory";
            // The unit choice lists are filled on demand by GetFlowUnitList and GetPopUnitList;
            // entries display their Key and store their Value, and PickOnly limits input to those
            // entries.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetFlowUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            //ExtremeFlowFactor_PopUnitID
            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("ExtremeFlowFactor_PopUnitID");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetPopUnitList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffC1");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffC2");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffC3");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffE1");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffE2");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffM1");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));

            fdtype = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffEquationType_EffM2");
            fdtype.Category = "ExtremeFlowFactorCategory";
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fdtype, fdtype.Name, fdtype.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.Double3Dot3)]));
        }
        #endregion

        public IModelingElementManager Library
        {
            // Exposes the same Manager that EngineeringLibrary casts, typed only as
            // IModelingElementManager.
            get { return Manager; }
        }

        private void AddEffBaseLoadCollectionFieldDefinition()
        {
            // Both collection definitions wrap the same EffTableCurve library field. They differ
            // in definition name, table editor model type, edit command and the name constant they
            // are registered under, and FieldDefinitionNamed later finds each one by that
            // constant.
            IEditField fdCollection = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffTableCurve");
            fdCollection.Category = "ExtremeFlowFactorCategory";
            CollectionDomainFieldDefinition fdefColl = new CollectionDomainFieldDefinition("EffBaseLoadTableCollectionTableEditorModel",
                typeof(EffBaseLoadTableLibraryCollectionTableEditorModel), this,
                    NumericPresentationManager, fdCollection, ExtremeFlowFactorEditorModelBase.EffBaseLoadTable);

            fdefColl.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditEffBaseLoadCollection"],
                new SimpleCommand(EditEffBaseLoadCollection)));

            FieldDefinitions.Add(fdefColl);
        }

        private void AddEffPopulationCollectionFieldDefinition()
        {
            IEditField fdCollection = (IEditField)EngineeringLibrary.EngineeringLibraryField("EffTableCurve");
            fdCollection.Category = "ExtremeFlowFactorCategory";
            CollectionDomainFieldDefinition fdefColl = new CollectionDomainFieldDefinition("EffPopulationTableCollectionTableEditorModel",
                typeof(EffPopulationTableLibraryCollectionTableEditorModel), this,
                    NumericPresentationManager, fdCollection, ExtremeFlowFactorEditorModelBase.EffPopulationTable);

            fdefColl.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditEffPopulationCollection"],
                new SimpleCommand(EditEffPopulationCollection)));

            FieldDefinitions.Add(fdefColl);
        }

        private void EditEffPopulationCollection()
        {
            // Finds the population definition by the constant it was added under, shows the
            // generic collection editor modally over the owner window, and commits once the dialog
            // returns, whatever the user chose.
            CollectionDomainFieldDefinition collDef = (CollectionDomainFieldDefinition)FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffPopulationTable);
            GenericCollectionEditorFormModel model = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel",
                this, collDef, null);

            GenericCollectionEditorForm form = new GenericCollectionEditorForm(model, false, false);

            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);

            // Committing here also raises the ItemsModified event, so views bound to this model
            // refresh after the dialog.
            Commit();
        }

        private void EditEffBaseLoadCollection()
        {
            CollectionDomainFieldDefinition collDef = (CollectionDomainFieldDefinition)FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffBaseLoadTable);
            GenericCollectionEditorFormModel model = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel",
                this, collDef, null);

            // The base load dialog also receives a help id; the population dialog gets none.
            model.SetHelpId( "60073" );

            GenericCollectionEditorForm form = new GenericCollectionEditorForm(model, false, false);

            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);

            Commit();
        }            

        private IList GetFlowUnitList(IFieldDefinition afd, int aintPosition)
        {
            // Both parameters are ignored; the list is rebuilt on every call from the sorted
            // available units of the flow dimension.
            return UnitLibrary.DimensionListToDictionary(Dimension.Flow.AvailableUnitsSorted);
        }

        private IList GetPopUnitList(IFieldDefinition fd, int id)
        {
            // Same as GetFlowUnitList, but for the population dimension.
            return UnitLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);
        }

        private IEngineeringReference GetReference()
        {
            // Looks up the entry by the model's current ElementId; the explicit cast throws if the
            // element is not an IEngineeringReference.
            return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
        }

        private void EditNotes()
        {
            // The notes dialog edits through this model. Unlike the table editors, no Commit
            // follows here.
            NotesFieldEditorFormModel NotesModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm NotesForm = new NotesFieldEditorForm(NotesModel);
            FormLibrary.ShowDialog(NotesForm, m_ApplicationModel.UserInterface.OwnerWindow, true);
        }
        #region Properties

        protected IEngineeringLibrary EngineeringLibrary
        {
            // Casts on every access; a Manager that is not an IEngineeringLibrary throws here,
            // while a null Manager yields null, which Commit checks for.
            get { return (IEngineeringLibrary)Manager; }
        }

        protected IApplicationModel ApplicationModel
        {
            get { return m_ApplicationModel; }
        }

        #endregion Properties
    }
}
