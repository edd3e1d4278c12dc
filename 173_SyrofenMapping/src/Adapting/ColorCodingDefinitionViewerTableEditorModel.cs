/*
 * Shows a color coding definition's legend rows in a flex grid as a read-only table. Field
 * definitions for Color, InRangeOperator, Value and Multiplier come from the supported attribute
 * map, and each is marked read-only. The constructor then picks columns from them according to the
 * element manager's ColorCodingOptions. Users can resize column widths, and SaveColumnWidths
 * copies the widths back into an ElementSymbologyColorCodingDefinition using the same
 * option-specific column order. The element manager must be a
 * ColorCodingDefinitionViewerElementManager, because both column methods reach it through a cast.
 */
#region Using Statements

using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Contains all state required to display Color Coding Definitions in a flexgrid.
    /// </summary>
    public class ColorCodingDefinitionViewerTableEditorModel : DisconnectedObjectEditorModelBase,
                                                               ITableEditorModel,
                                                               IFlexGridTableEditorModel
    {
        #region Private Fields

        /// <summary>
        /// Created lazily by ColumnDefinitions and filled in the constructor. Its order is the
        /// index contract that SaveColumnWidths reads.
        /// </summary>
        private IList m_listColumnDefinitions;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The constructor that takes the manager of the content shown in the flex grid.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public ColorCodingDefinitionViewerTableEditorModel(IObjectListManager manager)
            : base("ColorCodingDefinitionViewerTableEditorModel", manager, null)
        {
            // Column setup looks field definitions up by name, so InitializeFieldDefinitions must
            // already have added them by the time the constructor body runs.
            InitializeColumnDefinitions();
        }

        #endregion Constructors

        #region ITableEditorModel Members

        /// <summary>
        /// Stub function from the interface.
        /// </summary>
        /// <param name="aindex"></param>
        /// <returns></returns>
        public string GetRowLabelAt(int aindex)
        {
            // Legend rows have no row labels, which matches RowHeaderColumnWidthInCharacters
            // returning 0.
            return string.Empty;
        }

        /// <summary>
        /// Rows and columns stay in the order the definition supplies them: reordering and sorting
        /// are both turned off.
        /// </summary>
        public bool SupportsRowReordering
        {
            get 
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    // A capacity of 4 is the largest column count. It is reached with
                    // ColorAndSize: color, operator, value and multiplier.
                    m_listColumnDefinitions = new ArrayList(4);
                }

                return m_listColumnDefinitions;
            }
        }
        #endregion ITableEditorModel Members

        #region Public Methods
        /// <summary>
        /// Function to Save the Column Widths in the definition.
        /// </summary>
        /// <param name="colorCodingDefinition"></param>
        public void SaveColumnWidths(ElementSymbologyColorCodingDefinition colorCodingDefinition)
        {
            // The indices must mirror InitializeColumnDefinitions for the same option. For
            // example, under Size column 0 is Multiplier, so its width goes to
            // LegendSizeColumnWidth and LegendColorColumnWidth is left as it was. Any option other
            // than these three cases writes nothing.
            switch (ColorCodingDefinitionViewerElementManager.ColorCodingOptions)
            {
                case ElementSymbologyColorCodingOptions.Color:
                    colorCodingDefinition.LegendColorColumnWidth = ((ColumnDefinition)ColumnDefinitions[0]).WidthInCharacters;
                    colorCodingDefinition.LegendOperatorColumnWidth = ((ColumnDefinition)ColumnDefinitions[1]).WidthInCharacters;
                    colorCodingDefinition.LegendValueColumnWidth = ((ColumnDefinition)ColumnDefinitions[2]).WidthInCharacters;
                    break;
                // Only this option has a fourth column, the Multiplier at index 3, so it is the
                // only case that sets all four legend widths.
                case ElementSymbologyColorCodingOptions.ColorAndSize:
                    colorCodingDefinition.LegendColorColumnWidth = ((ColumnDefinition)ColumnDefinitions[0]).WidthInCharacters;
                    colorCodingDefinition.LegendOperatorColumnWidth = ((ColumnDefinition)ColumnDefinitions[1]).WidthInCharacters;
                    colorCodingDefinition.LegendValueColumnWidth = ((ColumnDefinition)ColumnDefinitions[2]).WidthInCharacters;
                    colorCodingDefinition.LegendSizeColumnWidth = ((ColumnDefinition)ColumnDefinitions[3]).WidthInCharacters;
                    break;
                case ElementSymbologyColorCodingOptions.Size:
                    colorCodingDefinition.LegendSizeColumnWidth = ((ColumnDefinition)ColumnDefinitions[0]).WidthInCharacters;
                    colorCodingDefinition.LegendOperatorColumnWidth = ((ColumnDefinition)ColumnDefinitions[1]).WidthInCharacters;
                    colorCodingDefinition.LegendValueColumnWidth = ((ColumnDefinition)ColumnDefinitions[2]).WidthInCharacters;
                    break;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Invoked by constructors to create the field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Each of the four fields is fetched by attribute name from this map rather than by
            // position.
            IDictionary supportedAttributes = SupportedAttributeMap();

            // Color gets a StringColorFieldDefinition so its value is presented as a color. The
            // other three fields go through the generic factory.
            IField cf = (IField) supportedAttributes["Color"];
            FieldDefinitions.Add(new StringColorFieldDefinition(this, cf, cf.Name));

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                (IField) supportedAttributes["InRangeOperator"],
                ((IField) supportedAttributes["InRangeOperator"]).Name));

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                (IField) supportedAttributes["Value"],
                ((IField) supportedAttributes["Value"]).Name));

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                (IField) supportedAttributes["Multiplier"],
                ((IField) supportedAttributes["Multiplier"]).Name));

            // Every definition added above is set read-only, in line with AllowEdit returning
            // false.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                ((FieldDefinitionBase) FieldDefinitions[i]).ReadOnly = true;
            }
        }

        /// <summary>
        /// Function to Initialize the Column Definitions.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            // Each option fixes the column order that SaveColumnWidths depends on. Color gives
            // color, operator, value. ColorAndSize appends the multiplier. Size puts the
            // multiplier first in place of color. Initial widths come from the element manager,
            // and any other option adds no columns.
            switch (ColorCodingDefinitionViewerElementManager.ColorCodingOptions)
            {
                case ElementSymbologyColorCodingOptions.Color:
                    ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Color"),
                                                               ColorCodingDefinitionViewerElementManager.ColorColumnWidth,
                                                               ColumnDefinitionHorizontalAlignment.Left));

                    // The operator is centered between the left-aligned color and the
                    // right-aligned value.
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("InRangeOperator"),
                                             ColorCodingDefinitionViewerElementManager.OperatorColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Center));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("Value"),
                                             ColorCodingDefinitionViewerElementManager.ValueColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Right));
                    break;
                case ElementSymbologyColorCodingOptions.ColorAndSize:
                    ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Color"),
                                                               ColorCodingDefinitionViewerElementManager.ColorColumnWidth,
                                                               ColumnDefinitionHorizontalAlignment.Left));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("InRangeOperator"),
                                             ColorCodingDefinitionViewerElementManager.OperatorColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Center));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("Value"),
                                             ColorCodingDefinitionViewerElementManager.ValueColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Right));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(
                            FieldDefinitionNamed("Multiplier"),
                            ColorCodingDefinitionViewerElementManager.SizeColumnWidth,
                            ColumnDefinitionHorizontalAlignment.Right));
                    break;
                // There is no Color column in this case, which is why saving widths under Size
                // never writes LegendColorColumnWidth.
                case ElementSymbologyColorCodingOptions.Size:
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("Multiplier"),
                                             ColorCodingDefinitionViewerElementManager.SizeColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Right));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("InRangeOperator"),
                                             ColorCodingDefinitionViewerElementManager.OperatorColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Center));
                    ColumnDefinitions.Add(
                        new ColumnDefinition(FieldDefinitionNamed("Value"),
                                             ColorCodingDefinitionViewerElementManager.ValueColumnWidth,
                                             ColumnDefinitionHorizontalAlignment.Right));
                    break;
            }
        }

        #endregion Private Methods

        #region Properties

        /// <summary>
        /// Property for the Color Coding Definition Viewer Element Manager.
        /// </summary>
        /// <value>The color coding definition viewer element manager.</value>
        private ColorCodingDefinitionViewerElementManager ColorCodingDefinitionViewerElementManager
        {
            get
            {
                // Throws InvalidCastException if ElementManager is any other type.
                return (ColorCodingDefinitionViewerElementManager) ElementManager;
            }
        }

        #endregion Properties

        #region IFlexGridTableEditorModel Members

        /// <summary>
        /// Width resizing is the only change the grid permits, and the resulting widths are what
        /// SaveColumnWidths persists.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get 
            {
                return true;
            }
        }

        public bool SupportsColumnLabelEditing
        {
            get 
            {
                return false;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Zero width hides the row header column, consistent with the empty row labels.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            get 
            {
                return 0;
            }
        }

        /// <summary>
        /// Editing is refused here whatever the base setting is.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        #endregion IFlexGridTableEditorModel Members
    }
}
