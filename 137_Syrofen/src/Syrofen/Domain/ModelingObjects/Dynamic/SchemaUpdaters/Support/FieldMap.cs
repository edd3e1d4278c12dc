/*
 * Copies one field's values across a schema update in two phases. RunPreUpdate resolves the source
 * field through the subclass and snapshots all its values into a dictionary keyed by element id.
 * RunPostUpdate then resolves the target field and writes the snapshot back, either for every
 * element of the target type or for a single id, so RunPreUpdate has to run first.
 * ModelingElementFieldMap resolves both fields as modeling element fields of one modeling element
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public abstract class FieldMap
    {
        int _SourceElementType;
        int _ElementType;
        IField _sourceField;
        IEditField _Field;
        IDictionary _sourceData;
        string _sourceFieldLabel;
        string _FieldLabel;

        protected abstract IField GetSourceField(IDomainDataSet dataSet);
        protected abstract IEditField GetField(IDomainDataSet dataSet);

        public FieldMap(string sourceLabel, string fieldLabel, int sourceElementType, int elementType)
        {
            _ElementType = elementType;
            _SourceElementType = sourceElementType;
            _sourceFieldLabel = sourceLabel;
            _FieldLabel = fieldLabel;
        }

        public virtual void RunPreUpdate(IDomainDataSet dataSet)
        {
            _sourceField = GetSourceField(dataSet);
            InitializeSourceData(dataSet);
        }
        public virtual void RunPostUpdate(IDomainDataSet dataSet)
        {
            _Field  = GetField(dataSet);
            // Ids come from the support element manager of the target element type, and each one
            // is looked up in the snapshot by that same id.
            HmIDCollection ids = dataSet.SupportElementManager(_ElementType).ElementIDs();
            SetData(ids);
        }

        public virtual void RunPostUpdate(IDomainDataSet dataSet, int id)
        {
            _Field = GetField(dataSet);
            SetData(id);
        }
        
        /// <summary>
        /// Subclasses can override this to snapshot something other than the source field's
        /// GetValues result.
        /// </summary>
        protected virtual void InitializeSourceData(IDomainDataSet dataSet)
        {
            SetSourceData(SourceField.GetValues());
        }


        protected void SetSourceData(IDictionary sourceVals)
        {
            _sourceData = sourceVals;
        }

        protected void SetData(HmIDCollection ids)
        {
           foreach(int id in ids)
           {
               SetData(id);
           }
        }
        /// <summary>
        /// Reads the snapshot by element id; subclasses can override this or SetValue to change or
        /// filter values.
        /// </summary>
        protected virtual void SetData(int id)
        {
            SetValue(id, _sourceData[id]);
        }

        protected virtual void SetValue(int id, object val)
        {
            _Field.SetValue(id, val);
        }

        protected IField SourceField
        {
            get { return _sourceField; }
            set { _sourceField = value; }
        }

        protected IEditField Field
        {
            get { return _Field; }
            set { _Field = value; }
        }
        
        protected IDictionary SourceData
        {
            get { return _sourceData; }
        }
        protected string SourceFieldLabel
        {
            get { return _sourceFieldLabel; }
        }

        protected string FieldLabel
        {
            get { return _FieldLabel; }
        }

        protected int ElementType
        {
            get { return _ElementType; }
        }

        protected int SourceElementType
        {
            get { return _SourceElementType; }
        }

    }

    public class ModelingElementFieldMap:FieldMap
    {
        ModelingElementType _modelElementType;
        public ModelingElementFieldMap(string sourceLabel, string label, int sourceElementType, int elementType, ModelingElementType modelElementType):
            base(sourceLabel, label, sourceElementType, elementType)
        {
            _modelElementType = modelElementType;
        }

        /// <summary>
        /// Source and target share one modeling element type but are resolved with their own
        /// element types and labels.
        /// </summary>
        protected override IField GetSourceField(IDomainDataSet dataSet)
        {
            return dataSet.FieldManager.ModelingElementField(this.SourceFieldLabel, _modelElementType, SourceElementType);
        }

        protected override IEditField GetField(IDomainDataSet dataSet)
        {
            return (IEditField ) dataSet.FieldManager.ModelingElementField(this.FieldLabel, _modelElementType, ElementType);
        }
    }
}
