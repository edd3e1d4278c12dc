/*
 * Connected customer-meter record that also carries the ID of the demand node the customer is tied
 * to. Both IDs are set in the constructor and exposed only through read-only properties.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.LoadBuilder.Calculations
{
   public class ConnectedCustomerMetersDataWithDemandNode : ConnectedCustomerMetersDataBase, IConnectedCustomerMetersDataWithDemandNode
   {
      #region Constructors

      public ConnectedCustomerMetersDataWithDemandNode(int customerId, int demandNodeId)
         : base(customerId)
      {
         m_demandNodeId = demandNodeId;
      }

      #endregion

      #region Data Members

      private int m_demandNodeId;

      #endregion

      #region Public Methods

      public virtual int DemandNodeId
      {
         get
         {
            return m_demandNodeId;
         }
      }

      #endregion
   }
}
