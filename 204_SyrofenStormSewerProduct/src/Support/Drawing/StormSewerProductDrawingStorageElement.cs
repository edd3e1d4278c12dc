/*
 * Adapts the base drawing storage element for the storm sewer product: it turns on dynamic loading
 * and hands element-type ordering and default layers to the shared helper's current instance.
 */
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
   public class StormSewerProductDrawingStorageElement : Syrofen.Drawing.Domain.DrawingStorageElement
   {
      public StormSewerProductDrawingStorageElement(int id, Syrofen.Drawing.Drawing drawing)
         : base(id, drawing)
      {
      }

      protected override bool SupportsDynamicLoading
      {
         get
         {
            return true;
         }
      }

      protected override int[] GetOrderedElementTypeIDs()
      {
         return StormSewerProductDrawingHelper.Current.GetOrderedElementTypeIDs();
      }

      /// <summary>
      /// Passes this element's own drawing, so default layers are resolved for that drawing.
      /// </summary>
      protected override Syrofen.Drawing.ILayerDefinition GetDefaultLayerDefinition(int elementTypeId)
      {
         return StormSewerProductDrawingHelper.Current.GetDefaultLayerDefinition(this.Drawing, elementTypeId);
      }
   }
}
