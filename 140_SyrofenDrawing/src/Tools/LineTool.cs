/*
 * Completes the abstract LineToolBase. When its line interaction completes, the geometry is handed
 * to the injected IGraphicalElementCreation, which builds a polyline from it.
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

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for LineTool.
  /// </summary>
  public class LineTool : LineToolBase
  {
    #region Private Members

    /// <summary>
    /// Set once in the constructor and used on every completed interaction.
    /// </summary>
    private IGraphicalElementCreation m_graphicalElementCreation;
    #endregion Of Private Members

    #region Constructors (1) 

    public LineTool(string name, IGraphicalElementCreation graphicalElementCreation)
      : base(name)
    {
      m_graphicalElementCreation = graphicalElementCreation;
    }

    #endregion Constructors 

    #region Private Properties (1) 

    private IGraphicalElementCreation GraphicalElementCreation { get { return m_graphicalElementCreation; } }

    #endregion Private Properties 

    #region Protected Methods (1) 

    protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      LineDrawingInteraction drawingInteraction = ((LineDrawingInteraction)sender);
      // e.Geometry is passed as a non-generic IList without any check on the point count. Checking
      // and building the polyline are left to CreatePolyline.
      GraphicalElementCreation.CreatePolyline(e.DrawingControl, (System.Collections.IList)e.Geometry);
    }

    #endregion Protected Methods 
  }
}
