/*
 * Provides a list-view editor model for unit carbon emission elements, each with an ID, a label,
 * notes and a unitized emission factor. Rows are labelled by their Label field, which can also be
 * edited from the row header. The constructor builds a one-column layout holding only the label.
 * The IListViewEditorModel flags turn off checkboxes, column label editing, column reordering, row
 * resizing and row reordering. They keep sorting, column resizing and row label editing.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class UnitCarbonEmissionsEditorModel : DomainElementEditorModelBase, IListViewEditorModel
    {
        #region Fields

        /// <summary>
        /// Holds the column list exposed by ColumnDefinitions. It is filled only by the private
        /// InitializeColumnDefinitions.
        /// </summary>
        private IList m_columnDefinitions;
        #endregion

        #region Constructors

        public UnitCarbonEmissionsEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project)
            : base("UnitCarbonEmissionsEditorModel", 202, manager, npm, channel, undomanager, project)
        {
            // This runs in the constructor body, after the base constructor has returned.
            InitializeColumnDefinitions();
        }
        #endregion

        #region Properties
        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }


        public IList ColumnDefinitions
        {
            get { return m_columnDefinitions; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Checkboxes are not supported, so this reports every row as unchecked, and SetCheckedAt
        /// below always returns false.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// The value is cast to String, so a Label field holding another type would throw here.
        /// </summary>
        public String GetRowLabelAt(int aindex)
        {
            return (String)Manager.ModelingElementField("Label").GetValue(ElementIdAt(aindex));
        }

        /// <summary>
        /// Writes the new label straight to the element's Label field and always reports success.
        /// </summary>
        public bool SetRowLabelAt(int aposition, String alabel)
        {
            ((IEditField)Manager.ModelingElementField("Label")).SetValue(ElementIdAt(aposition), alabel);
            return true;
        }
        #endregion

        #region DomainElementEditorModelBase Overrides
        protected override void InitializeFieldDefinitions()
        {
            IField field;

            field = Manager.ModelingElementField("ElementID");
            // The ID is shown but set read-only, so it can't be changed from the grid.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = Manager.ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));


            // The emission factor is read through the typed manager, and its unitized definition
            // uses the formatter named by the field's type.
            field = UnitCarbonEmissionElementManager.UnitCarbonEmission_CarbonEmissionFactorField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// New elements get an untitled label built from the localized "NewUnitCarbonEmissionLabel"
        /// text and the manager's existing elements.
        /// </summary>
        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewUnitCarbonEmissionLabel"], Manager);
        }
        #endregion

        # region Private Properties
        /// <summary>
        /// Casts Manager to the unit carbon emission manager on every access, which throws if the
        /// model was built with any other manager type.
        /// </summary>
        private UnitCarbonEmissionElementManager UnitCarbonEmissionElementManager
        {
            get { return (Syrofen.Domain.ModelingObjects.Water.UnitCarbonEmissionElementManager)Manager; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates a new list sized for its single Label column, which replaces any earlier list.
        /// FieldDefinitionNamed("Label") must already resolve to a definition at this point.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            m_columnDefinitions = new ArrayList(1);
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));  // Extra wide for text entry


        }
        #endregion
    }
}
