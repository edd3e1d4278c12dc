/*
 * Supplies the text for the active terrain model label. It reads the active DTM from this
 * product's project settings manager and returns that DTM's label, or null when no DTM is active.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.StormSewerProduct.Application;

#pragma warning disable 1591

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
  public class StormSewerProductActiveTerrainModelLabelAction : ActiveTerrainModelLabelAction
  {
    public StormSewerProductActiveTerrainModelLabelAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
      : base(queryGraphicalApplicationState)
    { }

    /// <summary>
    /// Execute the business process.
    /// </summary>
    /// <param name="queryGraphicalApplicationState"></param>
    protected override string ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
    {
      // Direct cast: a current project of any other type throws InvalidCastException.
      var project = (StormSewerProductProject)queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();
      var manager = project.DTMSettingElementManager;

      var dtm = manager.GetActiveDTM();
      // Null, not an empty string, when no terrain model is active.
      return dtm != null ? dtm.Label : null;
    }
  }
}

#pragma warning restore 1591
