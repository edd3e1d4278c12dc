/*
 * Manages embedded sticky objects. Each one is created through the base manager and then given its
 * own row in HMIEmbeddedStickyObject under the same ID. Delete and Restore flip that row's
 * IsDeleted flag only after the base call succeeds. The lookups return IDs of not-deleted sticky
 * objects, either by owning domain element or by domain element type within a data set. A field
 * registered for this modeling element type is read or written directly as a column of that table;
 * any other field is left to the base class.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public class SqliteEmbeddedStickyObjectManagerDataBroker : SqliteModelingElementManagerDataBrokerBase, IEmbeddedStickyObjectManagerDataBroker
	{
		/// <summary>
		/// The ID is formatted into the SQL text with invariant culture, and deleted sticky objects
		/// are excluded.
		/// </summary>
		public Syrofen.Support.Support.HmIDCollection ElementIDsForDomainElementID(int domainElementID)
		{
			using (SQLiteCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"SELECT EmbeddedStickyObjectID FROM HMIEmbeddedStickyObject WHERE IsDeleted = {0} AND HMIEmbeddedStickyDomainElementID = {1};",
				SqliteLibrary.FalseKeyword, domainElementID)))
			{
				return SqliteLibrary.GetHmIDCollection(command);
			}
		}

		/// <summary>
		/// The sticky object and its domain element must both be not deleted, and the element must
		/// have the given type and belong to the given data set.
		/// </summary>
		public Syrofen.Support.Support.HmIDCollection ElementIDsForDomainElementType(int domainElementTypeID, int domainDataSetID)
		{
			using (SQLiteCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"SELECT EmbeddedStickyObjectID FROM HMIEmbeddedStickyObject " +
				"WHERE IsDeleted = {0} AND HMIEmbeddedStickyDomainElementID IN " +
					"(SELECT DomainElementID FROM HMIDomainElement WHERE IsDeleted = {0} " +
						"AND DomainElementTypeID = {1} AND DomainDataSetID = {2});",
				SqliteLibrary.FalseKeyword, domainElementTypeID, domainDataSetID)))
			{
				return SqliteLibrary.GetHmIDCollection(command);
			}
		}

		/// <summary>
		/// The row reuses the ID that base.Add produced. If the insert does not affect exactly one
		/// row, it throws ArgumentException after base.Add has already run.
		/// </summary>
		public override int Add(string label, int domainDataSetID, int typeID)
		{
			int id = base.Add(label, domainDataSetID, typeID);

			using (SQLiteCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"INSERT INTO HMIEmbeddedStickyObject (EmbeddedStickyObjectID, DomainDataSetID) VALUES ({0}, {1});",
				id, domainDataSetID)))
			{
				if (1 != command.ExecuteNonQuery())
					throw new ArgumentException();
			}

			return id;
		}

		/// <summary>
		/// Returns false without touching the table when the base delete fails. Otherwise returns
		/// true only if exactly one row was updated.
		/// </summary>
		public override bool Delete(int id, int typeID)
		{
			if (!base.Delete(id, typeID))
				return false;

			using (SQLiteCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"UPDATE HMIEmbeddedStickyObject SET IsDeleted = {0} WHERE EmbeddedStickyObjectID = {1};",
				SqliteLibrary.TrueKeyword, id)))
			{
				return 1 == command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Mirrors Delete: the base restore must succeed first, then exactly one row must be
		/// updated back to not deleted.
		/// </summary>
		public override bool Restore(int id, int typeID)
		{
			if (!base.Restore(id, typeID))
				return false;

			using (SQLiteCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"UPDATE HMIEmbeddedStickyObject SET IsDeleted = {0} WHERE EmbeddedStickyObjectID = {1};",
				SqliteLibrary.FalseKeyword, id)))
			{
				return 1 == command.ExecuteNonQuery();
			}
		}

		public SqliteEmbeddedStickyObjectManagerDataBroker(ISqliteDataConnection dataConnection)
			: base(dataConnection)
		{
		}

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get { return Syrofen.Domain.ModelingElementType.EmbeddedStickyObject; }
		}

		protected override string MainModelingElementTypeTableName
		{
			get { return "HMIEmbeddedStickyObject"; }
		}

		protected override string GetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
		{
			FieldIDCommandTextContext c = (FieldIDCommandTextContext)context;

			IModelingElementFieldTypeDataBroker mefdb = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
			if (mefdb.Exists(c.FieldID, ModelingElementTypeImpl, 0))
			{
				parameters = new DbParameter[] {
					NewParameter("@ElementID", DbType.Int32) };
				return string.Format(CultureInfo.InvariantCulture,
					"SELECT {0} FROM HMIEmbeddedStickyObject WHERE EmbeddedStickyObjectID = @ElementID;",
					FieldTypeName(c.FieldID));
			}

			return base.GetValueCommandTextDelegate(context, out parameters);
		}

		protected override string SetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
		{
			FieldIDCommandTextContext c = (FieldIDCommandTextContext)context;

			IModelingElementFieldTypeDataBroker mefdb = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
			if (mefdb.Exists(c.FieldID, ModelingElementTypeImpl, 0))
			{
				parameters = new DbParameter[] {
					NewParameter("@FieldValue", SqliteLibrary.GetDbType(mefdb.GetFieldDataType(c.FieldID))),
					NewParameter("@ElementID", DbType.Int32) };
				return string.Format(CultureInfo.InvariantCulture,
					"UPDATE HMIEmbeddedStickyObject SET {0} = @FieldValue WHERE EmbeddedStickyObjectID = @ElementID;",
						FieldTypeName(c.FieldID));
			}

			return base.SetValueCommandTextDelegate(context, out parameters);
		}
	}
}
