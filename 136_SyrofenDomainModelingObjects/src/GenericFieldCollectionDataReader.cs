/*
 * Reads the values of the fields in a query through a field collection broker, one field type name
 * at a time. The constructor indexes the query's field types by name so that storage unit lookups
 * can be done by name as well. Value reads and disposal go straight to the broker for the given
 * name.
 */
using System;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	public sealed class GenericFieldCollectionDataReader : FieldCollectionDataReaderBase
	{
		public override void Dispose(string fieldTypeName)
		{
			// Disposal is delegated to the broker for the named field only.
			FieldCollectionDataReaderBroker.Dispose(fieldTypeName);
		}

		#region Constructors

		//----------------------------------------------------------------------------
		//  Constructors
		//----------------------------------------------------------------------------

		public GenericFieldCollectionDataReader(IFieldCollectionDataReaderBroker dataBroker,
            FieldTypeCollection fieldsInQuery) 
            : base(dataBroker)
		{
            // If two query fields share a name, the later one replaces the earlier one in the
            // table.
            fieldsInQueryDic = new Hashtable(fieldsInQuery.Count);
            for(int i = 0; i < fieldsInQuery.Count; i++)
            {
                fieldsInQueryDic[fieldsInQuery[i].Name] = fieldsInQuery[i];
            }
        }

		#endregion

		#region Non Public Interface

		//----------------------------------------------------------------------------
		//  Non Public Interface
		//----------------------------------------------------------------------------

        protected override IDictionary GetValuesBasic(string fieldTypeName)
		{
			return FieldCollectionDataReaderBroker.GetValues(fieldTypeName);
		}
       
		#endregion

		#region Local Private Helpers

		//----------------------------------------------------------------------------
		//  Local Private Helpers
		//----------------------------------------------------------------------------

		private IFieldCollectionDataReaderBroker FieldCollectionDataReaderBroker
		{
			// The constructor passes an IFieldCollectionDataReaderBroker to the base class, so
			// this cast holds for objects built that way.
			get { return (IFieldCollectionDataReaderBroker)DataBroker; }
		}

		#endregion

		protected override UnitConversionManager.UnitIndex GetStorageUnitIndexImpl(string fieldTypeName)
		{
			// fieldTypeName must be the name of a field passed to the constructor; the storage
			// unit comes from that field's type.
			return ((IFieldType)fieldsInQueryDic[fieldTypeName]).StorageUnit();
		}

        private IDictionary fieldsInQueryDic;
    }
}
