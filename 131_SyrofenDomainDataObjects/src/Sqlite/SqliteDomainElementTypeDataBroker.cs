/*
 * Records which field types were moved up from an element type to its parent, grouped by
 * alternative type ID, and drops each moved field type from the child element type through the
 * field type broker. RefactorFieldTypesUp creates the map on first use, appends one context per
 * common field type, then performs the drops. HasFieldTypesRefactoredUp and
 * GetFieldTypesRefactoredUp read that same map back; the latter filters by destination type.
 * Nothing shown removes entries, so records accumulate for the broker's lifetime. Moving field
 * types down throws NotSupportedException.
 */
using System.Collections.Generic;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	internal class SqliteDomainElementTypeDataBroker : DomainElementTypeDataBrokerBase, ITypeDataBrokerUpdatable
	{
		/// <summary>
		/// One recorded move: the field type leaves CurrentElementTypeID and goes to
		/// MoveToElementTypeID.
		/// </summary>
		internal class SqliteRefactorFieldTypeContext
		{
			public int FieldTypeID;
			public int CurrentElementTypeID;
			public int MoveToElementTypeID;

			public SqliteRefactorFieldTypeContext(int fieldTypeID, int currentElementTypeID, int moveToElementTypeID)
			{
				FieldTypeID = fieldTypeID;
				CurrentElementTypeID = currentElementTypeID;
				MoveToElementTypeID = moveToElementTypeID;
			}
		}

		/// <summary>
		/// Keyed by alternative type ID, and each list grows across calls. The field is null until
		/// the first RefactorFieldTypesUp call, which is why both readers check for null first.
		/// </summary>
		Dictionary<int, List<SqliteRefactorFieldTypeContext>> m_refactorFieldTypeUpFields;

		/// <summary>
		/// Returns true as soon as a list exists for the key, even an empty one, which happens when
		/// RefactorFieldTypesUp was called with no common field type IDs.
		/// </summary>
		internal bool HasFieldTypesRefactoredUp(int alternativeTypeID)
		{
			List<SqliteRefactorFieldTypeContext> sqliteRefactorFieldTypeContexts;

			if (m_refactorFieldTypeUpFields == null)
			{
				return false;
			}
			if (!m_refactorFieldTypeUpFields.TryGetValue(alternativeTypeID, out sqliteRefactorFieldTypeContexts))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Lazy iterator that yields only contexts whose destination equals toElementTypeID.
		/// Example: contexts moving to 7 and to 9 with toElementTypeID 9 yield only the second. A
		/// missing map or key yields nothing.
		/// </summary>
		internal IEnumerable<SqliteRefactorFieldTypeContext> GetFieldTypesRefactoredUp(int alternativeTypeID, int toElementTypeID)
		{
			List<SqliteRefactorFieldTypeContext> sqliteRefactorFieldTypeContexts;
			if (m_refactorFieldTypeUpFields != null && m_refactorFieldTypeUpFields.TryGetValue(alternativeTypeID, out sqliteRefactorFieldTypeContexts))
			{
				foreach (SqliteRefactorFieldTypeContext sqliteRefactorFieldTypeContext in sqliteRefactorFieldTypeContexts)
				{
					if (sqliteRefactorFieldTypeContext.MoveToElementTypeID != toElementTypeID)
					{
						continue;
					}
					yield return sqliteRefactorFieldTypeContext;
				}
			}
		}

		public SqliteDomainElementTypeDataBroker(ISqliteDataConnection dataConnection)
			: base(dataConnection)
		{
		}

		protected override void RefactorFieldTypesUp(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID)
		{
			if (m_refactorFieldTypeUpFields == null)
			{
				m_refactorFieldTypeUpFields = new Dictionary<int, List<SqliteRefactorFieldTypeContext>>(1);
			}

			// The moves are recorded before the drops, with parentElementTypeID stored as each
			// context's destination.
			AddToRefactorFieldsMap(m_refactorFieldTypeUpFields, commonFieldTypeIDs, elementTypeID, parentElementTypeID, alternativeTypeID);
			foreach (int fieldTypeID in commonFieldTypeIDs)
			{
			  DataConnection.DomainElementFieldTypeDataBroker.DropSupportedDomainElementType(elementTypeID, fieldTypeID);
			}
		}

		/// <summary>
		/// Only moves up are carried out by the SQLite schema updater (GetFieldTypesRefactoredUp).
		/// </summary>
		protected override void RefactorFieldTypesDown(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Gets or creates the list for alternativeTypeID, then appends one context per ID.
		/// Duplicates are not merged, so the same field type passed twice gives two contexts.
		/// </summary>
		void AddToRefactorFieldsMap(Dictionary<int, List<SqliteRefactorFieldTypeContext>> refactorFieldsMap, HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID)
		{
			List<SqliteRefactorFieldTypeContext> sqliteRefactorFieldTypeContexts;

			if (!refactorFieldsMap.TryGetValue(alternativeTypeID, out sqliteRefactorFieldTypeContexts))
			{
				sqliteRefactorFieldTypeContexts = new List<SqliteRefactorFieldTypeContext>(1);
				refactorFieldsMap.Add(alternativeTypeID, sqliteRefactorFieldTypeContexts);
			}

			foreach (int fieldTypeID in commonFieldTypeIDs)
			{
				sqliteRefactorFieldTypeContexts.Add(
				  new SqliteRefactorFieldTypeContext(fieldTypeID, elementTypeID, parentElementTypeID));
			}
		}
	}
}
