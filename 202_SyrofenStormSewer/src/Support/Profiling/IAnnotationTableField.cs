#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.Domain;
using System.Collections;
using Syrofen.CanvasLibrary.Framework;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
   /// <summary>
   /// Annotation table column with a name, labels, a row height multiplier and a vertical flag. It
   /// also has two per-element calls: one tests whether an element id is valid, and one returns a
   /// list of cell data objects for it. What GetValue does for an id that fails IsValidElementId is
   /// left to the implementation.
   /// </summary>
   public interface IAnnotationTableField
   {
      string Name
      {
         get;
      }

      string Label
      {
         get;         
      }

      string DisplayLabel
      {
         get;
      }

      double RowHeightMultiplier
      {
         get;
      }

      bool IsVertical
      {
         get;
      }

      bool IsValidElementId(int elementId);

      IList<ITableCellDataObject> GetValue(int elementId);
   }
}
