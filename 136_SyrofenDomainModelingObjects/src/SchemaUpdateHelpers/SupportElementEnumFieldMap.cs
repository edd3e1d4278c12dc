/*
 * Maps an enum-valued support element field by translating each source choice to a target choice.
 * It can also run extra field maps and setters tied to the element's source choice. RunPreUpdate
 * stores the dataset and runs pre-update on every per-choice collection. SetData then uses that
 * stored dataset for each element, so RunPreUpdate must come first.
 */
using System.Collections.Generic;
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementEnumFieldMap : SupportElementFieldMap
    {
        IDomainDataSet _DataSet;
        Dictionary<int, int> _SourceChoiceToChoiceMap = new Dictionary<int, int>();
        Dictionary<int, FieldMapsCollection> _SourceChoiceToFieldMapsCollection 
            = new Dictionary<int, FieldMapsCollection>();
        Dictionary<int, IList<SupportElementSetter>> _SourceChoiceToSettersCollection 
            = new Dictionary<int, IList<SupportElementSetter>>();
        int _currentSourceChoice;

        public SupportElementEnumFieldMap(string sourceLabel, string label, int sourceElementType, int elementType)
           :base(sourceLabel,label,sourceElementType,elementType){ }

        /// <summary>
        /// For example, with 2 mapped to 5 and a source value of 2 for element 10, element 10 gets
        /// 5. Then the field maps and setters registered for choice 2 run for element 10. A source
        /// choice with no mapping throws KeyNotFoundException.
        /// </summary>
        protected override void SetData(int id)
        {
            _currentSourceChoice = (int)SourceData[id];
            int val = _SourceChoiceToChoiceMap[_currentSourceChoice];
            SetValue(id,val);

            // Per-choice field maps and setters are optional. A choice with neither only gets its
            // value translated.
            if (_SourceChoiceToFieldMapsCollection.ContainsKey(_currentSourceChoice))
            {
                _SourceChoiceToFieldMapsCollection[_currentSourceChoice].RunPostUpdate(_DataSet, id);
            }
            if (_SourceChoiceToSettersCollection.ContainsKey(_currentSourceChoice))
            {
                IList<SupportElementSetter> setterCollection = _SourceChoiceToSettersCollection[_currentSourceChoice];
                foreach (SupportElementSetter setter in setterCollection)
                {
                    setter.SetValue(id, _DataSet);
                }
            }
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // Must be stored before the per-choice work in SetData, which passes _DataSet on to
            // field maps and setters.
            _DataSet = dataSet;
            base.RunPreUpdate(dataSet);
            foreach (FieldMapsCollection Collection in _SourceChoiceToFieldMapsCollection.Values)
            {
                Collection.RunPreUpdate(dataSet);
            }
        }

        public void AddSourceChoiceToChoice(int sourceEnumId, int enumId)
        {
            // Each source choice may be registered once per table; Dictionary.Add throws on a
            // repeat.
            _SourceChoiceToChoiceMap.Add(sourceEnumId, enumId);
        }

        public void AddSourceChoiceToFieldCollection(int sourceEnumId, FieldMapsCollection collection)
        {
            _SourceChoiceToFieldMapsCollection.Add(sourceEnumId, collection);
        }

        public void AddSourceChoiceToSetterCollection(int sourceEnumID, IList<SupportElementSetter> setters)
        {
            _SourceChoiceToSettersCollection.Add(sourceEnumID, setters);
        }
    }
}
