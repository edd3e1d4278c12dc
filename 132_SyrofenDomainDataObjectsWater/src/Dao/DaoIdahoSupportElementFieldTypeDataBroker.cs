/*
 * Adds foreign keys for support element field types the way the base broker does, with one
 * exception. A DAOException with Jet error code 3626, raised while the parent table is
 * HMIDomainElement, is swallowed and that key is not added. Any other error, or that code on
 * another parent table, is rethrown.
 */
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Water.Dao
{
    public class DaoIdahoSupportElementFieldTypeDataBroker : DaoSupportElementFieldTypeDataBrokerBase
    {
        public DaoIdahoSupportElementFieldTypeDataBroker(IDaoDataConnection dataConnection)
            : base(dataConnection)
        { 
        
        }

        protected override void AddForeignKey(string parentTableName, string parentColumnName, string childTableName, string childColumnName)
        {
            try
            {
                base.AddForeignKey(parentTableName, parentColumnName, childTableName, childColumnName);
            }
            catch (DAOException e)
            {
                if (parentTableName == "HMIDomainElement" && e.JetErrorCode == 3626)
                {
                    return; // This was the CalibrationRun bug.
                }
                else
                {
                    throw e;
                }
            }
        }
    }
}
