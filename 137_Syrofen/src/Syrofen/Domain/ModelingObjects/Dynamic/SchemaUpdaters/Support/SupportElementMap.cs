/*
 * Maps one support element type onto another in two passes. RunPreUpdate records the data set and
 * the source ids and prepares the field maps. RunPostUpdate builds the source-to-target id
 * dictionary according to the map method and then runs every field map's post update.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementMap : ElementMap
    {
        #region Fields
        private MapMethod _MapMethod;
        private Dictionary<int, int> _SourceIdToIdDictionary = new Dictionary<int, int>();
        #endregion

        #region Constructors
        public SupportElementMap(int sourceElementType, int elementType, MapMethod mapMethod)
            : base(sourceElementType, elementType)
        {            
            // Set before InitializeFieldMaps, which reads it to decide whether Label and Notes
            // copiers are added.
            _MapMethod = mapMethod;
            InitializeFieldMaps();
        }
        #endregion        

        #region Methods
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            InitializeSourceIds(dataSet);
            RunFieldMapsPreUpdate();
        }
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
            // CreateAndCopy adds one new target element per source id, so source ids 4 and 9 give
            // two new elements. Match maps each id to itself, 4 to 4 and 9 to 9. Any other method
            // leaves the dictionary empty.
            if (_MapMethod == MapMethod.CreateAndCopy)
            {
                AddElements();
                return;
            }
            if (_MapMethod == MapMethod.Match)
            {
                ISupportElementManager manager = DataSet.SupportElementManager(ElementType);
                foreach(int id in SourceIDs)
                {                    
                    // Dictionary.Add throws on a repeated key and the dictionary is never cleared,
                    // so a second RunPostUpdate on one instance fails.
                    _SourceIdToIdDictionary.Add(id, id);
                }
            }
        }
        private void AddElements()
        {
            ISupportElementManager manager = DataSet.SupportElementManager(ElementType);
            foreach(int id in SourceIDs)
            {
                int newId = manager.Add();
                _SourceIdToIdDictionary.Add(id, newId);
            }
        }
        protected virtual void SetData()
        {                      
            foreach (FieldMap fm in FieldMaps)
            {
                fm.RunPostUpdate(DataSet);
            }
        }
        protected override void InitializeFieldMaps()
        {
            if (_MapMethod == MapMethod.CreateAndCopy)
            {
                // With Match, no field maps are added here.
                FieldMaps.Add(new ModelingElementFieldMap("Label", "Label", SourceElementType, ElementType, ModelingElementType.SupportElement));
                FieldMaps.Add(new ModelingElementFieldMap("Notes", "Notes", SourceElementType, ElementType, ModelingElementType.SupportElement));
            }
        }
        #endregion

        #region Properties
        public Dictionary<int, int> SourceIdToIdDictionary
        {
            get
            {
                // Returns the live dictionary, which is filled only once RunPostUpdate has run.
                return _SourceIdToIdDictionary;
            }
        } 
        #endregion
    }
}
