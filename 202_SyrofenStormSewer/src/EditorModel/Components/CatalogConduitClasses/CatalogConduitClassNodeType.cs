#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
   /// <summary>
   /// Distinguishes two node kinds, with CatalogConduitClass at 0 and CatalogConduitSize at 1, so
   /// an unset value means a class node.
   /// </summary>
   public enum CatalogConduitClassNodeType
   {
      CatalogConduitClass,
      CatalogConduitSize
   }

}
