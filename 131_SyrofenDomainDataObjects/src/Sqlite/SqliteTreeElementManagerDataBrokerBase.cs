/*
 * Base for brokers that manage elements arranged as a tree. Subclasses supply parent and child
 * lookups, and this class turns Delete and Restore into recursive operations over an element's
 * whole subtree. Both recurse depth-first and stop at the first child that fails, returning false.
 * Elements already handled before that failure are not rolled back.
 */
using System.Data.Odbc;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;

using Syrofen.Support.Support;




using Syrofen.Support.Library;





namespace Syrofen.Domain.DataObjects.Sqlite
{
    public abstract class SqliteTreeElementManagerDataBrokerBase : SqliteModelingElementManagerDataBrokerBase, ITreeElementManagerDataBroker
    {
        public SqliteTreeElementManagerDataBrokerBase(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        { }

        public abstract void SetParentID(int elementID, int parentID);

        public abstract int GetParentID(int elementID);

        public abstract HmIDCollection BaseIDs(int domainDataSetID);

        public abstract int ChildCount(int elementID);

        /// <summary>
        /// The public overload passes false, while Restore passes true to get only the children
        /// marked as deleted.
        /// </summary>
        protected abstract HmIDCollection ChildIDs(int elementID, bool markedAsDeletedOnly);

        public HmIDCollection ChildIDs(int elementID)
        {
            return ChildIDs(elementID, false);
        }

        public override bool Delete(int id, int typeID)
        {
            // Children are listed before the parent is deleted, while the tree still shows them as
            // live children.
            HmIDCollection childIdsList = this.ChildIDs(id);
            bool result = base.Delete(id, typeID);
            if (result == true)
            {
                for (int i = 0; i < childIdsList.Count; i++)
                {
                    result &= Delete(childIdsList[i], typeID);
                    if (result == false)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        public override bool Restore(int id, int typeID)
        {
            bool result = base.Restore(id, typeID);
            if (result == true)
            {
                // Only children marked as deleted are fetched, and only after the parent itself
                // has been restored.
                HmIDCollection childIdsList = this.ChildIDs(id, true);
                for (int i = 0; i < childIdsList.Count; i++)
                {
                    result &= Restore(childIdsList[i], typeID);
                    if (result == false)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
