/*
 * Exposes a scenario's active numerical engine type name as a single, enumerated edit field.
 * Per-id reads and writes go through GetScenario, which finds the scenario for that id in the data
 * set's scenario manager. Bulk SetValues and GetValues throw instead of working. Label and
 * Category come from TextManager, their setters ignore input, and Notes always reads empty.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.Manager
{
    public class ActiveNumericalEngineTypeField : EditFieldBase
    {
        public override object Clone()
        {
            // The only state is the domain data set, so a clone built on the same data set is
            // complete.
            return new ActiveNumericalEngineTypeField(DomainDataSet);
        }

        public ActiveNumericalEngineTypeField(IDomainDataSet adomaindataset)
            : base(adomaindataset, null)
        { }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            throw new InvalidOperationException("Unsupported method.");
        }

        public override void SetValue(int id, object value)
        {
            // A null or non-string value is dropped without error, and the scenario keeps its
            // current name.
            if (value != null && value is string)
            {
                GetScenario(id).SetActiveNumericalEngineTypeName((string)value);
            }
        }
        
        public override object DefaultValue
        {
            get { return TextManager.Current["hfm.ActiveNumericalEngineTypeFieldDefaultValue"]; }
        }

        public override object GetValue(int id)
        {
            // Reads pass a fixed string argument, while SetValue passes only the name.
            return GetScenario(id).GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
        }

        public override int Id
        {
            // This is the data set's id, so it is the same for every scenario the field serves.
            get { return DomainDataSet.Id; }
        }

        public override string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public override System.Collections.IDictionary GetValues()
        {
            throw new InvalidOperationException("Unsupported method.");
        }

        public override string Name
        {
            get { return "ActiveNumericalEngineTypeField"; }
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Enumerated; }
        }

        public override string Label
        {
            get { return TextManager.Current[Name]; }
            set { /* NOP */ }
        }

        public override string Category
        {
            get { return TextManager.Current["CalcOptions"];}
            set { /* NOP */ }
        }

        private IScenario GetScenario(int aintId)
        {
            // The cast throws InvalidCastException if the element found for this id is not an
            // IScenario.
            return (IScenario)DomainDataSet.ScenarioManager.Element(aintId);
        }
    } 
}
