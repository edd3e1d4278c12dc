#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.StormEvents;

#endregion

namespace Syrofen.StormSewer.Forms.Components.Rainfall
{
   /// <summary>
   /// Callback in the sender-and-arguments event shape with
   /// EditDimensionlessCurveSettingsEventArgs. It returns nothing, so any answer back to the raiser
   /// travels through the arguments object or through shared state.
   /// </summary>
   public delegate void EditDimensionlessCurveLibrarySettingsDelegate(object aobject, EditDimensionlessCurveSettingsEventArgs e);
}
