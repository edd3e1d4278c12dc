#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.Tools
{
   /// <summary>
   /// Three link types with explicit values 0 to 2; Rect, being 0, is the value of an unset field
   /// of this type.
   /// </summary>
   public enum MeshTo1DLinkTypeEnum
   {
      Rect = 0,
      Weir = 1,
      Orifice = 2
   }
}
