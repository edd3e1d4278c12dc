/*
 * Reads alternative record values one field at a time through an alternative record data reader
 * broker, which the base class holds as its data broker and this class casts back. Field names
 * become field type IDs scoped to the alternative type of the record given at construction. Close,
 * Refresh, per-field Dispose and full disposal are passed through to the broker. Geometry values
 * come back as byte arrays and are decoded here into a point, a point list or rings, depending on
 * the domain element type's shape.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class AlternativeRecordDataReaderBase : FieldCollectionDataReaderBase, IAlternativeRecordDataReader
	{
		//----------------------------------------
		//  GetValues() - BEGIN
		//----------------------------------------
		public override IDictionary GetValues(string fieldTypeName)
		{
			// The base class supplies the raw values; for geometry, the decoding below casts each
			// value to a byte array keyed by element ID.
			IDictionary values = base.GetValues(fieldTypeName);
            if (fieldTypeName == "HMIGeometry")
            {
				// The shape type is looked up once for the reader's domain element type and
				// decides how every entry is decoded.
				DomainElementShapeType domainElementShapeType = this.FieldTypeDataBroker.Connection.DomainElementTypeDataBroker.DomainElementShapeType(AlternativeRecordDataReaderBroker.DomainElementTypeID);

                // The enumerator is taken from the raw dictionary before values is replaced by a
                // new dictionary of the same size.
                IHmIDToObjectDictionaryEnumerator enumerator = ((IHmIDToObjectDictionary)values).GetEnumerator();
				values = DictionaryLibrary.NewHmIDToObjectDictionary(values.Count);
				IHmIDToObjectDictionary hmiDToObjectDictionary = (IHmIDToObjectDictionary)values;
                while (enumerator.MoveNext())
                {
					// Entries whose shape type matches none of the cases are not added, so the
					// returned dictionary holds only decoded geometries.
					switch (domainElementShapeType)
					{
						case DomainElementShapeType.Point:
						case DomainElementShapeType.DirectedNode:
						case DomainElementShapeType.ReferenceNode:
							hmiDToObjectDictionary.Add(enumerator.Int32Key, GeometryLibraryEx.ReadPoint((byte[])enumerator.Value));
							break;
						case DomainElementShapeType.Polyline:
						case DomainElementShapeType.Lateral:
							hmiDToObjectDictionary.Add(enumerator.Int32Key, GeometryLibraryEx.ReadPoints((byte[])enumerator.Value));
							break;
						case DomainElementShapeType.Polygon:
							hmiDToObjectDictionary.Add(enumerator.Int32Key, GeometryLibraryEx.ReadRings((byte[])enumerator.Value));
							break;
					}
                }
            }
			return (values);
		}
		//
		//----------------------------------------
		//  GetValues() - END
		//----------------------------------------


		//----------------------------------------
		//  Close() - BEGIN
		//----------------------------------------
		//
		public override void Close()
		{
			AlternativeRecordDataReaderBroker.Close();
		}
		//
		//----------------------------------------
		//  Close() - END
		//----------------------------------------


		//----------------------------------------
		//  Refresh() - BEGIN
		//----------------------------------------
		//
		public override void Refresh()
		{
			AlternativeRecordDataReaderBroker.Refresh();
		}
		//
		//----------------------------------------
		//  Refresh() - END
		//----------------------------------------


		//----------------------------------------
		//  AlternativeRecord() - BEGIN
		//----------------------------------------
		//
		public IAlternativeRecord AlternativeRecord
		{
			get
			{
				return (alternativeRecord);
			}
		}
		//
		//----------------------------------------
		//  AlternativeRecord() - END
		//----------------------------------------

        
		//
		//----------------------------------------
		//  Dispose() - BEGIN
		//----------------------------------------
		//
		public override void Dispose(string fieldTypeName)
		{
			// Resolves the name within the record's alternative type and asks the broker to
			// release that one field's data.
			int fieldTypeID = this.FieldTypeDataBroker.GetId(fieldTypeName, AlternativeRecord.Alternative.AlternativeTypeID);
			AlternativeRecordDataReaderBroker.Dispose(fieldTypeID);
		}
		//
		//----------------------------------------
		//  Dispose() - END
		//----------------------------------------


		#region Implemetation

        //========================================================================
        //  Construction
        //========================================================================
        //
		public AlternativeRecordDataReaderBase(IAlternativeRecordDataReaderBroker dataBroker, IAlternativeRecord alternativeRecord)
            : base(dataBroker)
        {
			this.alternativeRecord = alternativeRecord;
		}


        //========================================================================
        //  Dispose
        //========================================================================
        //
        protected override void Dispose(bool disposing)
		{
			// The broker is disposed only on explicit disposal, not when this is called with
			// false.
			if (disposing)
			{
				((IDisposable)AlternativeRecordDataReaderBroker).Dispose();
			}
		}


		//----------------------------------------
		//  GetValuesBasic() - BEGIN
		//----------------------------------------
        //
		protected override IDictionary GetValuesBasic(string fieldTypeName)
		{
			// Field type IDs are scoped by the record's alternative type, so AlternativeRecord and
			// its Alternative must be set. The values come straight from the reader broker.
			int fieldTypeID = this.FieldTypeDataBroker.GetId(fieldTypeName, AlternativeRecord.Alternative.AlternativeTypeID);
			return (AlternativeRecordDataReaderBroker.GetValues(fieldTypeID));
		}
		//
		//----------------------------------------
		//  GetValuesBasic() - END
		//----------------------------------------


		//-----------------------------------------
		//	GetStorageUnitIndexImpl() - BEGIN
		//-----------------------------------------
		//
		protected override UnitConversionManager.UnitIndex GetStorageUnitIndexImpl(string fieldTypeName)
		{
			// Returns the field type's storage unit, resolving the name the same way as
			// GetValuesBasic.
			return (this.FieldTypeDataBroker.GetStorageUnit(FieldTypeDataBroker.GetId(fieldTypeName, AlternativeRecord.Alternative.AlternativeTypeID)));
		}
		//
		//-----------------------------------------
		//	GetStorageUnitIndexImpl() - END
		//-----------------------------------------


		protected IAlternativeRecordDataReaderBroker AlternativeRecordDataReaderBroker
		{
			get
			{
				// The base class holds the broker passed to the constructor, and this cast views
				// it again as the alternative reader broker.
				return ((IAlternativeRecordDataReaderBroker)this.DataBroker);
			}
		}

		#endregion Implementation
        
        #region Class Members

        private IAlternativeRecord alternativeRecord;
		#endregion Class Members
	}
}
