/*
 * Shows the label generators of an ElementLabelGeneratorManager as a grid with one generator per
 * row. The constructor first registers named field definitions, then builds a column list that
 * looks those definitions up by name. The read-only Label field supplies the row headers through
 * GetRowLabelAt instead of a column. Six property fields follow, then a computed Preview column
 * from ElementLabelPreviewFieldDefinition, which calls back into ElementPreviewLabelAt and falls
 * back to localized text when that throws. AllowNew and AllowRemove are turned off, and of the
 * grid capability flags only column width resizing is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// ElementLabelGeneratorManagerTableModel
    /// </summary>
    public class ElementLabelGeneratorManagerTableModel 
        : DisconnectedObjectEditorModelBase, IFlexGridTableEditorModel
    {
        /// <summary>
        /// Field initializers run before the base constructor, so this list exists before the
        /// constructor body fills it; ColumnDefinitions hands out this same instance rather than a
        /// copy.
        /// </summary>
        private IList               m_ilistColumnDefinitions         = new ArrayList(); 

        public ElementLabelGeneratorManagerTableModel(ElementLabelGeneratorManager amanager, NumericPresentationManager anpm) 
            : base("ElementLabelGeneratorManager", amanager, anpm)
        {
            // Both flags are cleared before the columns are built, so the model reports from the
            // start that rows can't be added or removed.
            AllowNew    = false;
            AllowRemove = false;
            // Runs last because it resolves every column through FieldDefinitionNamed, so the
            // field definitions must already be registered by then, under exactly the names it
            // uses.
            InitializeColumnDefinitions();
        }

        public bool SupportsSorting 
        {
            get { return false; }
        }

        public bool SupportsColumnReordering 
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing 
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing 
        {
            get { return false; }
        }

        /// <summary>
        /// The only capability flag that returns true; sorting, column or row reordering, row
        /// height resizing and column label editing are all reported as unsupported.
        /// </summary>
        public bool SupportsColumnWidthResizing 
        {
            get { return true; }
        }

        public IList ColumnDefinitions
        {
            get
            {
                return m_ilistColumnDefinitions;
            }
        }

        /// <summary>
        /// used by Library Table main label or Flex table row labels
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            // Label is not among the columns, so its values reach the grid only here; the
            // definition is cast to IPositioningFieldDefinition to read by row index, and a value
            // that is not a string makes the cast to string throw InvalidCastException.
            IPositioningFieldDefinition ilabel = (IPositioningFieldDefinition)FieldDefinitionNamed("ElementLabelGenerator.Label");
            // The text passes through StripAmpersands before it is used as a row label.
            return StringLibrary.StripAmpersands((string)ilabel.GetValueAt(aindex));
        }

        /// <summary>
        /// ElementLabel for the element at the given position
        /// </summary>
        public string ElementPreviewLabelAt(int aiPosition)
        {
            // The position indexes the manager's Elements() collection directly and the result is
            // cast to ElementLabelGenerator; when called from
            // ElementLabelPreviewFieldDefinition.GetValueAt, any exception from the lookup, the
            // cast or ElementLabel() is caught there and replaced by not-available text.
            ElementLabelGenerator ielementLabelGenerator = (ElementLabelGenerator)ElementLabelGeneratorManager.Elements()[aiPosition];

            return ielementLabelGenerator.ElementLabel();
        }

        #region DisconnectedObjectEditorModelBase members

        /// <summary>
        /// DefaultPosition
        /// </summary>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            // Returns NO_POSITION whatever manager is passed; the argument is not read.
            return ElementEditorModelBase.NO_POSITION;
        }

        /// <summary>
        /// Core element properties
        /// </summary>
        protected override string [] ElementProperties
        {
            get 
            {
                // These six names are not in field or column order; the order of the grid's
                // columns comes from InitializeColumnDefinitions.
                return new string[] {   "Digits", 
                                        "Increment",
                                        "Next",
                                        "Prefix",
                                        "Suffix",
                                        "On"
                                    };
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IField      ifield;
            // The order of the Add calls below fixes the order of FieldDefinitions: Label, On,
            // Next, Increment, Prefix, Digits, Suffix, then Preview.
            IDictionary idictionary = SupportedAttributeMap();

            ifield            = (IField)idictionary["ElementLabelGenerator.Label"];
            FieldDefinition labelDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            // Only the Label definition gets an explicit caption, from the localized "element"
            // text, and is made read-only; the other map-based definitions keep whatever label and
            // editability NewFieldDefinition gives them.
            labelDefinition.Label = TextManager.Current["element"];
            labelDefinition.ReadOnly = true;
            FieldDefinitions.Add(labelDefinition);

            ifield          = (IField)idictionary["ElementLabelGenerator.On"];
            FieldDefinition onDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(onDefinition);

            ifield          = (IField)idictionary["ElementLabelGenerator.Next"];
            FieldDefinition nextDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(nextDefinition);

            ifield           = (IField)idictionary["ElementLabelGenerator.Increment"];
            FieldDefinition incrementDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(incrementDefinition);

            ifield          = (IField)idictionary["ElementLabelGenerator.Prefix"];
            FieldDefinition prefixDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(prefixDefinition);

            ifield          = (IField)idictionary["ElementLabelGenerator.Digits"];
            FieldDefinition digitsDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(digitsDefinition);

            ifield          = (IField)idictionary["ElementLabelGenerator.Suffix"];
            FieldDefinition suffixDefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(suffixDefinition);

            // Preview has no entry in the attribute map, so it is added as a custom definition
            // whose Name is what InitializeColumnDefinitions looks up.
            IFieldDefinition ifieldPreview = new ElementLabelPreviewFieldDefinition(this);  // custom
            FieldDefinitions.Add(ifieldPreview);
        }

        #endregion

        private ElementLabelGeneratorManager ElementLabelGeneratorManager
        {
            get
            {
                // The cast holds because the constructor accepts only an
                // ElementLabelGeneratorManager and hands it to the base constructor.
                return (ElementLabelGeneratorManager)ElementManager;
            }
        }

        private void InitializeColumnDefinitions()
        {
            // Columns appear in this order with widths 10, 6, 12, 8, 8, 8 and 15; Label is left
            // out because it supplies the row headers instead.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.On"), 10, ColumnDefinitionHorizontalAlignment.Center));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Next"), 6, ColumnDefinitionHorizontalAlignment.Right));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Increment"), 12, ColumnDefinitionHorizontalAlignment.Right));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Prefix"), 8, ColumnDefinitionHorizontalAlignment.Left));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Digits"), 8, ColumnDefinitionHorizontalAlignment.Right));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Suffix"), 8, ColumnDefinitionHorizontalAlignment.Left));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabelGenerator.Preview"), 15, ColumnDefinitionHorizontalAlignment.Left));
        }

        /// <summary>
        /// Required for FlexGridTableEditorModel class.  Isn't serialized
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                // A fixed row-header width, the same however long the labels from GetRowLabelAt
                // are.
                return 20;
            }
        }
    }

    #region internal classes

    /// <summary>
    /// ElementLabelPreviewFieldDefinition
    /// </summary>
    internal class ElementLabelPreviewFieldDefinition : BindingFieldDefinitionBase
    {
        public ElementLabelPreviewFieldDefinition(ElementLabelGeneratorManagerTableModel amodel) 
            : base(amodel)
        {
            // Set once here; values come only from GetValueAt, and SetValueAt rejects every write.
            ReadOnly    = true;
        }

        public override FieldDataType FieldDataType 
        { 
            get { return FieldDataType.Text; } 
        }

        public override string Name 
        { 
            get { return "ElementLabelGenerator.Preview"; } 
        }

        public override object GetValueAt(int aposition)
        {
            // The bare catch turns any exception from the preview lookup into the short localized
            // not-available text instead of letting it propagate to the caller.
            try
            {
                return ElementLabelGeneratorManagerTableModel.ElementPreviewLabelAt(aposition);
            }
            catch
            {
                return TextManager.Current["notAvailable_short"];
            }
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // Writes are refused unconditionally, matching ReadOnly being set in the constructor.
            throw new NotSupportedException();
        }

        protected override string DefaultLabel
        {
            get 
            { 
                return TextManager.Current["preview"]; 
            }    
        }

        private ElementLabelGeneratorManagerTableModel ElementLabelGeneratorManagerTableModel
        {
            get
            {
                // Cast back to the model type the constructor requires, so ElementPreviewLabelAt
                // can be reached.
                return (ElementLabelGeneratorManagerTableModel)EditorModel;
            }
        }

    }

    #endregion
}
