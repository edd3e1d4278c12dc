namespace Syrofen.Domain.DataObjects.Dao
{
    /// <summary>
    /// Type broker whose IDs can be reassigned through SetID.
    /// </summary>
    abstract public class DaoTypeDataBrokerUpdatableBase : DaoMetaDataBrokerBase, ITypeDataBrokerUpdatable // has to be public for to be accessed through DataConnection
	{
        #region Public Member Functions

        public DaoTypeDataBrokerUpdatableBase(IDaoDataConnection dataConnection)
            : base(dataConnection)
        {
        }


		public abstract void SetID(int oldId, int newId);
        #endregion Public Member Functions 
	}
}
