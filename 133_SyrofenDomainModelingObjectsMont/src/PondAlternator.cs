/*
 * Copies per-alternative field values from one set of elements to another, driven by the
 * from-field/to-field name pairs added with AddFieldMap. GetData visits every source element and
 * every alternative of the source alternative type. For each mapped field whose record is local to
 * that element in that alternative, it stores the value and its working unit index in one
 * AlternatorIdAlternativeMap per source field name. SetData then pairs source and target IDs by
 * position, and each stored map writes its values into the matching target field under the same
 * alternative IDs. GetData must run before SetData, because the per-field maps are created only
 * there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class PondAlternator
    {
        /// <summary>
        /// Alternative type whose alternatives GetData reads; the same alternative IDs are made
        /// local and written on the target side.
        /// </summary>
        private int m_intFromAlternativeType;
        /// <summary>
        /// Alternative type that supplies the target field definitions and the alternative manager
        /// used by SetData.
        /// </summary>
        private int m_intToAlternativeType;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Source field name mapped to its AlternatorIdAlternativeMap. It is null until GetData
        /// runs and is rebuilt empty on each GetData call, so earlier reads are dropped.
        /// </summary>
        private Hashtable m_FromFieldData;        
        /// <summary>
        /// Ordered Pair list holding the source name as First and the target name as Second; this
        /// order fixes the order in which fields are read and written.
        /// </summary>
        private ArrayList m_FieldMaps = new ArrayList();        
 
        public PondAlternator( IDomainDataSet dataSet, int fromAlternativeType, int toAlternativeType )
        {
            m_domainDataSet = dataSet;
            m_intFromAlternativeType = fromAlternativeType;
            m_intToAlternativeType = toAlternativeType;
        }

        public void AddFieldMap( string fromField, string toField )
        {
            // Maps should be added before GetData, which creates a source table only for the maps
            // that exist at that time.
            m_FieldMaps.Add( new Pair( fromField, toField ) );
        }

        public void GetData( int fromType, HmIDCollection fromIds)
        {
            // Starts from empty tables, one per mapped source name, so each call replaces what an
            // earlier call gathered.
            InitializeFromFieldHashtable();
            ArrayList a = GetAlternativeFields( fromType, m_intFromAlternativeType, true );
            // Every alternative of the source type is visited, not just the currently active one.
            HmIDCollection altIDs = m_domainDataSet.AlternativeManager( m_intFromAlternativeType ).ElementIDs();

            for ( int i = 0; i < fromIds.Count; i ++ )
            {
                int id = fromIds[i];
                for ( int j = 0; j < altIDs.Count; j++ )
                {
                    int altID = altIDs[j];
                    for ( int k = 0; k < a.Count; k++ )
                    {
                        IAlternativeField field = ( IAlternativeField ) a[k];
                        // The field is switched to this alternative before the locality check, so
                        // the record and the value belong to that alternative.
                        field.ActiveAlternativeID = altID;
                        // Only values held locally for this element in this alternative are
                        // stored; non-local ones are skipped and nothing is copied for them.
                        if ( field.AlternativeRecord().IsLocal( id ) )
                        {
                            object valueInBaseUnits = field.GetValue( id );
                            // A non-unitized source field stores the default unit index; SetValues
                            // applies the stored index only when the target field is unitized.
                            UnitConversionManager.UnitIndex fieldindex = default( UnitConversionManager.UnitIndex );
                            if ( field is IUnitizedField )
                            {                                
                                fieldindex = ( ( IUnitizedField ) field ).WorkingUnitIndex;
                            }
                            ( ( AlternatorIdAlternativeMap ) m_FromFieldData[field.Name] ).AddAlternativeData( id, altID, valueInBaseUnits, fieldindex );
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// toIds is read at the same index as fromIds, so toIds[i] receives the data of fromIds[i],
        /// and toIds needs at least as many entries.
        /// </summary>
        public void SetData( HmIDCollection fromIds, int toType, HmIDCollection toIds )
        {
            // Target fields are listed in map order; a target name missing from the
            // alternative type is left out of this list, so its map is skipped.
            IList a = GetAlternativeFields( toType, m_intToAlternativeType, false );            
            IAlternativeType toAltType = m_domainDataSet.DomainDataSetType().AlternativeType( m_intToAlternativeType );
            
            for ( int i = 0 ; i < fromIds.Count; i++ )
            {
                int fromID = fromIds[i];
                int toID = toIds[i];
                // k indexes the target field list and restarts at 0 for every element pair.
                int k = 0;

                for ( int j = 0; j < m_FieldMaps.Count; j++ )
                {
                    if ( !toAltType.FieldTypeExists( ( (Pair)m_FieldMaps[j] ).Second.ToString() ) )
                        continue;
                    string fromField = ( (Pair)m_FieldMaps[j] ).First.ToString();
                    // A source field that the source alternative type lacks still has an empty
                    // table from GetData, so its SetValues call finds no element and writes
                    // nothing.
                    AlternatorIdAlternativeMap map = ( AlternatorIdAlternativeMap ) m_FromFieldData[fromField];
                    map.SetValues( fromID, toID, toType, ( IAlternativeField ) a[k++], m_domainDataSet.AlternativeManager( m_intToAlternativeType ) );
                }
            }
        }

        /// <summary>
        /// Counts every map added, including maps whose fields the alternative type does not
        /// define.
        /// </summary>
        public int MapCount
        {
            get 
            { 
                return m_FieldMaps.Count;
            }
        }

        private void InitializeFromFieldHashtable()
        {
            // Hashtable.Add throws ArgumentException when two maps share a source name, so each
            // source name may appear in only one map.
            m_FromFieldData = new Hashtable();
            for ( int i = 0; i < m_FieldMaps.Count; i++ )
            {
                string fieldName = ( ( Pair ) m_FieldMaps[i] ).First.ToString();
                m_FromFieldData.Add( fieldName, new AlternatorIdAlternativeMap() );    
            }
        }

        /// <summary>
        /// Returns the alternative fields for the source names (isFrom true) or the target names,
        /// in map order. Names that the alternative type does not define are skipped, so the list
        /// can be shorter than MapCount.
        /// </summary>
        private ArrayList GetAlternativeFields( int elementType, int altType, bool isFrom )
        {
            ArrayList a = new ArrayList();
            IAlternativeType at = m_domainDataSet.DomainDataSetType().AlternativeType( altType );            
            for ( int i = 0; i < MapCount; i++ )
            {
                string fieldName;
                if ( isFrom )
                {
                    fieldName = ( ( Pair ) m_FieldMaps[i] ).First.ToString();
                }
                else
                {
                    fieldName = ( ( Pair ) m_FieldMaps[i] ).Second.ToString();
                }

                if ( at.FieldTypeExists(fieldName) )
                {
                    IAlternativeField alternativeField = ( IAlternativeField ) m_domainDataSet.FieldManager.AlternativeField( fieldName, altType, elementType, 0 );
                    a.Add( alternativeField );
                }                
            }
            return a;
        }
    }

    /// <summary>
    /// Holds the values gathered for one source field. Each element ID maps to a Hashtable of
    /// alternative ID to a Pair of the value and its working unit index.
    /// </summary>
    public class AlternatorIdAlternativeMap
    {
        private Hashtable m_ElementMap = new Hashtable();

        public AlternatorIdAlternativeMap()
        {
        }

        /// <summary>
        /// Writes every alternative stored for fromElementID into toElementID. An element with
        /// nothing stored returns at once and leaves the target untouched.
        /// </summary>
        public void SetValues( int fromElementID, int toElementID, int toDomType, IAlternativeField field, IAlternativeManager altMan )
        {
            Hashtable IDFieldMap = (Hashtable)m_ElementMap[fromElementID];

            if ( IDFieldMap == null )
                return;

            // The keys are copied into a list so they can be walked by index.
            IList keys = new ArrayList( IDFieldMap.Keys );

            for ( int j = 0; j < keys.Count; j++ )
            {
                int alternativeID = (int)keys[j];
                // The target field and the target record switch to the same alternative the value
                // came from, so each alternative keeps its own value.
                field.ActiveAlternativeID = alternativeID;
                IAlternative alternative = ( IAlternative ) altMan.Element(alternativeID);
                // The target element is made local in that alternative before any value is
                // written, even when the stored entry turns out to be null.
                alternative.AlternativeRecord( toDomType ).MakeLocal( toElementID );

                if ( IDFieldMap[alternativeID] != null )
                {
                    Pair data = ( Pair ) IDFieldMap[alternativeID];
                    object valueInBaseUnits = data.First;
                    // Collection values are copied row by row through SetCollection instead of
                    // being assigned directly.
                    if ( valueInBaseUnits is ICollectionFieldListManager )
                    {                        
                        SetCollection( ( ICollectionFieldListManager ) valueInBaseUnits, field, toElementID );                        
                    }
                    else
                    {
                        // The source's working unit index is applied to a unitized target before
                        // writing, so the number is taken in the same unit it was read in.
                        UnitConversionManager.UnitIndex unitindex = ( UnitConversionManager.UnitIndex ) data.Second;
                        if (field is IUnitizedField)
                            ( ( IUnitizedField ) field ).WorkingUnitIndex = unitindex;

                        ( ( IEditField ) field ).SetValue( toElementID, valueInBaseUnits );
                    }
                }
            }
        }

        /// <summary>
        /// Appends one row to the target collection for each source row and copies every column
        /// from the third on; the first two columns are not copied. An empty source returns before
        /// the target collection is read. The source must be an
        /// InMemoryCollectionFieldListManagerBase, because its DataTable supplies the column names.
        /// </summary>
        public void SetCollection( ICollectionFieldListManager fromCollection, IField collectionField, int toElementID )
        {
            int count = fromCollection.Count;
            if ( count <= 0 )
                return;
            
            ICollectionFieldListManager toCollection = ( ICollectionFieldListManager ) collectionField.GetValue( toElementID );
            DataTable table = ( ( InMemoryCollectionFieldListManagerBase ) fromCollection ).DataTable;
            ArrayList columnNames = new ArrayList();
            for ( int i = 0; i < table.Columns.Count; i++ )
            {
                columnNames.Add( table.Columns[i].ColumnName );
            }
            for ( int i = 0; i < count; i++ )
            {
                // The new row gets the ID returned by Add, while the source value is read at
                // position i.
                int id = toCollection.Add();
                for ( int j = 2; j < columnNames.Count; j++ )
                {
                    string dataType = columnNames[j].ToString();
                    IField fromCollectionField = fromCollection.Field( dataType );
                    IField toCollectionField = toCollection.Field( dataType );
                    ( ( IEditField ) toCollectionField ).SetValue( id, fromCollectionField.GetValue( i ) );
                }
            }
            ( ( IEditField ) collectionField ).SetValue( toElementID, toCollection );
        }


        /// <summary>
        /// Registers an element with an empty alternative table; Hashtable.Add throws if the
        /// element is already present.
        /// </summary>
        public void AddElement( int elementID )
        {
            m_ElementMap.Add( elementID, new Hashtable() );
        }

        /// <summary>
        /// Creates the element's table on first use. The Pair is stored as (value, unit index),
        /// which SetValues reads back as First and Second. Adding the same alternative twice for
        /// one element throws.
        /// </summary>
        public void AddAlternativeData( int elementID, int altID, object data, UnitConversionManager.UnitIndex workingUnitIndex )
        {
            Hashtable hTable;
            if ( m_ElementMap.Contains( elementID ) )
            {
                hTable = ( Hashtable ) ( m_ElementMap[elementID] );
            }
            else
            {
                hTable = new Hashtable();
                m_ElementMap.Add( elementID, hTable );
            }

            Pair p = new Pair( data, workingUnitIndex );

            hTable.Add( altID, p );
        }

        /// <summary>
        /// Number of elements that have a table, whether or not the table holds any alternatives.
        /// </summary>
        public int Count
        {
            get
            {
                return m_ElementMap.Count;
            }
        }
    }
}
