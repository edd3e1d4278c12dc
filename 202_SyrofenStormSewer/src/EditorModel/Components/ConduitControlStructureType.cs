#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.EditorModel.Collections.SWMM;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components
{
   /// <summary>
   /// Two-value enum with Start as 0 and Stop as 1. Because Start is 0, an uninitialized field of
   /// this type reads as Start, and the enum has no member that marks an unset state.
   /// </summary>
   public enum ConduitControlStructureType
   {
      Start,
      Stop
   }

}
