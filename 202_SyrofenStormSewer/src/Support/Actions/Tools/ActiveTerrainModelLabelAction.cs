using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.StormSewer.Support.Actions.Tools;

/// <summary>
/// Provides an open extension point for setting the active terrain model label on the 
/// <see cref="ActiveTerrainModelLabelControl"/>.
/// </summary>
public class ActiveTerrainModelLabelAction : ActionBase<string, IQueryGraphicalApplicationState>
{
   public ActiveTerrainModelLabelAction(IQueryGraphicalApplicationState queryApplicationState)
      : base("ActiveTerrainModelLabel", queryApplicationState)
   {
   }

   /// <inheritdoc />
   protected override string ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
   {
      // Always returns null, so the control gets no label unless a derived action overrides this
      // method.
      return null;
   }
}
