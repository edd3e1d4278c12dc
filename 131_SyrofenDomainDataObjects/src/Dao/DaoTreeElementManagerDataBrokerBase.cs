/*
 * Adds subtree handling to a tree-shaped element manager: deleting or restoring an element
 * cascades to its children. Subclasses supply the parent and child accessors and the SQL for
 * selecting child IDs. Deleted children are found through a query built once from that SQL, with
 * IsDeleted fixed to true, and closed on Dispose.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	abstract public class DaoTreeElementManagerDataBrokerBase : DaoModelingElementManagerDataBrokerBase, ITreeElementManagerDataBroker
	{
		public DaoTreeElementManagerDataBrokerBase( IDaoDataConnection dataConnection )
			: base( dataConnection )
		{
		}

		public abstract void SetParentID(int elementID, int parentID);
		public abstract int GetParentID(int elementID);
		public abstract HmIDCollection BaseIDs(int domainDataSetID);
		public abstract HmIDCollection ChildIDs(int elementID);
		public abstract int ChildCount(int elementID);

		#region Public methods
		
		/// <summary>
		/// Child IDs are read before the parent is deleted, then each child is deleted recursively.
		/// The returned flag reflects only the parent's deletion.
		/// </summary>
		public override bool Delete(int id, int typeID)
		{
			HmIDCollection childIDs = ChildIDs( id );
			bool result = base.Delete( id, typeID );

			for ( int i = 0; i < childIDs.Count; i++ )
				Delete( childIDs[i], typeID );

			return result;
		}

		public override bool Restore(int id, int typeID)
		{
			bool result = base.Restore( id, typeID );

			// Only ParentID varies per call. The cached query already carries IsDeleted true, so
			// only deleted children are restored recursively.
			SelectDeletedChildIDsQuery.SetParameterValue( "[@ParentID]", id );

			HmIDCollection deletedChildIDs = new HmIDCollection();

			using ( DaoRecordset recordset = SelectDeletedChildIDsQuery.OpenRecordset( RecordsetType.OpenForwardOnly ) )
				recordset.BulkLoadData( deletedChildIDs );

			for ( int i = 0; i < deletedChildIDs.Count; i++ )
				Restore( deletedChildIDs[i], typeID );

			return result;
		}

		#endregion
		#region  Protected methods

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);

			if ( selectDeletedChildIDsQuery != null )
			{
				selectDeletedChildIDsQuery.Close();
				selectDeletedChildIDsQuery = null;
			}
		}

		protected DaoQueryDef SelectDeletedChildIDsQuery
		{
			get
			{
				if ( selectDeletedChildIDsQuery == null )
				{
					selectDeletedChildIDsQuery = NewQuery( SelectChildIDsQueryText );

					selectDeletedChildIDsQuery.SetParameterValue( "[@IsDeleted]", true );
				}

				return selectDeletedChildIDsQuery;
			}
		}

		abstract protected string SelectChildIDsQueryText
		{
			get;
		}
		#endregion

		#region Private data members

		private DaoQueryDef selectDeletedChildIDsQuery = null;

		#endregion
	}
}
