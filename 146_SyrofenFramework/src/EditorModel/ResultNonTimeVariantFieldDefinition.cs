/*
 * Reads per-element values of non-time-variant result fields for the editor, looked up for the
 * scenario that is active at read time, and also declares sealed, constructor-only concrete field
 * definitions. GetFieldValue returns DefaultNullValue() when the scenario has no results, when the
 * value is a NaN double, or when the lookup throws, so callers get either a real value or the
 * default null value. A GetValueDelegate, when set, replaces this lookup.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
    public abstract class ResultNonTimeVariantFieldDefinitionBase : ResultFieldDefinitionBase
    {


        public ResultNonTimeVariantFieldDefinitionBase(Adapting.IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager)
                : base(amodel, resultField, scenarioManager)
        {
        }

        /// <summary>
        /// Returns the value for element aid; a non-null GetValueDelegate takes over the whole
        /// lookup, including the null handling below.
        /// </summary>
        protected override object GetFieldValue(int aid)
        {            

            if (GetValueDelegate == null)
            {
                // The scenario id is read once so that HasResults and GetValue check the same
                // scenario.
                int ascenarioId = ScenarioManager.ActiveScenarioID;

                if (ResultField.HasResults(ascenarioId))
                {
                    try
                    {
                        object value = ResultNonTimeVariantField.GetValue(aid, ascenarioId);
                        // A NaN double counts as no result, so it becomes DefaultNullValue();
                        // other doubles and non-double values pass through unchanged.
                        if (value is double && double.IsNaN((double) value))
                        {
                            return DefaultNullValue();
                        }
                        else
                        {
                            return value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is traced at Release level and then swallowed, so a failed
                        // read looks like a missing value to the caller.
                        TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
                        return DefaultNullValue();
                    }
                }
                else
                {
                    return DefaultNullValue();
                }
            }
            else
            {
                return GetValueDelegate(this, aid);
            }
        }

        protected IResultNonTimeVariantField ResultNonTimeVariantField
        {
            // The cast assumes ResultField holds the IResultNonTimeVariantField passed to the
            // constructor; any other type would throw InvalidCastException here.
            get { return (IResultNonTimeVariantField)ResultField; }
        }
    }

    /// <summary>
    /// Time-variant counterpart that passes its NumericFormatter on to the unitized base.
    /// </summary>
    public sealed class UnitizedResultTimeVariantFieldDefinition : UnitizedResultTimeVariantFieldDefinitionBase
    {


        public UnitizedResultTimeVariantFieldDefinition(Adapting.IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
                : base(amodel, resultField, scenarioManager, numericFormatter)
        {
        }

    }

    public sealed class UnitizedResultNonTimeVariantFieldDefinition : UnitizedResultNonTimeVariantFieldDefinitionBase
    {


        public UnitizedResultNonTimeVariantFieldDefinition(Adapting.IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
                : base(amodel, resultField, scenarioManager, numericFormatter)
        {
        }
    }

    /// <summary>
    /// Non-unitized variant, so it takes no NumericFormatter.
    /// </summary>
    public sealed class NonUnitizedResultNonTimeVariantFieldDefinition : ResultNonTimeVariantFieldDefinitionBase
    {

        public NonUnitizedResultNonTimeVariantFieldDefinition(Adapting.IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager)
                : base(amodel, resultField, scenarioManager)
        {
        }
    }
}
