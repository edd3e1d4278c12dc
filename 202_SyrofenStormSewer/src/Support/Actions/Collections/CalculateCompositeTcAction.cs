/*
 * Copies the composite time of concentration computed for the edited catchment into the editor's
 * time-of-concentration field, then commits the editor. The runoff-method and Tc-compute-type
 * fields come from the active alternative of the given domain field when it is an alternative
 * field, and from the element manager otherwise. For the rational method, the Tc compute type is
 * set to the Kirpich option before the result is read and put back afterwards. The result field's
 * working unit is set to the editor field's display unit, so the copied number is in the units the
 * editor shows.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.Actions.Collections
{
    /// <summary>Calculates composite Tc.</summary>
    public class CalculateCompositeTcAction : ActionBase<bool, IQueryApplicationState>
    {
        #region Constructors

        /// <summary>
        /// The editor model supplies the element ID and type; the field decides whether the input
        /// fields are read per alternative or per element.
        /// </summary>
        public CalculateCompositeTcAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
            : base("CalculateCompositeTcAction", queryApplicationState)
        {
			DomainEditorModel = editorModel;
			DomainField = field;
        }
        #endregion

        #region Protected methods

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainElementManager elementManager = project.DomainDataSet.DomainElementManager(DomainEditorModel.ElementTypeID);

            IField runoffTypeField=null;
            IEditField tcInputField = null;
            // Both alternative fields use the same active alternative ID, so the runoff type and
            // the compute type are read from the alternative the caller is editing.
            if (DomainField is IAlternativeField)
            {
                runoffTypeField = project.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType",
                    "Hydrologic", "Catchment", ((IAlternativeField)DomainField).ActiveAlternativeID);
                tcInputField = project.DomainDataSet.FieldManager.AlternativeField("TcComputeType", 
                    "Hydrologic", "Catchment", ((IAlternativeField)DomainField).ActiveAlternativeID) as IEditField;
            }
            else
            {
                runoffTypeField = elementManager.DomainElementField("RunoffMethodType", "Hydrologic");
                tcInputField = elementManager.DomainElementField("TcComputeType", "Hydrologic") as IEditField;
            }

            // The compute type is saved before anything changes, so the restore step below can
            // write it back.
            TCInputTypeEnum orgTcComputeType=(TCInputTypeEnum) tcInputField.GetValue(DomainEditorModel.ElementId);

            // Only rational-method catchments have their compute type switched; other runoff
            // methods keep their stored value while the result is read.
            if((RunoffMethodTypeEnum)runoffTypeField.GetValue(DomainEditorModel.ElementId) == RunoffMethodTypeEnum.RationalMethodType)
            {
                tcInputField.SetValue(DomainEditorModel.ElementId, (int)TCInputTypeEnum.KirpichFPSandSI);
            }

            IResultNonTimeVariantField field = elementManager.DomainDataSet.FieldManager.ResultField("DerivedCatchmentResults_CompositeTc", "StormDerivedEngine", "DerivedCatchmentResults")
                as IResultNonTimeVariantField;
            // The field definition serves two purposes: its display unit sets the result's working
            // unit, and it receives the copied value.
            IBindingFieldDefinition fieldDefinition = DomainEditorModel.FieldDefinitionNamed("Hydrologic_TimeOfConcentration") as IBindingFieldDefinition;
            ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(((IUnitizedFieldDefinition)fieldDefinition).DisplayUnit);
            
            // The result is read for the active scenario.
            double tempValue = (double)field.GetValue(DomainEditorModel.ElementId, elementManager.DomainDataSet.ScenarioManager.ActiveScenarioID);

            // NaN means there is no value, and the editor field is then left unchanged.
            if (!double.IsNaN(tempValue))
            {
                fieldDefinition.Value = tempValue.ToString();
            }

            // The runoff type is read again here. The restore is skipped unless it still reports
            // the rational method.
            if((RunoffMethodTypeEnum)runoffTypeField.GetValue(DomainEditorModel.ElementId) == RunoffMethodTypeEnum.RationalMethodType)
            {
                tcInputField.SetValue(DomainEditorModel.ElementId, (int)orgTcComputeType);
            }

            // The commit runs whether or not a value was copied, and the action always reports
            // true.
            DomainEditorModel.Commit();

            return true;
        }

		private IDomainElementEditorModel DomainEditorModel
		{
			get;
			set;
		}
		private IDomainField DomainField
		{
			get;
			set;
		}
        #endregion
    }
}
