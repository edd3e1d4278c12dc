/*
 * Maps the support elements of one type onto another type, reusing or creating target elements
 * according to the MapMethod. Before the update it records the dataset and the source element ids.
 * After the update it builds the source-to-target id dictionary, then runs every field map's
 * post-update. With CreateAndCopy it also copies Label and Notes.
 */
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.Data;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementMap : ElementMap
    {
        MapMethod _MapMethod;
        Dictionary<int, int> _SourceIdToIdDictionary = new Dictionary<int, int>();

        /// <summary>
        /// _MapMethod is set before InitializeFieldMaps, which reads it to decide whether the Label
        /// and Notes maps are added.
        /// </summary>
        public SupportElementMap(int sourceElementType, int elementType, MapMethod mapMethod) :
            base(sourceElementType, elementType) 
        {
            _MapMethod = mapMethod;
            InitializeFieldMaps();
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            InitializeSourceIds(dataSet);
            RunFieldMapsPreUpdate();
        }

        /// <summary>
        /// Captures the source ids before the update so that post-update works on the elements that
        /// existed then.
        /// </summary>
        protected override void InitializeSourceIds(IDomainDataSet dataSet)
        {
            DataSet = dataSet;
            SourceIDs = dataSet.SupportElementManager(SourceElementType).ElementIDs();
            RunFieldMapsPreUpdate();
        }
        
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            DataSet = dataSet;
            InitializeSourceIdToIdDictionary();
            SetData();
        }

        private void InitializeSourceIdToIdDictionary()
        {
            // CreateAndCopy adds one new target element per source id. For example, source ids 3
            // and 7, with new ids 12 and 13, give 3→12 and 7→13. OverrideElement maps each id to
            // itself.
            switch (_MapMethod)
            {
                case MapMethod.CreateAndCopy:
                    AddElements();
                    break;
                case MapMethod.OverrideElement:
                    ISupportElementManager du = DataSet.SupportElementManager(ElementType);                    
                    foreach (int sourceId in SourceIDs)
                    {
                        _SourceIdToIdDictionary.Add(sourceId, sourceId);
                    }
                    break;
            }
        }

        private void AddElements()
        {
            ISupportElementManager modelingElementManager = DataSet.SupportElementManager(ElementType);
            foreach (int sourceId in SourceIDs)
            {
                int newId = modelingElementManager.Add();
                _SourceIdToIdDictionary.Add(sourceId, newId);
            }
        }

        protected virtual void SetData()
        {
            // Field maps run in the order they were added to FieldMaps.
            foreach (FieldMap map in FieldMaps)
            {
                map.RunPostUpdate(DataSet);
            }
        }

        public Dictionary<int, int> SourceIdToIdDictionary
        {
            // Returns the live dictionary, so callers see entries added by later updates.
            get { return _SourceIdToIdDictionary; }
        }

        protected override void InitializeFieldMaps()
        {
            if (_MapMethod == MapMethod.CreateAndCopy)
            {
                FieldMaps.Add(new ModelingElementFieldMap("Label", "Label", SourceElementType, ElementType, ModelingElementType.Scenario));
                FieldMaps.Add(new ModelingElementFieldMap("Notes", "Notes", SourceElementType, ElementType, ModelingElementType.Scenario));
            }
        }
    }
}
