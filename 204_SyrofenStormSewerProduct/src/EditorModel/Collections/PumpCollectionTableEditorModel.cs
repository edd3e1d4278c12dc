/*
 * Builds a table editor for the pumps of one pump element, using event arguments that carry that
 * element's label. The model reads its project, data set and label from those arguments. It
 * defines a read-only label field, a pump definition choice list filled from a support element
 * manager, on and off elevations, and an initial setting choice. Only the Label field becomes a
 * table column, and the table allows rows to be edited and removed but not added.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Windows.Forms;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    /// <summary>
    /// Extends CollectionEventArgs with the label of the owning pump element;
    /// PumpCollectionTableEditorModel requires this type and later casts its arguments back to it.
    /// </summary>
    public class PumpCollectionEventArgs : CollectionEventArgs
    {
        public PumpCollectionEventArgs(
            IApplicationModel applicationModel,
            string pumpElementLabel)
            : base(applicationModel)
        {
            PumpElementLabel = pumpElementLabel;
        }

        #region Properties
        /// <summary>
        /// The label is set once in the constructor and cannot be changed from outside because the
        /// setter is private.
        /// </summary>
        public string PumpElementLabel { get; private set; }
        #endregion
    }

    /// <summary>
    /// Table editor model for a pump collection element.
    /// </summary>
    public class PumpCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region Constructors
        /// <summary>
        /// Taking PumpCollectionEventArgs here is what lets the PumpElementLabel property below
        /// safely cast CollectionArguments back to that type.
        /// </summary>
        public PumpCollectionTableEditorModel(
            ICollectionFieldListManager aicflm, 
            string stringName, 
            NumericPresentationManager anpm, 
            PumpCollectionEventArgs arguments) :
            base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Properties 
        /// <summary>
        /// New rows cannot be added through this table, while existing rows can be edited and
        /// removed.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }
        #endregion
        
        #region Methods
        protected override void InitializeFieldDefinitions()
        {
            #region Code
            IEditField iFieldEdit = null;

            // Pump Label
            PumpElementLabelField pumpElementLabelField = new PumpElementLabelField(PumpElementLabel);
            // The label field is computed from the pump element's label plus row number, and the
            // definition just added is found as the last entry and marked read-only.
            FieldDefinitions.Add(new DomainFieldDefinition(this, pumpElementLabelField, pumpElementLabelField.Name, string.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Pump definition
            iFieldEdit = (IEditField)CollectionFieldListManager.Field("PumpCollection_PumpDefinition");
            // The chosen support element manager supplies the pump definitions offered as choices,
            // displayed using the project's element identifier format.
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            // The choice definition is the last one added, so the following line attaches the
            // extra edit command to it by indexing FieldDefinitions at Count minus 1.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(iFieldEdit.Name, this, iFieldEdit, supportElementManager, CurrentProject.Options.ElementIdentifierFormat));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPumpDefinitions"], new SimpleCommand(new CommandDelegate(HandleOpenPumpDefinitions))));
            
            // Pump on elevation
            iFieldEdit = (IEditField)CollectionFieldListManager.Field("PumpCollection_PumpOnElevation");
            // The on and off elevations are unitized fields that start from the field's
            // DefaultValue and are shown with three decimals.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iFieldEdit, iFieldEdit.Name, iFieldEdit.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]));

            // Pump off elevation
            iFieldEdit = (IEditField)CollectionFieldListManager.Field("PumpCollection_PumpOffElevation");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iFieldEdit, iFieldEdit.Name, iFieldEdit.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]));

            // Pump initial setting
            iFieldEdit = (IEditField)CollectionFieldListManager.Field("PumpInitialSetting");
            // The initial setting must be an IEnumeratedField, whose values become the entries of
            // the choice list.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(iFieldEdit.Name, this, (IEnumeratedField)iFieldEdit));
           
            #endregion
        }

        protected override void InitializeColumnDefinitions()
        {
            #region Code
            // The only column uses the "Label" name, which matches the Name of
            // PumpElementLabelField registered first; it is given the value 15.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            #endregion
        }

        private void HandleOpenPumpDefinitions()
        {
            MessageBox.Show("Not hooked up yet");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reaches the data set through the current project, which must be an IDomainProject for
        /// this cast to succeed.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet; }
        }

        private IProject CurrentProject
        {
            // The application model in the arguments must be an IDomainApplicationModel; otherwise
            // the as cast yields null and the member access throws.
            get { return (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject; }
        }

        private string PumpElementLabel
        {
            // The cast holds because the constructor accepts only PumpCollectionEventArgs.
            get { return ((PumpCollectionEventArgs)CollectionArguments).PumpElementLabel; }
        }
        #endregion
    }
}
