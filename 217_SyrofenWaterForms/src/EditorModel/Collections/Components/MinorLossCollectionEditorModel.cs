/*
 * Edits a collection of minor loss rows, each a quantity and a reference to a minor loss
 * coefficient element. Two computed columns sit beside them: the referenced coefficient, and a
 * total field given the coefficient, the reference and the quantity. The reference column is a
 * choice over the current project's minor loss coefficient elements and carries an extra command
 * that opens the referenced coefficient in a modal editor. The computed columns cannot be
 * selected. Column label editing, column reordering and row reordering are off, while sorting and
 * resizing stay on.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
    public class MinorLossCollectionEditorModel : SelectableCollectionElementTableEditorModelBase
    {

        #region Constructors

        public MinorLossCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args)
        { }

        #endregion

        #region IListDataAdapter<string> Members

        /// <summary>
        /// The two names are those of the computed coefficient columns; every other column,
        /// including any unknown name, is selectable.
        /// </summary>
        public override bool IsSelectable(IFieldDefinition fd)
        {
            string fieldID = fd.Name;
            if (fieldID == "MinorLossCoefficientTotal" || fieldID == "HmiMinorLossCoefficient")
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Function Members

       
        protected override void InitializeFieldDefinitions()
        {            
            IEditField field;
            
            // Minor Loss Collection manager
            field = (IEditField)CollectionFieldListManager.Field("MinorLossCoefficientCollection_Quantity");
            // The local field still holds this quantity field when the total coefficient field is
            // built below, so it must not be reassigned in between.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));

            IEditField cifm = (IEditField)CollectionFieldListManager.Field("MinorLossCoefficientCollection_MinorLossCoefficientID");
            // The coefficient elements come from the current project's domain data set, so a
            // project must be open and must be an IDomainProject.
            ISupportElementManager mcifm = ((IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.MinorLossCoefficientElementManager);
            
            // Hidden Minor Loss Coefficient field

            ISupportElementField hminorLossField = (ISupportElementField)mcifm.SupportElementField("HmiMinorLossCoefficient");

            // Minor Loss Collection Coefficient field
            MinorLossCollectionCoefficientField minorLossCoefficientField = new MinorLossCollectionCoefficientField(hminorLossField, cifm);
            // Wraps the hidden coefficient field and the reference field to show each row's
            // referenced coefficient, with a default of 0.0 and the dimensionless formatter, as
            // the total also uses.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, minorLossCoefficientField, minorLossCoefficientField.Name, 0.0, NumericPresentationManager[StandardNumericFormatters.Dimensionless.ToString().ToLowerInvariant()]));

            // Minor Loss Collection Total Coefficient field
            MinorLossCollectionTotalCoefficientField minorLossTotalCoefficientField =
                new MinorLossCollectionTotalCoefficientField(hminorLossField, cifm,
                                                             field);
            // The choice definition added after this one must stay last, because the two lines
            // after it reach it as FieldDefinitions[Count - 1].
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
                minorLossTotalCoefficientField, minorLossTotalCoefficientField.Name, 
                0.0, NumericPresentationManager[StandardNumericFormatters.Dimensionless.ToString().ToLowerInvariant()]));
            // Minor Loss field
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(cifm.Name, this, cifm, mcifm, ApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            // Minor Loss Coefficient command item
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditMinorLoss"], new SimpleCommand(EditMinorLossCoefficient)));
        }

        /// <summary>
        /// Column order follows these four lookups; the last two names must match the Name of the
        /// computed fields for FieldDefinitionNamed to find them.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MinorLossCoefficientCollection_Quantity"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MinorLossCoefficientCollection_MinorLossCoefficientID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiMinorLossCoefficient"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MinorLossCoefficientTotal"), 15));
        }

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// When ElementId is -1 the method returns without opening anything. Otherwise the
        /// reference field is read for ElementId, and its value, unboxed as int, is the coefficient
        /// id given to the editor model.
        /// </summary>
        private void EditMinorLossCoefficient()
        {
            if ( ElementId == -1 )
                return;
            
            ReferenceField referenceField = new ReferenceField((IEditField)CollectionFieldListManager.Field( "MinorLossCoefficientCollection_MinorLossCoefficientID" ) );           
            
            MinorLossCoefficientEditorFormModel model = new MinorLossCoefficientEditorFormModel( ApplicationModel, (int)referenceField.GetValue( ElementId ) ); 
            MinorLossCoefficientEditorForm editor = new MinorLossCoefficientEditorForm(model ); 
            FormLibrary.ShowDialog(editor, ApplicationModel.UserInterface.OwnerWindow, true); }
       

        #endregion

        #region Properties

        /// <summary>
        /// Cast from the collection arguments on each access, so those arguments must carry an
        /// IDomainApplicationModel.
        /// </summary>
        private IDomainApplicationModel ApplicationModel
        {
            get
            {
                return (IDomainApplicationModel)CollectionArguments.ApplicationModel;
            }
        }

        #endregion
    }
}
