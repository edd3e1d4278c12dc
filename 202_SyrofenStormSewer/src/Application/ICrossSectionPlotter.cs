#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Support.Units;
using System.Drawing.Drawing2D;

#endregion

namespace Syrofen.StormSewer.Application
{
   /// <summary>
   /// Produces a cross-section plot for a numeric id. timeStepIndex is optional and defaults to 0,
   /// and that default is compiled into each call site that omits it.
   /// </summary>
   public interface ICrossSectionPlotter
   {
      ICrossSectionPlot GeneratePlot(int id, int timeStepIndex = 0);
   }
}
