/*
 * Presents SWMM water quality results per pollutant as a read-only collection table that also
 * serves a property grid. InitializeFieldDefinitions registers the pollutant name first, then the
 * flow routing quality terms, then the runoff quality terms, each as a unitized domain field.
 * Every unitized field gets its formatter through GetFormatter, which resolves a standard
 * formatter by name in the NumericPresentationManager. New rows and edits are both refused, and
 * the property grid receives every registered field without filtering.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
    /// The converter attribute tells the component model to use ElementEditorModelTypeConverter
    /// when this model is shown or converted, for example in a property grid.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class SwmmQualityCollectionEditorModel : StormSewerProductCollectionElementTableEditorModelBase, IPropertyGridEditorModel, IElementEditorModel, IEditorModel, ICommitModel, ILabeled
    {
        public SwmmQualityCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        { }

        /// <summary>
        /// Always false, so the table cannot gain rows through the editor; its rows come from
        /// results.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always false, so the displayed result values cannot be changed through the editor.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The order of these calls is the order in which the fields are registered, so the
        /// pollutant name comes first, then the flow routing block, then the runoff block.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The pollutant name is a plain domain field, so it takes no unit and no numeric
            // formatter.
            AddNewDomainFieldDefinition("QualityResultsCollection_Pollutant", FieldDefinitionType.DomainFieldDefinition);

            // Mass terms use four decimal places, so a value of 12.3 is shown as 12.3000.
            AddNewDomainFieldDefinition("FlowQuality_DryWeatherInflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_WetWeatherInflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_GroundWaterInflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_RDIIInflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_ExternalInflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_ExternalOutflow", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_FloodingLoss", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_ExfilLoss", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_MassReacted", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_InitialStoredMass", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("FlowQuality_FinalStoredMass", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            // The continuity error uses the General_P2_0 formatter instead of the four decimal
            // places used by the mass terms above it.
            AddNewDomainFieldDefinition("FlowQuality_ContinuityError", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.General_P2_0));

            // The runoff block follows the same pattern as the flow block: mass terms use four
            // decimal places and the closing continuity error uses General_P2_0.
            AddNewDomainFieldDefinition("RunoffQuality_InitialBuildUp", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_SurfaceBuildup", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_WetDeposition", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_SweepingRemoval", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_InfiltrationLoss", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_BMPRemoval", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_SurfaceRunoff", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_RemainingBuildup", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.FourDecimalPlaces));
            AddNewDomainFieldDefinition("RunoffQuality_ContinuityError", FieldDefinitionType.UnitizedDomainFieldDefinition, GetFormatter(StandardNumericFormatters.General_P2_0));
        }

        /// <summary>
        /// Overridden with no body, so no column definitions are added here.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
        }

        /// <summary>
        /// Turns a StandardNumericFormatters value into its registered name through
        /// NumericFormatterLibrary, then indexes the NumericPresentationManager with that name.
        /// </summary>
        protected NumericFormatter GetFormatter(StandardNumericFormatters formatter)
        {
            return NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(formatter)];
        }

        #region IPropertyGridEditorModel Members

        /// <summary>
        /// Returns the full FieldDefinitions list as it is, so the property grid shows every field
        /// registered in InitializeFieldDefinitions.
        /// </summary>
        public System.Collections.IList FilteredFieldDefinitions()
        {
            return FieldDefinitions;
        }

        #endregion

        #region IPropertyGridEditorModel Members


        public void UpdateElementID(int id)
        {
            
        }

        #endregion
    }
}
