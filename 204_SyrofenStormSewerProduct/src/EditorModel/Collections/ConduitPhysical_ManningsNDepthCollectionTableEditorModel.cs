/*
 * Builds a two-column table editor for a depth versus Manning's n curve.
 * InitializeFieldDefinitions registers a depth field using the LengthFourDigits formatter and a
 * Manning's n field using the Decimal formatter, and attaches a selection command to the n field.
 * InitializeColumnDefinitions then looks both fields up by name, so the names in the two methods
 * must match. The command opens a material library dialog and copies the chosen coefficient into
 * the current row, adding a row first when none is selected, then commits.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Forms.EngineeringLibraries;


namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    /// <summary>
    /// CollectionElementTableEditorModelBase implementation for the Conduit Physical
    /// Mannings N Depth tables.
    /// </summary>
    public class ConduitPhysical_ManningsNDepthCollectionTableEditorModel:StormSewerProductCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Construction.
        /// </summary>
        /// <param name="aicflm">The <see cref="ICollectionFieldListManager">manager</see>
        /// that provides the elements managed by this table model.</param>
        /// <param name="stringName">The <see cref="IEditorModel.Name">name</see> of
        /// this <see cref="IEditorModel">edit model</see>.</param>
        /// <param name="anpm">The <see cref="NumericPresentationManager">manager</see>
        /// that can be used to resolve <see cref="INumericFormatter">numeric
        /// presentations</see> for <see cref="IAttributeModel">attribute models</see>
        /// of type <see cref="AttributeType.Unitized"/>.</param>
        /// <param name="arguments">The <see cref="CollectionEventArgs">collection event
        /// properties</see>.</param>
        public ConduitPhysical_ManningsNDepthCollectionTableEditorModel(
            ICollectionFieldListManager aicflm, string stringName,
            NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
            // Intentionally left blank.
        }

        /// <summary>
        /// Initialize the <see cref="IFieldDefinition"/>s for the collection table.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {

            AddNewDomainFieldDefinition(
                "RoughnessDepthCurve_Depth",
                FieldDefinitionType.UnitizedDomainFieldDefinition,
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                                    StandardNumericFormatters.LengthFourDigits)]);

            // The extra edit command is attached to FieldDefinitions[Count - 1], so it relies on
            // this ManningsN definition being the last one added; adding another field after it
            // would move the command to that field instead.
            AddNewDomainFieldDefinition(
                "RoughnessDepthCurve_ManningsN",
                FieldDefinitionType.UnitizedDomainFieldDefinition,
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                                    StandardNumericFormatters.Decimal)]);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(
                    TextManager.Current["SelectManningsN"],
                    new SimpleCommand(new CommandDelegate(SelectManningsN))));
        }

        /// <summary>
        /// Initializes the column definitions
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Both columns are 20 wide, and FieldDefinitionNamed resolves the names registered in
            // InitializeFieldDefinitions, so renaming a field means changing it in both methods.
            base.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RoughnessDepthCurve_Depth"), 20));
            base.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RoughnessDepthCurve_ManningsN"), 20));
        }

        /// <summary>
        /// The event for the ManningsN select form
        /// </summary>
        private void SelectManningsN()
        {
            // The library form is limited to the MaterialLibrary coefficients node type, so only
            // coefficient entries are offered for selection.
            EngineeringLibrariesForm elf =
                new StormSewerEngineeringLibrariesForm(
                CollectionArguments.ApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] 
                       { EngineeringLibraryExplorerTreeNodeType.MaterialLibraryCoefficients });
            elf.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // ShowDialog blocks until the user closes the form, which is why DialogResult and the
            // selection can be read right after it.
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(
                elf, CollectionArguments.ApplicationModel.UserInterface.OwnerWindow);

            // Both conditions must hold: cancelling, or pressing OK with nothing selected, leaves
            // the table untouched.
            if (elf.DialogResult == System.Windows.Forms.DialogResult.OK && 
                elf.SelectedEngineeringElement != null)
            {
                IEngineeringReference item = (IEngineeringReference)elf.SelectedEngineeringElement;
                int iDisplayRow = -1;
                // A Position below zero means there is no current row, for example in an empty
                // table; AddNew then creates one and its returned index becomes the target row,
                // otherwise the current row's value is overwritten.
                if (Position < 0)
                {
                    iDisplayRow = AddNew();
                }
                else
                {
                    iDisplayRow = Position;
                }

                IPositioningFieldDefinition ipfd =
                    (IPositioningFieldDefinition)BindingFieldDefinitionNamed(
                    "RoughnessDepthCurve_ManningsN");
                // The coefficient is read from the library's MaterialLibraryManningsCoefficient
                // field for the selected element's Id.
                IField fieldToActOn =
                    item.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                ipfd.SetValueAt(iDisplayRow, fieldToActOn.GetValue(item.Id));
                Commit();
            }
            // The form is disposed on both the OK and the cancel paths, after its result has been
            // read.
            elf.Dispose();
        }
    }
}
