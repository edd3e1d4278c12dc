/*
 * Base for connected customer-meter records. It holds the customer ID given to its constructor,
 * and that ID is read-only afterwards.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.LoadBuilder.Calculations
{
   public abstract class ConnectedCustomerMetersDataBase : IConnectedCustomerMetersData
   {
      #region Constructors

      public ConnectedCustomerMetersDataBase(int customerId)
      {
         m_customerId = customerId;
      }

      #endregion

      #region Data Members

      private int m_customerId;

      #endregion

      #region Public Methods

      public virtual int CustomerId
      {
         get
         {
            return m_customerId;
         }
      }
      #endregion
   }
}
