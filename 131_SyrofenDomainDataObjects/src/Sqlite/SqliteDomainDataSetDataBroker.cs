/*
 * Reads and writes domain dataset records and modeling-element records in a SQLite database
 * through ADO.NET commands. Each public method gets a command, binds values and executes it. It
 * then maps the result to an int, string, ID collection or dictionary, and many methods throw
 * ArgumentException when a single-row statement does not affect exactly one row. Frequently called
 * lookups reuse commands from a keyed cache provided by the base class. Other operations build and
 * dispose a command on each call. The GIS ID methods share a per-element counter column:
 * AddGISIDsToElementID raises it, and DeleteAllGISIDs reads it and resets it. Bulk-operation state
 * lives in one field that changes only through the enter/exit pair, and both of those flush the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Data.Common;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.SQLite;
using System.Globalization;
using System.Data;
using Syrofen.Domain.DataObjects.Log;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	/// <summary>
	/// Cached commands follow one pattern. CachedCommand returns false on the branch where
	/// parameters are added, so parameters are declared once per cache key and only their Value is
	/// set on each call. The cache key must change whenever the SQL text changes, as GetValue and
	/// GetConnectedLinkIDs do by putting the type IDs and field names into their keys.
	/// </summary>
	public class SqliteDomainDataSetDataBroker : SqliteDataBrokerBase, IDomainDataSetDataBroker
	{
		/// <summary>
		/// Holds the bulk operation entered through EnterBulkOperationState. It starts at the
		/// enum's default value, and ExitBulkOperationState sets it back to None.
		/// </summary>
		private BulkOperationType currentBulkOperation;

		#region Methods

		#region IDomainDataSetDataBroker Members

		public int Add(int domainDataSetTypeID, string name)
		{
			int newID;

			// The type ID is formatted into the SQL, while the name and flags are bound as
			// parameters. Each new dataset gets a fresh Guid. Change tracking starts disabled and
			// unlocked, with an empty password and the prompt on open turned on.
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "INSERT INTO HMIDomainDataSet (DomainDataSetTypeID, Name, Guid, ChangeTrackingEnabled, ChangeTrackingLocked, ChangeTrackingPassword, ChangeTrackingPromptOnOpen) VALUES ({0}, @Name, @Guid, @ChangeTrackingEnabled, @ChangeTrackingLocked, @ChangeTrackingPassword, @ChangeTrackingPromptOnOpen);", domainDataSetTypeID)))
			{
				AddParameter(command, "@Name", DbType.String, name ?? string.Empty);
				AddParameter(command, "@Guid", DbType.Guid, Guid.NewGuid());
				AddParameter(command, "@ChangeTrackingEnabled", DbType.Boolean, false);
				AddParameter(command, "@ChangeTrackingLocked", DbType.Boolean, false);
				AddParameter(command, "@ChangeTrackingPassword", DbType.String, string.Empty);
				AddParameter(command, "@ChangeTrackingPromptOnOpen", DbType.Boolean, true);

				command.ExecuteNonQuery();

				// The new DomainDataSetID is the rowid SQLite assigned to the insert just
				// executed, so no other insert may run on this connection between the execute and
				// this read.
				newID = (int)SqliteConnection.GetLastInsertRowId();
			}

			// Each dataset type has its own table named after the type. A row keyed by the new ID
			// is added there so that GetValue and SetValue later find a row to read and update.
			string domainDataSetTypeName = DataConnection.DomainDataSetTypeDataBroker.GetName(domainDataSetTypeID);

			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "INSERT INTO `{0}` (DomainDataSetID) VALUES ({1})", domainDataSetTypeName, newID)))
			{
				command.ExecuteNonQuery();
			}

			return newID;
		}

		public int GetDomainDataSetTypeID(int id)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetDomainDataSetTypeID", "SELECT DomainDataSetTypeID FROM HMIDomainDataSet WHERE DomainDataSetID = @DomainDataSetID;", out command))
			{
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
			}

			command.Parameters["@DomainDataSetID"].Value = id;

			int? value = null;
			// A false result from ExecuteInt32 is treated as an unknown dataset ID and raised as
			// ArgumentException.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		public IHmIDToObjectDictionary GetDomainElementTypeIDs(int domainDataSetID)
		{
			SQLiteCommand command;

			// The count query uses the same filter as the second query, and its result sets the
			// size passed to GetDictionary. Both queries exclude deleted and prototype elements.
			CachedCommand("SqliteDomainDataSetDataBroker-DomainElementCount",
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[]
					{
						NewParameter("@DomainDataSetID", DbType.Int32)
					};

					return string.Format(CultureInfo.InvariantCulture, "SELECT COUNT(*) FROM HMIDomainElement WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = {0} AND IsPrototype = {0};", SqliteLibrary.FalseKeyword);
				}, null, out command);

			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			int? numResults = null;
			command.ExecuteInt32(ref numResults);

			CachedCommand("SqliteDomainDataSetDataBroker.GetDomainElementTypeIDs",
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[]
					{
						NewParameter("@DomainDataSetID", DbType.Int32)
					};

					return string.Format(CultureInfo.InvariantCulture, "SELECT DomainElementID AS ElementID, DomainElementTypeID FROM HMIDomainElement WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = {0} AND IsPrototype = {0};", SqliteLibrary.FalseKeyword);
				}, null, out command);

			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			// Returns a map from each live, non-prototype element ID to its DomainElementTypeID.
			// For example, rows (12, 4) and (13, 7) give 12→4 and 13→7.
			return (IHmIDToObjectDictionary)SqliteLibrary.GetDictionary(command, FieldDataType.Integer, numResults.Value);
		}

		public void SetDomainDataSetTypeID(int id, int domainDataSetTypeID)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET DomainDataSetTypeID = {0} WHERE DomainDataSetID = {1};", domainDataSetTypeID, id)))
			{
				// Exactly one row must change, so an unknown dataset ID throws instead of passing
				// silently.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public string GetName(int id)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetName", "SELECT Name FROM HMIDomainDataSet WHERE DomainDataSetID = @DomainDataSetID;", out command))
			{
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
			}

			command.Parameters["@DomainDataSetID"].Value = id;

			// ExecuteScalar yields null when no row matches, so an unknown ID returns null here
			// rather than throwing.
			return (string)command.ExecuteScalar();
		}

		public void SetName(int id, string name)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET Name = @Name WHERE DomainDataSetID = {0};", id)))
			{
				// A null name is stored as an empty string, so this column is never written as
				// NULL by this broker.
				AddParameter(command, "@Name", DbType.String, name ?? string.Empty);

				command.ExecuteNonQuery();
			}
		}

		public string GetNotes(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT Notes FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (string)SqliteLibrary.ExecuteNullableScalar(command);
			}
		}

		public void SetNotes(int id, string notes)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET Notes = @Notes WHERE DomainDataSetID = {0};", id)))
			{
				// A null argument is stored as an empty string, as in SetName.
				AddParameter(command, "@Notes", DbType.String, notes ?? string.Empty);

				command.ExecuteNonQuery();
			}
		}

		public Guid GetGuid(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT Guid FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (Guid)command.ExecuteScalar();
			}
		}

		public void SetGuid(int id, Guid guid)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET Guid = @Guid WHERE DomainDataSetID = {0};", id)))
			{
				AddParameter(command, "@Guid", DbType.Guid, guid);

				command.ExecuteNonQuery();
			}
		}

		public void Delete(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "DELETE FROM HMIDomainDataSet WHERE DomainDataSetID = {0}", id)))
			{
				// Throws unless exactly one dataset row was deleted, which reports an unknown ID
				// to the caller.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public HmIDCollection DomainDataSetIDs(int domainDataSetTypeID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.DomainDataSetIDs", "SELECT DomainDataSetID FROM HMIDomainDataSet WHERE DomainDataSetTypeID = @DomainDataSetTypeID;", out command))
			{
				AddParameter(command, "@DomainDataSetTypeID", DbType.Int32);
			}

			command.Parameters["@DomainDataSetTypeID"].Value = domainDataSetTypeID;

			// Gathers every DomainDataSetID of the given type into one HmIDCollection.
			return SqliteLibrary.GetHmIDCollection(command);
		}

		///// <summary>
		///// This gets the domain element type ID for the domain element wtih element ID designated by "domainElementID".
		///// </summary>
		///// <param name="domainElementID">The element ID of the element in question.</param>
		///// <returns>The domain element type of element with element ID "domainElementID".</returns>
		///// <remarks>
		///// The element ID was chosen in favor of the element name as it is guaranteed to be unique in this HMIModelingElement table.
		///// Note: This function is in the dataset data broker because searching the domain element table is critical to performance of this program.
		///// </remarks>
		public int GetDomainElementTypeID(int domainElementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetDomainElementTypeID", "SELECT DomainElementTypeID FROM HMIDomainElement WHERE DomainElementID = @DomainElementID;", out command))
			{
				AddParameter(command, "@DomainElementID", DbType.Int32);
			}

			command.Parameters["@DomainElementID"].Value = domainElementID;

			int? value = null;
			// When ExecuteInt32 yields no value, the element ID has no HMIDomainElement row and
			// ArgumentException is thrown.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		///// <summary>
		///// This gets the numeircal engine type ID for the CalculationOptions element with ID designated by "calculationOptionsID".
		///// </summary>
		///// <param name="calculationOptionsID">The element ID of the element in question.</param>
		///// <returns>The calculation options element type of element with element ID "calculationOptionsID".</returns>
		///// <remarks>
		///// The element ID was chosen in favor of the element name as it is guaranteed to be unique in this HMIModelingElement table.
		///// Note: This function is in the dataset data broker because searching the domain element table is critical to performance of this program.
		///// </remarks>
		public int GetNumericalEngineTypeID(int calculationOptionsID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetNumericalEngineTypeID", "SELECT NumericalEngineTypeID FROM HMICalculationOptions WHERE CalculationOptionsID = @CalculationOptionsID;", out command))
			{
				AddParameter(command, "@CalculationOptionsID", DbType.Int32);
			}

			command.Parameters["@CalculationOptionsID"].Value = calculationOptionsID;

			int? value = null;
			// Same lookup pattern as GetDomainElementTypeID, reading HMICalculationOptions; the
			// type column here is NumericalEngineTypeID.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		///// <summary>
		///// This gets the support element type ID for the domain element wtih element ID designated by "supportElementID".
		///// </summary>
		///// <param name="supportElementID">The element ID of the element in question.</param>
		///// <returns>The support element type of element with element ID "supportElementID".</returns>
		///// <remarks>
		///// The element ID was chosen in favor of the element name as it is guaranteed to be unique in this HMIModelingElement table.
		///// Note: This function is in the dataset data broker because searching the domain element table is critical to performance of this program.
		///// </remarks>
		public int GetSupportElementTypeID(int supportElementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetSupportElementTypeID", "SELECT SupportElementTypeID FROM HMISupportElement WHERE SupportElementID = @SupportElementID;", out command))
			{
				AddParameter(command, "@SupportElementID", DbType.Int32);
			}

			command.Parameters["@SupportElementID"].Value = supportElementID;

			int? value = null;
			// Throws ArgumentException when no HMISupportElement row has this ID.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		///// <summary>
		///// This gets the alternative type ID for the domain element wtih element ID designated by "alternativeID".
		///// </summary>
		///// <param name="alternativeID">The element ID of the element in question.</param>
		///// <returns>The alternative type of element with element ID "alternativeID".</returns>
		///// <remarks>
		///// The element ID was chosen in favor of the element name as it is guaranteed to be unique in this HMIModelingElement table.
		///// Note: This function is in the dataset data broker because searching the alternative table is critical to performance of this program.
		///// </remarks>
		public int GetAlternativeTypeID(int alternativeID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetAlternativeTypeID", "SELECT AlternativeTypeID FROM HMIAlternative WHERE AlternativeID = @AlternativeID;", out command))
			{
				AddParameter(command, "@AlternativeID", DbType.Int32);
			}

			command.Parameters["@AlternativeID"].Value = alternativeID;

			int? value = null;
			// Throws ArgumentException when no HMIAlternative row has this ID.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		//    gets list of all the HmIDs of the elements with the given label
		public HmIDCollection GetElementIDsForLabel(int domainDataSetId, string label, ModelingElementType type, int elementTypeID, bool useWildcards)
		{
			var whereClause = new StringBuilder();

			string tableName = null;
			string idFieldName = null;
			string typeFieldName = null;
			// Maps the element kind to its detail table, key column and type column. Scenario and
			// SelectionSet get no type column, so elementTypeID is ignored for those kinds.
			switch (type)
			{
				case ModelingElementType.Alternative:
					tableName = "HMIAlternative";
					idFieldName = "AlternativeID";
					typeFieldName = "AlternativeTypeID";
					break;
				case ModelingElementType.CalculationOptions:
					tableName = "HMICalculationOptions";
					idFieldName = "CalculationOptionsID";
					typeFieldName = "NumericalEngineTypeID";
					break;
				case ModelingElementType.DomainElement:
					tableName = "HMIDomainElement";
					idFieldName = "DomainElementID";
					typeFieldName = "DomainElementTypeID";
					break;
				case ModelingElementType.SupportElement:
					tableName = "HMISupportElement";
					idFieldName = "SupportElementID";
					typeFieldName = "SupportElementTypeID";
					break;
				case ModelingElementType.Scenario:
					tableName = "HMIScenario";
					idFieldName = "ScenarioID";
					break;
				case ModelingElementType.SelectionSet:
					tableName = "HMISelectionSet";
					idFieldName = "SelectionSetID";
					break;
			}

			var parameters = new List<DbParameter>();

			// Joins HMIModelingElement to the detail table on the element ID. For DomainElement
			// this yields "FROM HMIModelingElement, HMIDomainElement WHERE
			// HMIModelingElement.ElementID = HMIDomainElement.DomainElementID AND".
			whereClause.Append(string.Format(@"SELECT ElementID FROM HMIModelingElement, {0} WHERE HMIModelingElement.ElementID = {0}.{1} AND ", tableName, idFieldName));

			// Matches only non-deleted elements of the requested kind in the given dataset. The
			// kind and the dataset are bound as parameters, and the kind is the enum's integer
			// value.
			whereClause.Append(string.Format(@"HMIModelingElement.IsDeleted = {0} AND HMIModelingElement.ElementType = @ModelingElementType AND HMIModelingElement.DomainDataSetID = @DomainDataSetID ", SqliteLibrary.FalseKeyword));
			parameters.Add(NewParameter("@ModelingElementType", DbType.Int32, (int)type));
			parameters.Add(NewParameter("@DomainDataSetID", DbType.Int32, domainDataSetId));

			// The type filter is added only for kinds that have a type column, so the
			// @ElementTypeID parameter exists only in that case.
			if (typeFieldName != null)
			{
				whereClause.Append(string.Format(CultureInfo.InvariantCulture, "AND {0}.{1} = @ElementTypeID ", tableName, typeFieldName));
				parameters.Add(NewParameter("@ElementTypeID", DbType.Int32, elementTypeID));
			}

			// With wildcards the label is compared using LIKE; otherwise it must match exactly
			// with =.
			whereClause.Append(string.Format(CultureInfo.InvariantCulture, "AND HMIModelingElement.Label {0} @Label", useWildcards ? "LIKE" : "="));

			if (useWildcards)
			{
				// The ESCAPE clause names the library's escape character, so callers can escape a
				// literal % or _ in the label.
				whereClause.Append(string.Format(CultureInfo.InvariantCulture, " ESCAPE '{0}'", SqliteLibrary.EscapeChar));
			}

			parameters.Add(NewParameter("@Label", DbType.String, label));

			// The SQL is rebuilt on every call because its table and column names vary by kind, so
			// this command is not taken from the cache.
			using (var command = NewCommand(whereClause.ToString()))
			{
				command.Parameters.AddRange(parameters.ToArray());

				return SqliteLibrary.GetHmIDCollection(command);
			}
		}

		//    gets list of all the HmIDs of the elements with the given label
		public HmIDCollection GetDomainElementIDsForLabel(int domainDataSetId, string label, bool useWildcards)
		{
			var whereClause = new StringBuilder();

			// Queries HMIModelingElement alone, without joining HMIDomainElement, so the
			// IsPrototype flag is not part of this filter.
			whereClause.Append(@"SELECT ElementID FROM HMIModelingElement WHERE IsDeleted = ");
			whereClause.Append(SqliteLibrary.FalseKeyword);
			whereClause.Append(" AND Label ");

			// LIKE and its ESCAPE clause appear together only when wildcards are requested, as in
			// GetElementIDsForLabel.
			if (useWildcards)
			{
				whereClause.Append("LIKE ");
			}
			else
			{
				whereClause.Append("= ");
			}

			whereClause.Append("@Label ");

			if (useWildcards)
			{
				whereClause.Append(string.Format(CultureInfo.InvariantCulture, "ESCAPE '{0}' ", SqliteLibrary.EscapeChar));
			}

			whereClause.Append("AND DomainDataSetID = @DomainDataSetID AND ElementType = ");
			// The DomainElement kind is written into the SQL as an invariant-culture integer
			// literal, not bound as a parameter.
			whereClause.Append(((int)ModelingElementType.DomainElement).ToString(CultureInfo.InvariantCulture));

			using (var command = NewCommand(whereClause.ToString()))
			{
				AddParameter(command, "@Label", DbType.String, label);
				AddParameter(command, "@DomainDataSetID", DbType.Int32, domainDataSetId);

				return SqliteLibrary.GetHmIDCollection(command);
			}
		}

		///// <summary>
		///// This gets the label for a domain element. 
		///// </summary>
		///// <param name="domainDataSetID">The dataset conainting the modeling element.</param>
		///// <param name="domainElementID">The modeling element for which you need the label.</param>
		///// <returns>The label for the modeling element.</returns>
		public string GetLabel(int domainDataSetID, int elementID)
		{
			SQLiteCommand command;
			// IsDeleted is bound to false once, when the command is first created, and keeps that
			// value every time the cached command is reused.
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetLabel", "SELECT Label FROM HMIModelingElement WHERE ElementID = @ElementID AND DomainDataSetID = @DomainDataSetID AND IsDeleted = @IsDeleted;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
				AddParameter(command, "@IsDeleted", DbType.Boolean, false);
			}

			command.Parameters["@ElementID"].Value = elementID;
			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			// Returns null when the dataset has no non-deleted element with this ID.
			// GetLabelForDomainElementID turns that null into an exception.
			return (string)SqliteLibrary.ExecuteNullableScalar(command);
		}

		/// <summary>
		/// This adds a GIS ID to a model element's GIS IDs list.
		/// </summary>
		/// <param name="elementID">The element ID of the element to which the GIS ID will be associated.</param>
		/// <param name="gisID">The GIS ID.</param>
		public void AddGISIDToElementID(int elementID, string gisID)
		{
			// Wraps the single ID in a collection so the insert and the counter update happen in
			// one place.
			StringCollection gisIDCollection = new StringCollection();

			gisIDCollection.Add(gisID);

			AddGISIDsToElementID(elementID, gisIDCollection);
		}

		/// <summary>
		/// This adds a set of GIS IDs to a model element's GIS IDs list.
		/// </summary>
		/// <param name="elementID">The element ID of the element to which the GIS ID will be associated.</param>
		/// <param name="gisIDs">The set of GIS IDs.</param>
		public void AddGISIDsToElementID(int elementID, StringCollection gisIDs)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.AddGISIDToElementID", "INSERT INTO HMIModelingElementGISIDs (ElementID, GISID) VALUES (@ElementID, @GISID)", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@GISID", DbType.String);
			}

			// ElementID is set once before the loop; only the GISID value changes for each row.
			command.Parameters["@ElementID"].Value = elementID;

			foreach (string gisID in gisIDs)
			{
				command.Parameters["@GISID"].Value = gisID;

				// Each insert must add exactly one row. If one fails, the exception leaves the
				// earlier inserts in place, and the counter below has not yet been raised.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}

			// Raises the element's counter by the number of IDs added; for example, 3 IDs on a
			// counter of 2 give 5. DeleteAllGISIDs reads this count to skip its delete when the
			// count is 0.
			if (!CachedCommand("SqliteDomainDataSetDataBroker.IncrementGISIDsCount", "UPDATE HMIModelingElement SET HMIModelingElementGISIDsCount = HMIModelingElementGISIDsCount + @Increment WHERE ElementID = @ElementID", out command))
			{
				AddParameter(command, "@Increment", DbType.Int32);
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@Increment"].Value = gisIDs.Count;
			command.Parameters["@ElementID"].Value = elementID;

			// Throws when no HMIModelingElement row has this element ID.
			if (1 != command.ExecuteNonQuery())
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// This adds a set of GIS IDs to a model element's GIS IDs list.
		/// This does not keep track of the GISIDsCount, which is used to optimize deleting all GIS IDs.
		/// This is designed for use in a datCopy, which should only be used on empty domain datasets.
		/// </summary>
		/// <param name="elementID">The element ID of the element to which the GIS ID will be associated.</param>
		/// <param name="gisIDs">The set of GIS IDs.</param>
		public void CopyGISIDsToElementID(int elementID, StringCollection gisIDs)
		{
			SQLiteCommand command;
			// Uses the same cache key and SQL as AddGISIDsToElementID, so whichever method runs
			// first creates the command and both reuse it with the same parameters.
			if (!CachedCommand("SqliteDomainDataSetDataBroker.AddGISIDToElementID", "INSERT INTO HMIModelingElementGISIDs (ElementID, GISID) VALUES (@ElementID, @GISID)", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@GISID", DbType.String);
			}

			command.Parameters["@ElementID"].Value = elementID;

			foreach (string gisID in gisIDs)
			{
				command.Parameters["@GISID"].Value = gisID;

				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// Deletes all GIS IDs associated with a given element.
		/// </summary>
		/// <param name="elementID">The element ID for which to delete all of its associated GIS IDs.</param>
		public void DeleteAllGISIDs(int elementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetGISIDsCount", "SELECT HMIModelingElementGISIDsCount FROM HMIModelingElement WHERE ElementID = @ElementID", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			int? gisIDsCount = null;
			// Throws when the element row does not exist, before anything is deleted.
			if (!command.ExecuteInt32(ref gisIDsCount))
			{
				throw new ArgumentException();
			}

			// A count of 0 returns without touching HMIModelingElementGISIDs. Rows written by
			// CopyGISIDsToElementID do not raise the counter, so a counter of 0 leaves those rows
			// in place.
			if (0 == gisIDsCount.Value) return;

			if (!CachedCommand("SqliteDomainDataSetDataBroker.DeleteAllGISIDs", "DELETE FROM HMIModelingElementGISIDs WHERE ElementID = @ElementID", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			// The affected-row count is not checked, because one element may own any number of GIS
			// IDs.
			command.ExecuteNonQuery();

			// Resets the counter to 0, so later calls return early until new IDs are added through
			// AddGISIDsToElementID.
			if (!CachedCommand("", "UPDATE HMIModelingElement SET HMIModelingElementGISIDsCount = 0 WHERE ElementID = @ElementID;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			if (1 != command.ExecuteNonQuery())
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gets a set of GIS IDs for the given element ID.
		/// </summary>
		/// <param name="domainDataSetID">The dataset in which the element resides.</param>
		/// <param name="elementID">The element ID for which to get the set of GIS IDs.</param>
		/// <returns>The set of GIS IDs associated with the given element ID.</returns>
		public StringCollection GetGISIDsForElementID(int domainDataSetID, int elementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetGISIDsForElementID", "SELECT GISID FROM HMIModelingElementGISIDs WHERE ElementID = @ElementID;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			StringCollection gisIDs = new StringCollection();

			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// A NULL GISID becomes an empty string, so the returned collection contains no
					// null entries.
					gisIDs.Add(reader.IsDBNull(0) ? string.Empty : reader.GetString(0));
				}

				return gisIDs;
			}
		}

		/// <summary>
		/// Gets the set of element IDs that had been deleted for a given GIS ID.
		/// This will not retrieve a soft-deleted element that had been covered up
		/// by a changeorder.
		/// </summary>
		/// <param name="domainDataSetID">The dataset containing these element IDs.</param>
		/// <param name="gisID">The GIS ID.</param>
		/// <returns>A collection of element IDs.</returns>
		public HmIDCollection GetDeletedElementIDsForGISID(int domainDataSetID, string gisID)
		{
			SQLiteCommand command;
			CachedCommand("SqliteDomainDataSetDataBroker.GetDeletedElementIDsForGISID",
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[]
					{
						NewParameter("@DomainDataSetID", DbType.Int32),
						NewParameter("@GISID", DbType.String)
					};

					// IsDeleted is formatted as the true keyword, so only soft-deleted elements in
					// the dataset that carry this GIS ID are returned.
					return string.Format(CultureInfo.InvariantCulture, "SELECT HMIModelingElement.ElementID FROM HMIModelingElement, HMIModelingElementGISIDs WHERE HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID AND IsDeleted = {0} AND DomainDataSetID = @DomainDataSetID AND GISID = @GISID;", SqliteLibrary.TrueKeyword);
				}, null, out command);

			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
			command.Parameters["@GISID"].Value = gisID;

			return SqliteLibrary.GetHmIDCollection(command);
		}

		/// <summary>
		/// Gets the set of non-soft-deleted element IDs for the given GIS ID.
		/// </summary>
		/// <param name="domainDataSetID">The dataset containing these element IDs.</param>
		/// <param name="gisID">The GIS ID.</param>
		/// <returns>A collection of element IDs.</returns>
		public HmIDCollection GetElementIDsForGISID(int domainDataSetID, string gisID)
		{
			SQLiteCommand command;
			CachedCommand("SqliteDomainDataSetDataBroker.GetElementIDsForGISID",
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[]
					{
						NewParameter("@DomainDataSetID", DbType.Int32),
						NewParameter("@GISID", DbType.String)
					};

					// Same join as GetDeletedElementIDsForGISID but with the false keyword. The
					// SQL text differs, so a separate cache key is used.
					return string.Format(CultureInfo.InvariantCulture, "SELECT HMIModelingElement.ElementID FROM HMIModelingElement, HMIModelingElementGISIDs WHERE HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID AND IsDeleted = {0} AND DomainDataSetID = @DomainDataSetID AND GISID = @GISID;", SqliteLibrary.FalseKeyword);
				}, null, out command);

			command.Parameters["@GISID"].Value = gisID;
			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			return SqliteLibrary.GetHmIDCollection(command);
		}

		/// <summary>
		/// Gets all the GIS IDs mapped to deleted element IDs.
		/// </summary>
		/// <param name="domainDataSetID">The dataset containing these element IDs.</param>
		/// <returns>A mapping from GIS IDs to collections of element IDs.</returns>
		public IDictionary GetDeletedGISIDToElementIDsMap(int domainDataSetID)
		{
			var query = new StringBuilder();

			query.Append("SELECT GISID, HMIModelingElementGISIDs.ElementID FROM HMIModelingElement, HMIModelingElementGISIDs WHERE ");
			query.Append("HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID AND IsDeleted = ");
			query.Append(SqliteLibrary.TrueKeyword);
			query.Append(" AND DomainDataSetID = ");
			// The dataset ID is appended to the SQL as a literal, so no parameters are bound for
			// this command.
			query.Append(domainDataSetID.ToString());

			using (DbCommand command = NewCommand(query.ToString()))
			using (DbDataReader reader = command.ExecuteReader())
			{
				var map = new Dictionary<string, HmIDCollection>();

				while (reader.Read())
				{
					// Rows are grouped by GIS ID, with NULL stored under the empty string. For
					// example, rows (A,5), (A,9) and (B,5) give A→{5,9} and B→{5}.
					string gisID = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);

					HmIDCollection set;
					if (!map.TryGetValue(gisID, out set))
					{
						// Each new group starts with capacity 1 and grows as more element IDs for
						// that GIS ID are read.
						set = new HmIDCollection(1);
						map.Add(gisID, set);
					}

					set.Add(reader.GetInt32(1));
				}

				return map;
			}
		}

		public bool IsElementAvailable(int domainDataSetID, int elementID)
		{
			SQLiteCommand command;
			// Returns true when any row has this ElementID, whether or not it is deleted.
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetElementAvailable", "SELECT 1 FROM HMIModelingElement WHERE ElementID = @ElementID;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			int? value = null;
			return command.ExecuteInt32(ref value);
		}

		public IDictionary GetUniqueGISIDsSet(int domainDataSetID)
		{
			var query = new StringBuilder();

			query.Append("SELECT DISTINCT GISID FROM HMIModelingElement, HMIModelingElementGISIDs WHERE ");
			query.Append("HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID AND IsDeleted = ");
			query.Append(SqliteLibrary.FalseKeyword);
			query.Append(" AND DomainDataSetID = ");
			query.Append(domainDataSetID.ToString());

			using (DbCommand command = NewCommand(query.ToString()))
			using (DbDataReader reader = command.ExecuteReader())
			{
				// This should really be a HashSet<string>, but the as is this function is implemented we
				// can't because of casting errors.
				var map = new Dictionary<string, object>();

				while (reader.Read())
				{
					string gisID = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);

					// Only the keys carry the result. Assigning through the indexer tolerates a
					// repeated key, for example when both NULL and an empty GISID map to the key
					// "".
					map[gisID] = map;
				}

				return map;
			}
		}

		public IEnumerable<GenericPair<int, string>> GetAllElementIdsWithGISIDs(int domainDataSetID)
		{
			StringBuilder query = new StringBuilder();

			query.Append("SELECT HMIModelingElement.ElementID, GISID FROM HMIModelingElement, HMIModelingElementGISIDs WHERE ");
			query.Append("HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID AND IsDeleted = ");
			query.Append(SqliteLibrary.FalseKeyword);
			query.Append(" AND DomainDataSetID = ");
			query.Append(domainDataSetID.ToString());
			query.Append(" ORDER BY HMIModelingElement.ElementID;");

			// This is an iterator, so the query runs on the first MoveNext. The reader stays open
			// until enumeration ends or the enumerator is disposed.
			using (DbCommand command = NewCommand(query.ToString()))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// Ordering by ElementID keeps all GIS IDs of one element adjacent; an element
					// with two IDs yields two consecutive pairs.
					GenericPair<int, string> result = new GenericPair<int, string>(reader.GetInt32(0), reader.GetString(1));
					yield return result;
				}
			}
		}

		public IEnumerable<int> GetAllNullGISIDs(int domainDataSetID)
		{
			StringBuilder query = new StringBuilder();

			// Reads the GISIDs text column on HMIModelingElement, which SetGISIDs writes, rather
			// than the HMIModelingElementGISIDs table. No IsDeleted filter is applied.
			query.Append("SELECT ElementID, GISIDs FROM HMIModelingElement WHERE ");
			query.Append("GISIDs IS NULL ");
			query.Append("AND DomainDataSetID = ");
			query.Append(domainDataSetID.ToString());
			query.Append(" ORDER BY HMIModelingElement.ElementID;");

			using (DbCommand command = NewCommand(query.ToString()))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					int result = reader.GetInt32(0);
					yield return result;
				}
			}
		}

		public int? GetElementIDForExternalID(int domainDataSetID, ExternalIDType idType, string externalID)
		{
			SQLiteCommand command;
			CachedCommand("SqliteDomainDataSetDataBroker.GetElementIDForExternalID",
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[]
					{
						NewParameter("@DomainDataSetID", DbType.Int32),
						NewParameter("@ExternalIDType", DbType.Int32),
						NewParameter("@ExternalID", DbType.String)
					};

					return string.Format(CultureInfo.InvariantCulture, "SELECT HMIModelingElement.ElementID FROM HMIModelingElement, HMIModelingElementExternalIDs WHERE HMIModelingElement.ElementID = HMIModelingElementExternalIDs.ElementID AND IsDeleted = {0} AND DomainDataSetID = @DomainDataSetID AND ExternalIDType = @ExternalIDType AND ExternalID = @ExternalID;", SqliteLibrary.FalseKeyword);
				}, null, out command);

			command.Parameters["@ExternalID"].Value = externalID;
			command.Parameters["@ExternalIDType"].Value = (int)idType;
			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			int? value = null;
			// The result stays null when no live element in the dataset carries this external ID
			// of the given type, so callers get null rather than an exception.
			command.ExecuteInt32(ref value);

			return value;
		}

		public IList<string> GetExternalIDs(int elementID, ExternalIDType idType)
		{
			SQLiteCommand command;

			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetExternalIDs", "SELECT ExternalID FROM HMIModelingElementExternalIDs WHERE ElementID = @ElementID AND ExternalIDType = @ExternalIDType;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@ExternalIDType", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;
			command.Parameters["@ExternalIDType"].Value = (int)idType;

			// Starts with capacity 1. An element with no external IDs of this type yields an empty
			// list.
			List<string> externalIDs = new List<string>(1);

			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					externalIDs.Add(reader.GetString(0));
				}

				return externalIDs;
			}
		}

		public void AddExternalIDs(int elementID, ExternalIDType idType, IList<string> externalIDs)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.AddExternalIDs", "INSERT INTO HMIModelingElementExternalIDs (ElementID, ExternalIDType, ExternalID) VALUES (@ElementID, @ExternalIDType, @ExternalID)", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@ExternalIDType", DbType.Int32);
				AddParameter(command, "@ExternalID", DbType.String);
			}

			// ElementID and type are set once; only the ExternalID value changes per inserted row.
			command.Parameters["@ElementID"].Value = elementID;
			command.Parameters["@ExternalIDType"].Value = (int)idType;

			foreach (string externalID in externalIDs)
			{
				command.Parameters["@ExternalID"].Value = externalID;

				// Each insert must add one row. A failure throws and leaves the rows inserted
				// before it in place.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public void ClearExternalIDs(int elementID, ExternalIDType idType)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.ClearExternalIDs", "DELETE FROM HMIModelingElementExternalIDs WHERE ElementID = @ElementID AND ExternalIDType = @ExternalIDType;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@ExternalIDType", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;
			command.Parameters["@ExternalIDType"].Value = (int)idType;

			// The affected-row count is not checked, so clearing an element with no IDs of this
			// type succeeds.
			command.ExecuteNonQuery();
		}

		public void ClearAllExternalIDs(int domainDataSetID, ExternalIDType idType)
		{
			// The subquery selects every element of the dataset, including deleted ones, so their
			// external IDs of this type are removed too.
			using (DbCommand command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"DELETE FROM HMIModelingElementExternalIDs WHERE ExternalIDType = {0} AND ElementID IN (SELECT ElementID FROM HMIModelingElement WHERE DomainDataSetID = {1});",
				((int)idType).ToString(), domainDataSetID.ToString())))
			{
				command.ExecuteNonQuery();
			}
		}

		public string GetLabelForDomainElementID(int domainDataSetID, int domainElementID)
		{
			// Reuses GetLabel, which only finds non-deleted elements, so a deleted or unknown
			// element leads to the exception below.
			string label = GetLabel(domainDataSetID, domainElementID);

			if (label == null)
			{
				throw new IndexOutOfRangeException();
			}

			return label;
		}

		public HmIDCollection GetIncomingLinkIDsToNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs)
		{
			// Incoming links are those whose stop-node field holds the element. The outgoing
			// variant below uses the start-node field instead.
			return GetConnectedLinkIDs(domainElementID, alternativeID, domainElementTypeIDs, "HMITopologyStopNodeID");
		}

		public HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs)
		{
			return GetConnectedLinkIDs(domainElementID, alternativeID, domainElementTypeIDs, "HMITopologyStartNodeID");
		}

		// This considers case & whitespace sensitivity, the ignore case & whitespace find setting determines how we search for duplicates
		public HmIDCollection GetElementIDsWithDuplicateLabels(int domainDataSetID, ModelingElementType modelingElementType, int[] elementTypeIDs, bool ignoreBlanks)
		{
			StringBuilder query = new StringBuilder();

			// Builds "SELECT ElementID FROM ... WHERE ... AND HMIModelingElement.Label IN (SELECT
			// HMIModelingElement.Label FROM ... WHERE ... GROUP BY Label HAVING Count(*) > 1)".
			// The same FROM/WHERE text is used in both the outer query and the subquery.
			query.Append("SELECT ElementID ");

			AddDuplicateLabelFromWhereStatementBasic(query, modelingElementType, elementTypeIDs, domainDataSetID);

			query.Append(string.Format(" AND HMIModelingElement.Label IN (SELECT HMIModelingElement.Label "));
			AddDuplicateLabelFromWhereStatementBasic(query, modelingElementType, elementTypeIDs, domainDataSetID);

			if (ignoreBlanks)
			{
				// Excludes NULL and empty labels from the inner list. Without this, three
				// blank-labelled elements would be reported as duplicates of one another.
				query.Append(" AND NOT Label IS NULL AND Label <>\"\"");
			}

			// Keeps labels used at least twice, and the outer query returns every element carrying
			// one. For example, labels A, A and B return the two A elements.
			query.Append(" GROUP BY Label HAVING Count(*) > 1)");

			using (var command = NewCommand(query.ToString()))
			{
				return SqliteLibrary.GetHmIDCollection(command);
			}
		}

		/// <summary>
		/// Gets the domain dataset ID for the given modeling element ID.
		/// </summary>
		/// <param name="modelingElementID">Element id for which you need the parent domain dataset ID.</param>
		/// <returns>Domain dataset id of the dataset conatining the modeling element.</returns>
		public int GetDomainDataSetID(int modelingElementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetDomainDataSetID", "SELECT DomainDataSetID FROM HMIModelingElement WHERE ElementID = @ElementID;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = modelingElementID;

			int? value = null;

			// Throws ArgumentException when no HMIModelingElement row has this ID.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			return value.Value;
		}

		public ModelingElementType GetModelingElementType(int elementID)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetModelingElementType", "SELECT ElementType FROM HMIModelingElement WHERE ElementID = @ElementID;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@ElementID"].Value = elementID;

			int? value = null;

			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			// The stored integer is cast directly to ModelingElementType.
			return (ModelingElementType)value.Value;
		}

		public void SetModelingElementType(int elementID, ModelingElementType type)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIModelingElement SET ElementType = {0} WHERE ElementID = {1}", (int)type, elementID)))
			{
				// Throws unless exactly one element row was updated.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public void SetGISIDs(int domainDataSetID, int elementID, string value)
		{
			SQLiteCommand command;
			if (!CachedCommand("SqliteDomainDataSetDataBroker.SetGISIDs", "UPDATE HMIModelingElement SET GISIDs = @GISIDs WHERE DomainDataSetID = @DomainDataSetID AND ElementID = @ElementID", out command))
			{
				AddParameter(command, "@GISIDs", DbType.String);
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
				AddParameter(command, "@ElementID", DbType.Int32);
			}

			command.Parameters["@GISIDs"].Value = value;
			command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
			command.Parameters["@ElementID"].Value = elementID;

			// The dataset and the element must both match, so an element ID from another dataset
			// throws.
			if (1 != command.ExecuteNonQuery())
			{
				throw new ArgumentException();
			}
		}

		public bool GetExists(int modelingElementID)
		{
			SQLiteCommand command;
			// Unlike IsElementAvailable, this treats deleted rows as absent, because IsDeleted is
			// bound to false once at creation.
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetExists", "SELECT 1 FROM HMIModelingElement WHERE ElementID = @ElementID AND IsDeleted = @IsDeleted;", out command))
			{
				AddParameter(command, "@ElementID", DbType.Int32);
				AddParameter(command, "@IsDeleted", DbType.Boolean, false);
			}

			command.Parameters["@ElementID"].Value = modelingElementID;

			int? value = null;
			return command.ExecuteInt32(ref value);
		}

		public void ExitBulkOperationState()
		{
			// Calling exit without a prior enter throws, so the calls must come in pairs.
			if (CurrentBulkOperationState == BulkOperationType.None)
			{
				throw new InvalidOperationException();
			}

			// The flush runs while the bulk type is still recorded; the state is reset to None
			// only after the flush returns.
			DataConnection.Flush(true);

			currentBulkOperation = BulkOperationType.None;
		}

		public void EnterBulkOperationState(BulkOperationType type)
		{
			// Nesting is not allowed: entering while any bulk operation is active throws.
			if (CurrentBulkOperationState != BulkOperationType.None)
			{
				throw new InvalidOperationException();
			}

			// The state is recorded before the flush, the reverse of ExitBulkOperationState, so
			// the bulk type is in effect during both flushes.
			currentBulkOperation = type;

			DataConnection.Flush(true);
		}

		public BulkOperationType CurrentBulkOperationState
		{
			get { return currentBulkOperation; }
		}

		public int GetActiveScenarioID(int id)
		{
			SQLiteCommand command;

			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetActiveScenarioID", "SELECT ActiveScenarioID FROM HMIDomainDataSet WHERE DomainDataSetID = @DomainDataSetID;", out command))
			{
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
			}

			command.Parameters["@DomainDataSetID"].Value = id;

			int? value = null;
			// Throws when ExecuteInt32 reports false for this dataset ID.
			if (!command.ExecuteInt32(ref value))
			{
				throw new ArgumentException();
			}

			// A value-less result maps to 0. This mirrors SetActiveScenarioID, which stores NULL
			// for scenario 0.
			if (!value.HasValue)
			{
				return 0;
			}

			return value.Value;
		}

		public void SetActiveScenarioID(int id, int scenarioID)
		{
			SQLiteCommand command;

			if (!CachedCommand("SqliteDomainDataSetDataBroker.SetActiveScenarioID", "UPDATE HMIDomainDataSet SET ActiveScenarioID = @ActiveScenarioID WHERE DomainDataSetID = @DomainDataSetID;", out command))
			{
				AddParameter(command, "@ActiveScenarioID", DbType.Int32);
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
			}

			// Scenario 0 is stored as NULL, and GetActiveScenarioID reads NULL back as 0.
			command.Parameters["@ActiveScenarioID"].Value = (scenarioID == 0 ? DBNull.Value : scenarioID);
			command.Parameters["@DomainDataSetID"].Value = id;

			if (1 != command.ExecuteNonQuery())
			{
				throw new ArgumentException();
			}
		}

		#region Domain dataset field type stuff

		public object GetValue(int dataSetID, int fieldTypeID)
		{
			SQLiteCommand command;
			// The dataset type ID and field type ID are part of the cache key because the table
			// and column names are built into the SQL text.
			int typeID = GetDomainDataSetTypeID(dataSetID);
			if (!CachedCommand("SqliteDomainDataSetDataBroker.GetValue" + typeID + "-" + fieldTypeID,
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					// Parameters are left null here; @DomainDataSetID is added through
					// AddParameter on the branch where CachedCommand returns false.
					parameters = null;

					// The column comes from the field type's name and the table from the dataset
					// type's name, the same table Add inserts into.
					return string.Format(CultureInfo.InvariantCulture,
						"SELECT {0} FROM {1} WHERE DomainDataSetID = @DomainDataSetID;",
						DataConnection.DomainDataSetFieldTypeDataBroker.GetName(fieldTypeID),
						DataConnection.DomainDataSetTypeDataBroker.GetName(typeID));
				}, null, out command))
			{
				AddParameter(command, "@DomainDataSetID", DbType.Int32);
			}

			command.Parameters["@DomainDataSetID"].Value = dataSetID;

			return SqliteLibrary.ExecuteNullableScalar(command);
		}

		public void SetValue(int dataSetID, int fieldTypeID, object value)
		{
			// The type table is looked up from the dataset itself, as in GetValue.
			int typeID = GetDomainDataSetTypeID(dataSetID);

			// Built fresh on each call because the table and column names are formatted into the
			// SQL.
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture,
				"UPDATE {0} SET {1} = @FieldValue WHERE DomainDataSetID = {2}",
				DataConnection.DomainDataSetTypeDataBroker.GetName(typeID),
				DataConnection.DomainDataSetFieldTypeDataBroker.GetName(fieldTypeID),
				dataSetID)))
			{
				// The DbType comes from the field's data type through the library mapping, and
				// null is sent as DBNull so the column becomes NULL.
				AddParameter(command, "@FieldValue", SqliteLibrary.GetDbType(DataConnection.DomainDataSetFieldTypeDataBroker.GetFieldDataType(fieldTypeID)), (value == null ? DBNull.Value : value));

				// Throws unless exactly one row in the type table was updated, for example when
				// Add created no row there for this dataset.
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		#endregion // Domain dataset field type stuff

		#region Change log infrastructure

		public void SetChangeTrackingEnabled(int id, bool value)
		{
			// The boolean is written as a literal produced by GetStringForBoolean rather than
			// bound as a parameter.
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET ChangeTrackingEnabled = {0} WHERE DomainDataSetID = {1};", SqliteLibrary.GetStringForBoolean(value), id)))
			{
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}

				// The logger's Enabled flag follows the new value only after the row update
				// succeeds; if the update throws, the flag stays unchanged.
				DomainElementChangeLogger.Enabled = value;
			}
		}

		public bool GetChangeTrackingEnabled(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT ChangeTrackingEnabled FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (bool)SqliteLibrary.ExecuteNullableScalar(command);
			}
		}

		public void SetChangeTrackingLocked(int id, bool value)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET ChangeTrackingLocked = {0} WHERE DomainDataSetID = {1};", SqliteLibrary.GetStringForBoolean(value), id)))
			{
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public bool GetChangeTrackingLocked(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT ChangeTrackingLocked FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (bool)SqliteLibrary.ExecuteNullableScalar(command);
			}
		}

		public void SetChangeTrackingPassword(int id, string value)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET ChangeTrackingPassword = @ChangeTrackingPassword WHERE DomainDataSetID = {0};", id)))
			{
				// A null password is stored as an empty string, the same value Add writes for a
				// new dataset.
				AddParameter(command, "@ChangeTrackingPassword", DbType.String, value ?? string.Empty);

				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public string GetChangeTrackingPassword(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT ChangeTrackingPassword FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (string)SqliteLibrary.ExecuteNullableScalar(command);
			}
		}

		public void SetChangeTrackingPromptOnOpen(int id, bool value)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET ChangeTrackingPromptOnOpen = {0} WHERE DomainDataSetID = {1};", SqliteLibrary.GetStringForBoolean(value), id)))
			{
				if (1 != command.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
		}

		public bool GetChangeTrackingPromptOnOpen(int id)
		{
			using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT ChangeTrackingPromptOnOpen FROM HMIDomainDataSet WHERE DomainDataSetID = {0};", id)))
			{
				return (bool)SqliteLibrary.ExecuteNullableScalar(command);
			}
		}

		#endregion // Change logging infrastructure

		#endregion // IDomainDataSetDataBroker Members

		#region Internal & Private Helpers & Methods

		/// <summary>
		/// Passes the connection to the base class, which supplies command creation, the command
		/// cache and DataConnection.
		/// </summary>
		public SqliteDomainDataSetDataBroker(ISqliteDataConnection dataConnection)
			: base(dataConnection)
		{
		}

		private HmIDCollection GetConnectedLinkIDs(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs, string topologyFieldName)
		{
			// Used as a set keyed by link ID, so a link found through several element types
			// appears only once.
			var hashSet = new Dictionary<int, bool>();
			foreach (int domainElementTypeID in domainElementTypeIDs)
			{
				SQLiteCommand command;
				// The cache key includes the topology field and the type ID because both change
				// the SQL text, for example
				// "SqliteDomainDataSetDataBroker.HMITopologyStopNodeID-5".
				CachedCommand("SqliteDomainDataSetDataBroker." + topologyFieldName + '-' + domainElementTypeID,
					delegate(CommandTextContext context, out DbParameter[] parameters)
					{
						parameters = new[]
						                 	{
						                 		NewParameter("@NodeElementID", DbType.Int32), NewParameter("@AlternativeID", DbType.Int32)
						                 	};

						// The topology table is resolved from the base type that supports the
						// topology alternative, so several derived types may query the same table
						// and return the same links.
						int baseTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
							domainElementTypeID, (int)AlternativeType.HMIDataSetTopologyAlternative);

						return string.Format(CultureInfo.InvariantCulture,
							"SELECT HMIDomainElement.DomainElementID FROM HMIDomainElement, {0} WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND IsDeleted = {1} AND IsPrototype = {1} AND {2} = @NodeElementID AND AlternativeID = @AlternativeID;",
							Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate.SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName("HMIDataSetTopology",
								DataConnection.DomainElementTypeDataBroker.GetName(baseTypeID)), SqliteLibrary.FalseKeyword, topologyFieldName);
					}, null, out command);

				command.Parameters["@NodeElementID"].Value = domainElementID;
				command.Parameters["@AlternativeID"].Value = alternativeID;

				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// Repeated link IDs overwrite one entry. For example, link 7 found through
						// types 4 and 5 is stored once.
						hashSet[reader.GetInt32(0)] = true;
					}
				}
			}

			// The result is sized to the number of distinct links and filled in the dictionary's
			// enumeration order.
			var ret = new HmIDCollection(hashSet.Count);
			foreach (KeyValuePair<int, bool> kvp in hashSet)
			{
				ret.Add(kvp.Key);
			}

			return ret;
		}

		private void AddDuplicateLabelFromWhereStatementBasic(StringBuilder sb, ModelingElementType modelingElementType, int[] elementTypeIDs, int domainDataSetID)
		{
			// Appends the FROM and WHERE text that GetElementIDsWithDuplicateLabels uses twice. It
			// always ends with the dataset and non-deleted filters, followed by the kind filter
			// unless the kind is All.
			sb.Append("FROM HMIModelingElement ");

			switch (modelingElementType)
			{
				case ModelingElementType.CalculationOptions:
					sb.Append(", HMICalculationOptions ");
					sb.Append("WHERE HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID AND ");

					// A null or empty type array adds no type filter, so every element of the kind
					// is considered.
					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMICalculationOptions.NumericalEngineTypeID IN (");
						sb.Append(StringLibrary.ToCsv(elementTypeIDs));
						sb.Append(") AND ");
					}

					break;

				case ModelingElementType.DomainElement:
					sb.Append(", HMIDomainElement ");
					sb.Append("WHERE HMIModelingElement.ElementID = HMIDomainElement.DomainElementID AND HMIDomainElement.IsPrototype = ");
					sb.Append(SqliteLibrary.FalseKeyword);
					sb.Append(" AND ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMIDomainElement.DomainElementTypeID ");

						// One type is matched with = and without its child types. Several types
						// are matched with IN, each expanded to the IDs from ChildIDs (second
						// argument true) followed by the type itself.
						if (elementTypeIDs.Length == 1)
						{
							sb.Append("= ");
							sb.Append(elementTypeIDs[0].ToString());
						}
						else
						{
							sb.Append("IN (");

							foreach (int elementTypeID in elementTypeIDs)
							{
								var childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(elementTypeID, true);
								childIDs.Add(elementTypeID);

								// For example, type 2 with no children and type 5 with child 9
								// produce "IN (2,9,5)".
								foreach (int childID in childIDs)
								{
									sb.Append(childID);
									sb.Append(",");
								}
							}

							// Drops the trailing comma left by the last appended ID before the
							// list is closed.
							sb.Remove(sb.Length - 1, 1);
							sb.Append(")");
						}

						sb.Append(" AND ");
					}

					break;

				case ModelingElementType.SupportElement:
					sb.Append(", HMISupportElement ");
					sb.Append("WHERE HMIModelingElement.ElementID = HMISupportElement.SupportElementID AND HMISupportElement.IsPrototype = ");
					sb.Append(SqliteLibrary.FalseKeyword);
					sb.Append(" AND ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMISupportElement.SupportElementTypeID IN (");
						sb.Append(StringLibrary.ToCsv(elementTypeIDs));
						sb.Append(") AND ");
					}

					break;

				case ModelingElementType.Alternative:
					sb.Append(", HMIAlternative WHERE HMIModelingElement.ElementID = HMIAlternative.AlternativeID AND ");

					if (elementTypeIDs != null && elementTypeIDs.Length > 0)
					{
						sb.Append("HMIAlternative.AlternativeTypeID IN (");
						sb.Append(StringLibrary.ToCsv(elementTypeIDs));
						sb.Append(") AND ");
					}

					break;

				// Other kinds join no detail table, so the clause starts directly with the dataset
				// filter.
				default:
					sb.Append("WHERE ");
					break;
			}

			sb.Append("HMIModelingElement.DomainDataSetID = ");
			sb.Append(domainDataSetID);
			sb.Append(" AND HMIModelingElement.IsDeleted = ");
			sb.Append(SqliteLibrary.FalseKeyword);
			sb.Append(' ');

			// ModelingElementType.All skips the ElementType filter, so every kind of element in
			// the dataset is matched.
			if (modelingElementType != ModelingElementType.All)
			{
				sb.Append(" AND HMIModelingElement.ElementType = ");
				sb.Append((int)modelingElementType);
			}
		}

		#endregion // Internal & Private Helpers & Methods

		#endregion // Methods
	}
}
