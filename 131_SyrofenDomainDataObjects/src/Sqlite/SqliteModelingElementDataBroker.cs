/*
 * Binds the modeling element broker to ModelingElementType.Profile, so the inherited counts,
 * existence checks and ID lists filter on that type, and names SupportElementID as the collection
 * foreign key field. Enum record initialization, data table creation and the collection and
 * enumerated member table name lookups all throw NotSupportedException, so inherited GetValue or
 * SetValue calls that reach InitializeEnumRecord fail for profiles.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Data.Common;
using Syrofen.Support.Support;
using Syrofen.Support.Library;


namespace Syrofen.Domain.DataObjects.Sqlite
{
	internal class SqliteModelingElementDataBroker : SqliteModelingElementDataBrokerBase
	{
		#region Constructors

		public SqliteModelingElementDataBroker( ISqliteDataConnection dataConnection )
			: base( dataConnection )
		{
		}

		#endregion

		#region Methods Overridden from SqliteModelingElementDataBrokerBase

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get { return Syrofen.Domain.ModelingElementType.Profile; }
		}

		protected override void InitializeEnumRecord(int elementID, int fieldTypeID, int enumMemberId)
		{
			throw new NotSupportedException();
		}

		protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
		{
			throw new NotSupportedException();
		}

		protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
		{
			throw new NotSupportedException();
		}

		protected override string CollectionAttributeForeignKeyFieldName
		{
			get { return "SupportElementID"; }
		}

		protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
