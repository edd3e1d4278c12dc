using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Scale Drawing Interaction
   /// </summary>
   public class ScaleDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">DrawingControl that is using this interaction.</param>
      /// <param name="startPoint">Starting point for drag operation in device coordinates.</param>
      /// <param name="textDrawingObject">TextDrawingObject being rotated or scaled.</param>
      public ScaleDrawingInteraction(IDrawingControl drawingControl, Point startPoint, ITextDrawingObject textDrawingObject) : base(drawingControl, startPoint)
      {
         // The text object is scaled live during the drag, so a cancel leaves whatever scale the
         // last move set.
         m_textDrawingObject = textDrawingObject;

         // Store Original Dimensions
         double height;
         // The height output is not used. Only the width sets the reference size.
         this.TextDrawingObject.CalculateWidthAndHeight(out m_startWidth, out height);
         // The unscaled width times the current X scale gives the on-screen starting width. For
         // example, a width of 50 at scale 2 gives 100.
         m_startWidth *= this.TextDrawingObject.GetTotalScaleFactor().X;
         m_startScale = this.TextDrawingObject.Scale;
      }

      #endregion

      #region Data
      double m_startWidth;
      GeometryPoint m_startScale;
      GeometryPoint m_newScale;
      ITextDrawingObject m_textDrawingObject;
      #endregion

      #region Properties

      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public override string Name
      {
         get {return "Scale Interaction";}
      }

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public override Cursor Cursor
      {
         get { return new CursorFactory().Cross; }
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
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[][]{new GeometryPoint[]{startPoint, stopPoint}};

         // Calculate Scale Factor
         double stopWidth = MathLibrary.CalculateLineLength(startPoint, stopPoint)*2;
         // The ratio is applied to the starting scale on both axes, which keeps the aspect ratio.
         // For example, with a start width of 100, a drag of 75 gives 150, a factor of 1.5, and a
         // start scale of 2 becomes 3. A start width of zero divides by zero.
         double scaleFactor = stopWidth/m_startWidth;
         this.TextDrawingObject.ScaleObjectTo(new GeometryPoint(scaleFactor*m_startScale.X, scaleFactor*m_startScale.Y));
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
         // Takes the scale set by the last move. No geometry is stored, so the completed event
         // gets null.
         m_newScale = this.TextDrawingObject.Scale;
      }
      #endregion
      #region Private
      protected ITextDrawingObject TextDrawingObject
      {
         get { return m_textDrawingObject; }
      }
      #endregion
   }   
}
