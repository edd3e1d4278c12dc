/*
 * A curve element that adds a nominal hydrant flow value to the shared label, id and interval
 * settings.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class HydrantFlowCurveElement : GeneralCurveElementBase
   {
      private double m_doubleNominalHydrantFlow;

      public HydrantFlowCurveElement()
      {
         
      }

      public double NominalHydrantFlow
      {
         get { return m_doubleNominalHydrantFlow; }
         set { m_doubleNominalHydrantFlow = value; }
      }
   }
}
