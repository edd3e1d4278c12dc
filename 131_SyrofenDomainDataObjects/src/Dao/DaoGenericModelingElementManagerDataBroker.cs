/*
 * Manager broker that covers all modeling element types through the single HMIModelingElement
 * table, linked by ElementID. SelectValuesQueryForFieldType uses the base class's query when there
 * is one. Otherwise it builds a parameterized query over HMIModelingElement once per field name
 * and keeps it in a Hashtable, which Dispose releases. The ID and label queries reuse the same
 * text with ElementID and Label.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	internal sealed class DaoGenericModelingElementManagerDataBroker : DaoModelingElementManagerDataBrokerBase
	{
		#region Fields (1) 

		/// <summary>
		/// Maps each field type name to its cached DaoQueryDef. Entries are filled on demand and
		/// disposed with the broker.
		/// </summary>
		private IDictionary _selectAllValuesQueries;

		#endregion Fields 

		#region Constructors (1) 

		public DaoGenericModelingElementManagerDataBroker(IDaoDataConnection dataConnection) : base(dataConnection)
		{
			_selectAllValuesQueries = new Hashtable();
		}

		#endregion Constructors 

		#region Properties (3) 

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get
			{
				return Syrofen.Domain.ModelingElementType.All;
			}
		}

		protected override string CollectionAttributeForeignKeyFieldName
		{
			get
			{
				return "ElementID";
			}
		}

		protected override string MainModelingElementTypeTableName
		{
			get
			{
				return "HMIModelingElement";
			}
		}

		#endregion Properties 

		#region Methods (5) 

		protected override void Dispose(bool disposing)
		{
			DisposeDictionary(_selectAllValuesQueries);

			base.Dispose(disposing);
		}

		protected override DaoQueryDef SelectValuesQueryForFieldType(string fieldTypeName)
		{
			DaoQueryDef queryDef = base.SelectValuesQueryForFieldType(fieldTypeName);
			if (queryDef == null)
			{
				queryDef = (DaoQueryDef)_selectAllValuesQueries[fieldTypeName];
				if (queryDef == null)
				{
					queryDef = SelectAllValuesQuery(fieldTypeName);
					_selectAllValuesQueries[fieldTypeName] = queryDef;
				}
			}
			return queryDef;
		}

		private DaoQueryDef SelectAllValuesQuery(string fieldName)
		{
			return NewQuery(SelectAllValuesQueryText(fieldName));
		}

		/// <summary>
		/// Filters rows by data set and IsDeleted only. The field name goes directly into the
		/// column list, so Label yields "SELECT ElementID, Label AS AttributeValue".
		/// </summary>
		private string SelectAllValuesQueryText(string fieldName)
		{
			return
				string.Format(CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; SELECT ElementID, {0} AS AttributeValue FROM HMIModelingElement WHERE DomainDataSetID = [@DomainDataSetID] AND IsDeleted = [@IsDeleted]",
							  fieldName);
		}

		protected override String SelectAllElementIDsQueryText
		{
			get
			{
				return SelectAllValuesQueryText("ElementID");
			}
		}

		protected override String SelectAllLabelsQueryText
		{
			get
			{
				return SelectAllValuesQueryText("Label");
			}
		}
		#endregion Methods 
	}
}
