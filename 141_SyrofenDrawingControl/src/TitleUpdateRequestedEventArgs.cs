/*
 * Describes a requested title change, either as an element's type, name and ID or as a ready-made
 * label.
 */
using System;

namespace Syrofen.Drawing.Control
{
   public class TitleUpdateRequestedEventArgs : EventArgs
   {
      public TitleUpdateRequestedEventArgs( int elementType, string elementName, int elementID )
      {
         ElementType = elementType;
         ElementName = elementName;
         ElementID = elementID;
         // Clears `Label`, so the element form leaves `Label` null.
         Label = null;
      }

      /// <summary>
      /// The label form leaves `ElementType` and `ElementID` at 0 and `ElementName` null.
      /// </summary>
      public TitleUpdateRequestedEventArgs ( string label )
      {
         Label = label;
      }

      public int ElementType { get; private set;}
      public string ElementName { get; private set;}
      public int ElementID { get; private set;}
      public string Label { get; private set;}
   }
}
