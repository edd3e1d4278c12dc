/*
 * Provides a tool for drawing polygons. It supplies a PolygonDrawingInteraction to the
 * PolylineToolBase factory hook. When the interaction completes, the collected points go to the
 * injected IGraphicalElementCreation, which builds a polygon, and then the control is invalidated
 * so it repaints.
 */
using System.Collections.Generic;
using Syrofen.Framework;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using System.Drawing;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for PolygonTool.
  /// </summary>
  public class PolygonTool : PolylineToolBase
  {
    #region Private Members

    /// <summary>
    /// Set once in the constructor and used on every completed interaction.
    /// </summary>
    private IGraphicalElementCreation m_graphicalElementCreation;
    #endregion Of Private Members

    #region Constructors (1) 

    public PolygonTool(string name, IGraphicalElementCreation graphicalElementCreation)
      : base(name)
    {
      m_graphicalElementCreation = graphicalElementCreation;
    }

    #endregion Constructors 

    #region Private Properties (1) 

    private IGraphicalElementCreation GraphicalElementCreation { get { return m_graphicalElementCreation; } }

    #endregion Private Properties 

    #region Protected Methods (2) 

    protected override IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, Point point)
    {
      // The base class calls this to get its interaction, which is how the polygon behaviour
      // reaches it.
      return new PolygonDrawingInteraction(drawingControl, point);
    }

    protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      // The point list is passed as a non-generic IList, unchanged and with no count check in this
      // method.
      GraphicalElementCreation.CreatePolygon(e.DrawingControl, (System.Collections.IList)e.Geometry);
      // Invalidate asks the control to repaint so that the new polygon appears.
      e.DrawingControl.Invalidate();
    }

    #endregion Protected Methods 
  }
}
