using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Rotation Drawing Interaction
   /// </summary>
   public class RotationDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">DrawingControl that is using this interaction.</param>
      /// <param name="startPoint">Starting point for drag operation in device coordinates.</param>
      /// <param name="textDrawingObject">TextDrawingObject being rotated or scaled.</param>
      public RotationDrawingInteraction(IDrawingControl drawingControl, Point startPoint, ITextDrawingObject textDrawingObject)
         : base(drawingControl, startPoint)
      {
         // This object is rotated live on every mouse move, so it keeps the last angle even if the
         // interaction is cancelled.
         m_textDrawingObject = textDrawingObject;
      }
      #endregion

      #region IDrawingInteraction Members
      #region Properties
      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public override string Name
      {
         get {return "Rotation Interaction";}
      }

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public override Cursor Cursor
      {
         get {return new CursorFactory().Cross;}
      }
      #endregion
      #region Public

      /// <summary>
      /// Used to notify registered drawing tools of changes in a drawing's coordinate offset.
      /// </summary>
      public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
         base.HandleDrawingOffsetChanged(drawing, e);
         m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as ArrayList, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
      }
      #endregion
      #region Protected
      /// <summary>
      /// Method overridden by all interactions for drawing 
      /// the interaction.
      /// </summary>
      /// <param name="drawingControl">The drawing control that is
      /// the source of the interaction.</param>
      /// <param name="pt1">Start point of the drag in device coordinates.</param>
      /// <param name="pt2">End point of the drag in device coordinates.</param>
      protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
      {
         GeometryPoint startPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt1.X, pt1.Y));
         GeometryPoint stopPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt2.X, pt2.Y));
         // The drag line from the pivot to the cursor is shown as the rubber band.
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[][]{new GeometryPoint[]{startPoint, stopPoint}};
         // The angle of the pivot-to-cursor line becomes the absolute rotation of the text, not an
         // increment added to its current rotation.
         double angle = MathLibrary.CalculateAngleOfLine(startPoint, stopPoint);
         TextDrawingObject.RotateObjectTo(angle);
         drawingControl.Restore();
      }


      /// <summary>
      /// Method overridden in subclasses for performing additional work
      /// on interaction completed.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to work with.</param>
      /// <param name="e">MouseEventArgs.</param>
      protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
      {
         base.HandleInteractionCompletedCore(drawingControl, e);
         // Get the source and destination for the link
         GeometryPoint deviceStarting = new GeometryPoint(StartPoint.X, StartPoint.Y);
         // The reported geometry is the pivot and the click point in world coordinates. It does
         // not hold the angle.
         GeometryPoint deviceStopping = new GeometryPoint(StopPoint.X, StopPoint.Y);
         GeometryPoint worldStart = drawingControl.DeviceToWorld(deviceStarting);
         GeometryPoint worldStop = drawingControl.DeviceToWorld(deviceStopping);
         ArrayList pointArray = new ArrayList(2);
         pointArray.Add(worldStart);
         pointArray.Add(worldStop);
         m_geometry = pointArray;
      }
      #endregion
      #endregion
      #region Data
      ITextDrawingObject m_textDrawingObject;
      #endregion
      #region Private
      /// <summary>
      /// Gets the text drawing object.
      /// </summary>
      /// <value>The text drawing object.</value>
      protected ITextDrawingObject TextDrawingObject
      {
         get { return m_textDrawingObject; }
      }
      #endregion
   }   
}
