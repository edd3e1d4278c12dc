/*
 * Edits hydrant records in the data set: it sets emitter coefficients through an edit field and
 * deletes records through the node manager, with fields bound by InitializeFields from the
 * constructor.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public partial class HydrantDataBroker
   {
      private IDomainElementManager nodeManager;
      private IDomainDataSet dataSet;
      private IField emitterCoefficientField;
      private IField elevationField;

      public HydrantDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         InitializeFields();
      }

      internal void SetEmitterCoefficient(int id, double emitterCoef)
      {
         ((IEditField)emitterCoefficientField).SetValue(id, emitterCoef);
      }

      internal void DeleteHydrant(int id)
      {
         IListManager listMan = nodeManager;
         listMan.Delete(id);
      }

      /// <summary>
      /// Looks the manager up by name only on the first call, caches it in nodeManager and returns
      /// the cached one afterwards.
      /// </summary>
      private IDomainElementManager NodeManager()
      {
         if (nodeManager == null)
         {
            nodeManager = dataSet.DomainElementManager("IdahoJunction");
         }
         return nodeManager;
      }
   }
}
