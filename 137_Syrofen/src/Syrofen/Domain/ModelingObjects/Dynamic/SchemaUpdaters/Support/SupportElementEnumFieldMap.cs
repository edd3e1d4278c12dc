/*
 * Translates an enumeration-valued support element field by replacing each source choice id with a
 * registered target choice id. A choice can also trigger a collection of further field maps and a
 * list of fixed-value setters for the same element. RunPreUpdate must run before SetData, because
 * it stores the data set that those follow-up steps use.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementEnumFieldMap : SupportElementFieldMap
    {
        #region Fields
        /// <summary>
        /// Maps each source choice to a target choice; a source choice missing here makes SetData
        /// throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, int> _SourceChoiceToChoiceMap = new Dictionary<int, int>();
        private Dictionary<int, FieldMapsCollection> _SourceChoiceToFieldMapsCollection = new Dictionary<int, FieldMapsCollection>();
        private Dictionary<int, IList<SupportElementSetter>> _SourceChoiceToSettersCollection = new Dictionary<int, IList<SupportElementSetter>>();

        private IDomainDataSet _DataSet;
        private int _currentSourceChoice;

        #endregion

        #region Constructors
        public SupportElementEnumFieldMap(string sourceLabel, string label, int sourceElementType, int elementType)
            : base(sourceLabel, label, sourceElementType, elementType)
        {            
        }
        #endregion
       
        #region Methods
        protected override void SetData(int id)
        {
            int sourceChoice = (int)SourceData[id];
            _currentSourceChoice = sourceChoice;
            // Example: after AddSourceChoiceToChoice(2, 5), an element whose source value is 2
            // gets 5 written, and then any collection and setters registered for 2 run in that
            // order.
            int choice = _SourceChoiceToChoiceMap[sourceChoice];
            SetValue(id, choice);

            if (_SourceChoiceToFieldMapsCollection.ContainsKey(sourceChoice))
            {
                _SourceChoiceToFieldMapsCollection[sourceChoice].RunPostUpdate(_DataSet, id);
            }

            if (_SourceChoiceToSettersCollection.ContainsKey(sourceChoice))
            {
                IList<SupportElementSetter> setters = _SourceChoiceToSettersCollection[sourceChoice];
                foreach (SupportElementSetter fvm in setters)
                {
                    fvm.SetValue(id, _DataSet);
                }
            }
        }
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            base.RunPreUpdate(dataSet);
            // Every per-choice collection is prepared up front, whichever choices the data
            // actually holds.
            foreach (FieldMapsCollection fmc in _SourceChoiceToFieldMapsCollection.Values)
            {
                fmc.RunPreUpdate(dataSet);
            }
        }
        public void AddSourceChoiceToChoice(int sourceEnumId, int enumId)
        {
            // Dictionary.Add throws on a repeated source id, so each source choice can be
            // registered only once per map; the same holds for the two methods below.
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
        #endregion
    }
}
