/*
 * Serves as the abstract base for point-placing tools. The point geometry of a completed
 * interaction goes to the injected IGraphicalElementCreation, which creates a point element from
 * it. RestoreDrawing calls the control's Restore.
 */
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for PointTool.
  /// </summary>
  public abstract class PointTool : PointToolBase
  {
    #region Private Members  ************************************************>>
    /// <summary>
    /// Set once in the constructor and used for every completed point.
    /// </summary>
    private IGraphicalElementCreation m_graphicalElementCreation;
    #endregion Of Private Members *********************************************

    #region Constructors  ***************************************************>>
    public PointTool(string name, IGraphicalElementCreation graphicalElementCreation)
      : base(name)
    {
      m_graphicalElementCreation = graphicalElementCreation;
    }
    #endregion Of Constructors ************************************************

    #region Private Properties  *****************************************>>
    private IGraphicalElementCreation GraphicalElementCreation { get { return m_graphicalElementCreation; } }
    #endregion ***************************************** Of Private Properties

    protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      // e.Geometry is cast to a single GeometryPoint, so the interaction must supply exactly one
      // point value.
      GraphicalElementCreation.CreatePoint(e.DrawingControl, (GeometryPoint)e.Geometry);
    }

    protected override void RestoreDrawing(IDrawingControl drawingControl)
    {
      // Delegates straight to the control's Restore.
      drawingControl.Restore();
    }
  }
}
