/*
 * Supplies the cells of a results table over time steps for one element. Each row position maps to
 * a time-step element that carries a scenario. The field's result for that element, scenario and
 * position is converted from storage units to display text. The constructor fixes the conversion
 * by pairing the field's storage unit with the given formatter, and the display unit, its label
 * and the formatter editor model all come from that same formatter.
 */
#region Using Directives

using System;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Water.Forms.Adapting
{
    public class EPSUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
	{
        #region Private Members

        private NumericConversionHandler m_numericConversionHandler;

        #endregion
       
		#region Constructor

		public EPSUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
			: base(amodel, resultField, scenarioManager)
		{
            Unit swu = UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex);
            m_numericConversionHandler = new NumericConversionHandler(swu, numericFormatter);
        }
        #endregion

        #region Protected Methods

        protected override object GetFieldValue(int aid)
        {
            object val;
            // The editor model must be an EPSResultsTableEditorModel, or this cast yields null and
            // the call throws. The row position aid picks the time step, while the element id is
            // the same for every row.
            Syrofen.Framework.Manager.TimeStepElement elem = (EditorModel as EPSResultsTableEditorModel).GetElementAtPosition(aid);
			int scenarioId = elem.ScenarioId;
			int elementId = (EditorModel as EPSResultsTableEditorModel).ElementId;

	        // If the scenario has no results, or reading fails, the default null value is
	        // returned; a failure is also written to the trace at Release level.
	        if (ResultTimeVariantField.HasResults(scenarioId))
	        {
	            try
	            {
                    val = ResultTimeVariantField.GetValue(elementId, scenarioId, aid);
	            }
	            catch (Exception ex)
	            {
	                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
	                return DefaultNullValue();
	            }
	        }
	        else
	        {
	            return DefaultNullValue();
	        }

	        // NaN shows as "(N/A)", and values that are not doubles are returned unchanged.
	        if (val is Double)
			{
				if (Double.IsNaN((Double)val))
				{
					val = "(N/A)";
				}
				else
				{
					val = NumericConversionHandler.ViewStringFromStorageDouble((Double)val);
				}
			}

			return val;
		}

        #endregion

        #region Properties

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_numericConversionHandler; }
        }

        protected NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }

        #endregion

        #region IUnitizedFieldDefinition Members

        public Unit DisplayUnit
        {
            get { return NumericFormatter.DisplayUnit; }
        }

        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label;}
        }

        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            return new NumericFormatterEditorModel(NumericFormatter.Name, ((ElementEditorModelBase)(object)EditorModel).NumericPresentationManager);
        }

        #endregion
 
    }
}
