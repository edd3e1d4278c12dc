#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.StormSewer.Support.StormEvents;

#endregion

namespace Syrofen.StormSewer.Components.StormEvents
{
   /// <summary>
   /// delegate to notify the caller that the graph is refreshed
   /// </summary>
   public delegate void GraphRefreshedDelegate(object sender, GraphRefreshedEventArgs e);

   /// <summary>
   /// Callback that reports whether results exist. It lets storm event components ask without
   /// holding the project.
   /// </summary>
   public delegate bool HasResultsDelegate();
}
