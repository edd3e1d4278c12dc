/*
 * Carries the id of the element whose curve plot is being requested.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class CurvePlotRequestedEventArgs
   {
      private int m_elementID;
      
      public CurvePlotRequestedEventArgs(int elementID)
      {
         m_elementID = elementID;
      }

      public int ElementID
      {
         get { return m_elementID; }
      }
   }
}
