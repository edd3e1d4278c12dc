/*
 * Event argument classes that carry data from the drawing control and its drawing objects to event
 * handlers. They carry an inserted layer definition, an in-progress drawing's control and
 * geometry, a damaged region with a clear-selection flag, a changed drawing object, a new cursor,
 * and an element to add. Most values are set once in a constructor and are read-only after that.
 * InsertLayerEventArgs.LayerDefinitionResult and DrawingInteractionEventArgs.Cancelled have
 * setters, so a handler can write a value back into the args object it received.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Drawing.Printing;
using Syrofen.DrawingStorage;
using Syrofen.Framework;

namespace Syrofen.Drawing
{
  public class InsertLayerEventArgs : EventArgs
  {
    /// <summary>
    /// Starts as null and stays null until something assigns LayerDefinitionResult.
    /// </summary>
    private ILayerDefinition m_layerDefinition;

    public InsertLayerEventArgs()
    {
      m_layerDefinition = null;
    }

    public ILayerDefinition LayerDefinitionResult
    {
      get { return m_layerDefinition; }
      set { m_layerDefinition = value; }
    }
  }

  /// <summary>
  /// Used to report the status of a drawing in-progress
  /// </summary>
  public class DrawingInteractionEventArgs : EventArgs
  {   
    /// <summary>
    /// This constructor does the assignment inline
    /// </summary>
    public DrawingInteractionEventArgs(IDrawingControl drawingControl, object geometry)
    {
      m_drawingControl = drawingControl;
      m_geometry = geometry;
    }

    public IDrawingControl DrawingControl
    {
      get { return m_drawingControl; }
    }

    /// <summary>
    /// Typed as object, so a handler must cast it to whatever geometry type the raiser passed.
    /// </summary>
    public object Geometry
    {
      get { return m_geometry; }
    }

    /// <summary>
    /// Nothing sets this in the constructor, so it starts false until a handler assigns it.
    /// </summary>
    public bool Cancelled
    {
      get { return m_cancelled; }
      set { m_cancelled = value; }
    }

    #region data members
    private IDrawingControl m_drawingControl;
    private object m_geometry;
    private bool m_cancelled;
    #endregion
  }

  /// <summary>
  /// Carries no data; raising the event is itself the whole signal.
  /// </summary>
  public class DrawingInteractionCancelledEventArgs : EventArgs
  {
    public DrawingInteractionCancelledEventArgs()
    {
    }
  }

  public class DrawingChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are fixed here and exposed only through getters, so handlers cannot change them.
    /// </summary>
    public DrawingChangedEventArgs(GeometryRectangle damagedRegion, bool clearSelection)
    {
      m_damagedRegion = damagedRegion;
      m_clearSelection = clearSelection;
    }

    public GeometryRectangle DamagedRegion
    {
      get { return m_damagedRegion; }
    }

    public bool ClearSelection
    {
      get { return m_clearSelection; }
    }

    #region data members
    private GeometryRectangle m_damagedRegion;
    private bool m_clearSelection;
    #endregion
  }

  /// <summary>
  /// This should be raised by the IDrawingObject when the geometry has changed
  /// The parent layer should then capture this event and mark the damage region
  /// </summary>
  public class GeometryChangedEventArgs : EventArgs
  {
    public GeometryChangedEventArgs(IDrawingObject drawingObject, bool refreshHighlight)
    {
      m_drawingObject = drawingObject;
      m_refreshHighlight = refreshHighlight;
    }

    public IDrawingObject DrawingObject
    {
      get { return m_drawingObject; }
    }

    public bool RefreshHighlight
    {
      get { return m_refreshHighlight; }
    }

    #region data members
    IDrawingObject m_drawingObject;
    bool m_refreshHighlight;
    #endregion
  }

  public class CursorChangedEventArgs : EventArgs
  {
    public CursorChangedEventArgs(Cursor cursor)
    {
      m_cursor = cursor;
    }
    public Cursor Cursor
    {
      get { return m_cursor; }
    }

    Cursor m_cursor;
  }

  public class AddElementRequestedEventArgs : EventArgs
  {
    public AddElementRequestedEventArgs(object element)
    {
      this.element = element;
    }

    /// <summary>
    /// Typed as object, so a handler must cast it to the element type it expects.
    /// </summary>
    public object Element { get { return element; } }
    object element;
  }

}
