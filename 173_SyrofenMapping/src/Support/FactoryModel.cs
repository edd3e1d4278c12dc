/*
 * Abstract base for a factory model. Subclasses supply the network factory and the method that
 * creates the predefined-queries wrapper. The wrapper is created on first access and reused after
 * that.
 */
namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for FactoryModel.
	/// </summary>
	public abstract class FactoryModel : IFactoryModel
	{
		#region Constructor
        public FactoryModel()
		{
		}
		#endregion

        public abstract INetworkFactory NetworkFactory { get; }

        #region IFactoryModel Members
        public IPredefinedQueries PredefinedQueryWrapper
        {
            get
            {
                // If NewPredefinedQueryWrapper returns null, it is called again on the next
                // access.
                if (m_PredefinedQueryWrapper == null)
                {
                    m_PredefinedQueryWrapper = NewPredefinedQueryWrapper();
                }

                return m_PredefinedQueryWrapper;
            }
        }

        #endregion

        protected abstract IPredefinedQueries NewPredefinedQueryWrapper();

        IPredefinedQueries m_PredefinedQueryWrapper;
	}
}
