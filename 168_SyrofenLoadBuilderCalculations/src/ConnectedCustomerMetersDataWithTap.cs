/*
 * Connected customer-meter record that ties a customer to a pipe and a tap on that pipe. All three
 * IDs are set in the constructor and exposed only through read-only properties.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.LoadBuilder.Calculations
{
   public class ConnectedCustomerMetersDataWithTap : ConnectedCustomerMetersDataBase, IConnectedCustomerMetersDataWithTap
   {
      #region Constructors

      public ConnectedCustomerMetersDataWithTap(int customerId, int pipeId, int tapId)
         : base(customerId)
      {
         m_pipeId = pipeId;
         m_tapId = tapId;
      }

      #endregion

      #region Data Members

      private int m_pipeId;
      private int m_tapId;

      #endregion

      #region Public Methods

      public virtual int PipeId
      {
         get
         {
            return m_pipeId;
         }
      }
      public virtual int TapId
      {
         get
         {
            return m_tapId;
         }
      }

      #endregion
   }
}
