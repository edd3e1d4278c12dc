/*
 * Abstract base for mapping one element type to another across a schema update. It holds the
 * source and target element types, a list of FieldMap objects, the data set and the source ids.
 * Subclasses fill the field maps and source ids and implement the pre- and post-update steps.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public abstract class ElementMap
    {
        protected abstract void InitializeFieldMaps();
        
        public abstract void RunPreUpdate(IDomainDataSet dataSet);
        public abstract void RunPostUpdate(IDomainDataSet dataSet);
        protected abstract void InitializeSourceIds(IDomainDataSet dataSet);

        HmIDCollection _sourceIDs;
        IDomainDataSet _DataSet;

        List<FieldMap> _FieldMaps = new List<FieldMap>();
        int _SourceElementType;
        int _ElementType;

        public ElementMap(int sourceElementType, int elementType)
        {
            _ElementType = elementType;
            _SourceElementType = sourceElementType;
        }


        /// <summary>
        /// DataSet must be assigned before this runs, because each field map captures its source
        /// data from it.
        /// </summary>
        protected void RunFieldMapsPreUpdate()
        {
            foreach(FieldMap map in _FieldMaps)
            {
                map.RunPreUpdate(DataSet);
            }
        }

        
        protected List<FieldMap> FieldMaps
        {
            get { return _FieldMaps; }
        }

        protected int SourceElementType
        {
            get { return _SourceElementType ; }
        }

        protected int ElementType
        {
            get { return _ElementType; }
        }

        protected IDomainDataSet DataSet
        {
            get { return _DataSet; }
            set { _DataSet = value; }
        }

        protected HmIDCollection SourceIDs
        {
            get { return _sourceIDs; }
            set { _sourceIDs = value; }
        }
    }
}
