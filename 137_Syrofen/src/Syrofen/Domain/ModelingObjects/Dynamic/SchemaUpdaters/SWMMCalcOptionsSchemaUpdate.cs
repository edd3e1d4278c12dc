/*
 * Moves the SwmmDefaultInfiltration calculation option for the schema step built from
 * SchemaVersion(2, 4, 0, 36). RunPreUpdate reads every value of that field from the
 * CivilStormDynamicEngine calculation options into a dictionary keyed by element ID, then deletes
 * the field type from that engine. RunPostUpdate writes the cached values into the field of the
 * engine named by DynamicDomainHelper. It then points every calculation options element at the
 * first control set and switches that control set on. _DataSet is reassigned at the start of each
 * phase because the private helpers read it rather than taking a parameter.
 */
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class SWMMCalcOptionsSchemaUpdate : SchemaUpdaterBase
    {
        /// <summary>
        /// Filled in RunPreUpdate and read in RunPostUpdate, so the two phases must run in that
        /// order on the same instance.
        /// </summary>
        private Dictionary<int, int> _IDToDefaultInfiltrationValueMap;
        private IDomainDataSet _DataSet;

        public SWMMCalcOptionsSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            :base(new SchemaVersion(2, 4, 0, 36), dataSetType, progressIndicator)
        {
            
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            CacheSwmmDefaultInfiltrationData();
            DeleteSwmmDefaultInfiltrationAttribute();
        }

        private void CacheSwmmDefaultInfiltrationData()
        {
            _IDToDefaultInfiltrationValueMap = new Dictionary<int, int>();
            var ids = GetCalcOptionsManager("CivilStormDynamicEngine").ElementIDs();
            var field = GetCalcOptionsField("SwmmDefaultInfiltration", "CivilStormDynamicEngine");
            
            foreach(int id in ids)
            {
                // The cast unboxes the raw field value, so each stored value must be a boxed int,
                // or this throws.
                _IDToDefaultInfiltrationValueMap.Add(id, (int)field.GetValue(id));
            }
        }

        private ICalculationOptionsManager GetCalcOptionsManager(string engineName)
        {
            ICalculationOptionsManager manager = _DataSet.ScenarioManager.CalculationOptionsManager(engineName);
            return manager;
        }

        private IField GetCalcOptionsField(string fieldName, string engineName)
        {
            ICalculationOptionsManager manager = GetCalcOptionsManager(engineName);
            return manager.CalculationOptionsField(fieldName);
        }

        private void DeleteSwmmDefaultInfiltrationAttribute()
        {
            DataSetType.NumericalEngineType("CivilStormDynamicEngine").DeleteCalculationOptionsFieldType("SwmmDefaultInfiltration");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            CopyCachedDefaultInfiltrationData();
            SetSwmmControlSetID();
        }

        private void CopyCachedDefaultInfiltrationData()
        {
            // The IDs come from the IxsalioProductEngine manager, and each one is looked up in the
            // cache; an ID that was not cached throws KeyNotFoundException.
            var ids = GetCalcOptionsManager("IxsalioProductEngine").ElementIDs();
            var field = GetCalcOptionsField("SwmmDefaultInfiltration", DynamicDomainHelper.GetCalcOptionEngineName(_DataSet)) as IEditField;

            foreach (int id in ids)
            {
                field.SetValue(id, _IDToDefaultInfiltrationValueMap[id]);
            }
        }

        private void SetSwmmControlSetID()
        {
            var ctrlMgr = _DataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager) as IModelingElementManager;
            var ctrlIDs = ctrlMgr.ElementIDs();

            // With no control sets nothing is changed. Otherwise only the first ID is used: with
            // IDs [4, 9], every calculation options element gets 4 and the apply flag set to true.
            if (ctrlIDs.Count > 0)
            {
                int ctrlID = ctrlIDs[0];

                var calcOptions = GetCalcOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(_DataSet)) as IModelingElementManager;
                var ids = calcOptions.ElementIDs();

                IEditField ctrlField = GetCalcOptionsField("SwmmCalcOptionsType_SwmmControlSetID", DynamicDomainHelper.GetCalcOptionEngineName(_DataSet)) as IEditField;
                IEditField toggleField = GetCalcOptionsField("SwmmCalcOptionsType_ApplySWMMControlSet", DynamicDomainHelper.GetCalcOptionEngineName(_DataSet)) as IEditField;

                foreach (int id in ids)
                {
                    toggleField.SetValue(id, true);
                    ctrlField.SetValue(id, ctrlID);
                }
            }

        }

    }
}
