/*
 * Turns an imported list of rows into a filled collection list manager. TransformValueImpl gets
 * the list manager, adds one row for each data row, and then walks the "fields" column list. For
 * each column it builds a transformation through the importer and calls CopyValueBasic for every
 * row, so values are written column by column. CopyValueBasic finds each cell by column index,
 * header lookup, index list or constant, and GetFieldPosition does the header lookup. The
 * display-unit flag means formatter display units are set only during the first call that
 * completes on an instance.
 */
using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataExchange {
	public abstract partial class CollectionDataTransformationBase : DataTransformationBase {
			#region Fields

		/// <summary>
		/// Stays false until the first TransformValueImpl call returns, so only that call's column
		/// transformations set formatter display units.
		/// </summary>
		private bool m_displayUnitsAssigned=false;

		#endregion

		public CollectionDataTransformationBase ( IField field, IDictionary fieldAttributes, DataExchangeBase importer )
			: base( field, fieldAttributes, importer ) {		
		}

		#region Override Methods and Properties

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {		
			IList sourceData=(IList) sourceValue;
			int n;

			IField field;
			ICollectionField collectionField=null;
			ICollectionFieldListManager colFldMgr;
			int nDataRowStartIndex=0;

			//Add
			IList fieldList = (IList) m_fieldAttributes["fields"];
			field=m_field;
			collectionField=(field as ICollectionField);
			// A collection field starts from an empty list manager; any other field's current
			// value for the element is cast to the list manager, and the rows are added to it.
			if (collectionField!=null)
			{
				colFldMgr=collectionField.GetEmptyCollectionFieldListManager();
			}
			else{
				colFldMgr=(ICollectionFieldListManager)field.GetValue( context.ElementID );
			}

			IListManager listManager=colFldMgr;
			
			//fake row - because of inconsistency in extraction between collections and lookup fields.
			System.Collections.IDictionary[] fakeRow=null;
			nDataRowStartIndex=0;
			// With header values, row 0 is an array of dictionaries describing the columns and
			// data starts at row 1; for example, 4 source rows give 3 added rows. With no rows at
			// all, fakeRow stays null.
			if (m_fieldAttributes.Contains("hascollectionheadervalues")){
				nDataRowStartIndex=1;
				if (sourceData.Count>0){
					fakeRow=(System.Collections.IDictionary[])sourceData[0];
				}
			}
			// Every target row is added before any value is set, so the per-column loop below
			// writes into rows added here.
			for (n=nDataRowStartIndex; n<sourceData.Count;n++){
				listManager.Add() ;
			}

			//Transform values for collections
			CollectionDataTransformationContext transformationContext=new CollectionDataTransformationContext(context.OldElementID,context.ElementID,-1) ;
			
			object fieldIDorName;
			IField collectionTargetField;
			IDictionary collectionFieldAttributes=null;
			IDataTransformation collectionTransf;
			Pair pair;
			object[] data;
			// Each entry is a Pair of a target field (an IField, or a name resolved through the
			// list manager) and that column's attributes; its position n is the column index used
			// when there is no header.
			for (n=0; n<fieldList.Count;n++){
				pair=(Pair)fieldList[n] ;
				fieldIDorName=pair.First;
				collectionTargetField=(fieldIDorName as IField);
				if (collectionTargetField==null){
					collectionTargetField =colFldMgr.Field((string)fieldIDorName) ;
				}
				collectionFieldAttributes=(IDictionary)pair.Second ;

				//Create the transformation for this column.
				collectionTransf=m_importer.GetDataTransformation(
						collectionTargetField ,collectionFieldAttributes );

				#region PreTransform and Prereport overhead per column if needed - do it once per column since overhead is expensive
					// Only a transformation that reports a display unit, on a field whose type
					// names a formatter found in the importer's presentation manager, changes that
					// formatter's DisplayUnit.
					if (!m_displayUnitsAssigned){
						IUnitizedDataTransformation unitizedDataTransf =(collectionTransf as IUnitizedDataTransformation);
						if (m_importer.NumericPresentationManager!=null && unitizedDataTransf!=null){
							IFieldType fieldType=((IDomainField)collectionTargetField).FieldType;
							if (!(fieldType.NumericFormatterName==null || fieldType.NumericFormatterName.Equals(string.Empty))){
								NumericFormatter fieldFormatter=m_importer.NumericPresentationManager[fieldType.NumericFormatterName];
								if (fieldFormatter!=null){
									fieldFormatter.DisplayUnit=unitizedDataTransf.GetDisplayUnit() ;
								}
							}
						}
					}
				#endregion

				// rowIndex counts from 0 whatever the start row, so the first data row after a
				// header is written at index 0, and the context Index matches it.
				int rowIndex=0;
				for (int m=nDataRowStartIndex; m<sourceData.Count;m++){
				
					data = (object[])sourceData[m];
					transformationContext.Index=rowIndex;
					CopyValueBasic(rowIndex,collectionTargetField,collectionFieldAttributes,collectionTransf, 
						data, n, fakeRow ,transformationContext,colFldMgr);
					rowIndex++;
				}
			}
			
			//Tell the guys to calculate the DisplayUnits right before this method exits.
			m_displayUnitsAssigned=true;
			return colFldMgr ;
		}

		#endregion

		/// <summary>
		/// Reads the cell for columnIndex, transforms it, writes it at index unless the column is
		/// read-only, then imports nested fields for collection-typed targets.
		/// </summary>
		private void CopyValueBasic(int index, IField enumTargetField, IDictionary enumFieldAttributes, IDataTransformation enumFieldTrans, 
			object[] data, int columnIndex, IDictionary[] header, DataTransformationContext context, ICollectionFieldListManager colFldMgr){
			
			// The "debug" attribute stops at this assert in debug builds only.
			if (enumFieldAttributes.Contains( "debug" ) ) {			//DEBUG
				System.Diagnostics.Debug.Assert( false );		//STOP AT DEBUG
			}

			object dataValue=null;
			// For example, "sourcefieldindices" of "0,2" passes object[]{data[0], data[2]}; a
			// non-numeric token makes int.Parse throw, and an index past the row's end throws as
			// well.
			if (enumFieldAttributes.Contains("sourcemultiplefields")){
				object[] dataValueMulti;
				string fieldIndices=(string)enumFieldAttributes["sourcefieldindices"];
				string[] stringDataIndices=StringLibrary.GetTokens(fieldIndices,',');
				
				int count=stringDataIndices.Length;
				dataValueMulti=new object[count];
				for (int n=0; n<stringDataIndices.Length;n++){
					int i=int.Parse(stringDataIndices[n]) ;
					dataValueMulti[n] =data[i];
				}

				dataValue=dataValueMulti;				
			}
			else{
				// With a constant configured, no cell is read and dataValue stays null, so the
				// constant branch below is taken.
				if (!enumFieldAttributes.Contains("sourceconstantvalue")){
					int position;
					if (header==null){							//if header is not present, the column index is the data index
						position=columnIndex;
					}
					else{
						position=GetFieldPosition(header,enumTargetField.Name,enumFieldAttributes) ;
					}
					dataValue=data[position];	
				}	
			}
			object value;
			// A null dataValue comes from a constant column or an empty cell; the constant text is
			// first converted for the target field's data type and then transformed like a cell
			// value.
			if (dataValue==null){
				string constValue=enumFieldAttributes["sourceconstantvalue"] as string;
				if (constValue!=null){
					//edge case where the constant may be an int, etc...
					value=TypeLibrary.NewFromString(enumTargetField.FieldDataType, constValue);						
					value=enumFieldTrans.TransformValue( context, value );		
				}
				else{
					value=enumFieldTrans.TransformValue( context, dataValue );
				}

	
			}
			else {
				value=enumFieldTrans.TransformValue( context, dataValue );
			}

			// Read-only columns are still transformed, and their value can still feed the nested
			// import below.
			if( !enumFieldAttributes.Contains( "readonly" ) )
				((IEditField)enumTargetField).SetValue( index, value );
			
			//conversion of an enum into int, name, etc. should use the target value
			if (enumFieldAttributes.Contains( "usetargetvalueinenummap" )){
				// With this attribute, the nested import receives the transformed value instead of
				// the raw cell.
				dataValue=value;
			}

			//import of bidirectional field
			if( enumTargetField.FieldDataType == FieldDataType.Collection ){
				// Collection-typed targets get their nested fields imported from the same row and
				// header.
				ImportSubEnumeratedFields( index, enumTargetField, enumFieldAttributes, 
					dataValue, data, columnIndex, header, context,colFldMgr);						
			}

		}

		/// <summary>
		/// An explicit "sourcefieldindex" wins. Otherwise the first non-null header dictionary
		/// holding the field name as a key gives the position; for example, a name found in
		/// header[2] returns 2. A name in no entry throws IndexOutOfRangeException.
		/// </summary>
		private static int GetFieldPosition( IDictionary[] header, string fieldName, IDictionary fieldAttributes ) {
			string index=fieldAttributes["sourcefieldindex"] as string;
			if (index!=null){
				return int.Parse(index);
			}

			//else, look it up exhaustively.
			for( int n = 0; n < header.Length; n++ ){
				if( header[ n ]!=null && header[ n ].Contains( fieldName ) ){
					return n;
				}
			}
			throw new IndexOutOfRangeException( );
		}
	}
}
