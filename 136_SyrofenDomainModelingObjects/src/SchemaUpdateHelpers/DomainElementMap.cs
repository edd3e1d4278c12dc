/*
 * Drives a domain element type through a schema update in two phases. Subclasses supply field
 * renamers and alternators by filling the protected lists. The pre-update phase stores the
 * dataset, collects all element IDs of the source type, builds the alternators and runs the base
 * field maps. It then lets each alternator read data for those IDs and finally renames field types
 * in the schema. The post-update phase lets each alternator write its data.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public abstract class DomainElementMap : ElementMap
    {
        private List<DomainElementFieldRenamer> _FieldRenamers = new List<DomainElementFieldRenamer>();
        private List<DynamicAlternator> _Alternators = new List<DynamicAlternator>();
        private IDomainDataSetType _DataSetType;

        public DomainElementMap( int sourceElementType, int elementType, IDomainDataSetType dataSetType )
            : base( sourceElementType, elementType )
        {
            _DataSetType = dataSetType;
            // This abstract call runs from the base constructor, before the subclass constructor
            // body. The override can therefore use only state set by field initializers or by this
            // base.
            InitializeFieldRenamers();
        }

        protected abstract void InitializeFieldRenamers();

        protected abstract void InitializeAlternators();

        #region overrides

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            DataSet = dataSet;
            InitializeSourceIds( dataSet );
            InitializeAlternators();
            RunFieldMapsPreUpdate();
            RunAlternatorsGetData();
            // Alternators read their data before the renamers change field names in the schema.
            RunFieldRenamers();
        }

        private void RunAlternatorsGetData()
        {
            foreach ( DynamicAlternator alternator in _Alternators )
            {
                alternator.GetData( SourceElementType, SourceIDs );
            }
        }

        private void RunFieldRenamers()
        {
            foreach ( DomainElementFieldRenamer renamer in _FieldRenamers )
            {
                renamer.Update( _DataSetType );
            }
        }

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            DataSet = dataSet;
            RunAlternatorsSetData();
        }

        private void RunAlternatorsSetData()
        {
            foreach ( DynamicAlternator alternator in _Alternators )
            {
                alternator.SetData( SourceIDs, ElementType, SourceIDs );
            }
        }

        protected override void InitializeSourceIds( IDomainDataSet dataSet )
        {
            // Reads the DataSet property rather than the parameter, so DataSet must be assigned
            // first, as RunPreUpdate does.
            SourceIDs = DataSet.DomainElementManager( SourceElementType ).ElementIDs();
        }

        #endregion

        #region properties

        protected List<DomainElementFieldRenamer> FieldRenamers
        {
            get { return _FieldRenamers; }
        }

        protected List<DynamicAlternator> Alternators
        {
            get { return _Alternators; }
        }

        #endregion
    }
}
