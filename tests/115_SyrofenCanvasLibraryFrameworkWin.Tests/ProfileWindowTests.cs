using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tests
{
    public class ProfileWindowTests
    {
        /// <summary>
        /// The window opens on profile 7 and draws it; a click with the zoom-in tool zooms in by a
        /// fifth, to four fifths of the width of the world it showed; a border drawn with the border tool is taken off its layer
        /// again by the window's Undo button.
        /// </summary>
        [Fact]
        public void OpensTheProfileZoomsInWithTheToolAndUndoesADrawnBorder()
        {
            ProfileWindowHost host = new ProfileWindowHost();
            CanvasProfileDrawingForm form = new CanvasProfileDrawingForm(host.FormModel);
            try
            {
                host.FormModel.Win32Window = form;
                List<Exception> errors = new List<Exception>();
                ThreadExceptionHandler(errors, () => { form.Show(); System.Windows.Forms.Application.DoEvents(); });
                Assert.Empty(errors);
                Assert.Equal("Engineering Profile - PRO-7 - Model", form.Text);

                Control canvas = (Control)form.CanvasDrawingControl;
                Point middle = new Point(canvas.Width / 2, canvas.Height / 2);
                double width = WorldWidth(form.CanvasDrawingControl);

                Click(form, "toolStripButtonZoomIn");
                Press(canvas, middle);
                Assert.InRange(WorldWidth(form.CanvasDrawingControl) / width, 0.79, 0.81);

                ICanvasLayer borders = host.CanvasManager.Canvas.GetLayer(ProfileCanvasManager.BorderLayerID);
                Pick(form, "toolStripButtonDrawingBorder");
                // The border's two corners are clicked, the pointer moving from the one to the other.
                Press(canvas, new Point(middle.X - 40, middle.Y - 30));
                Mouse(canvas, "OnMouseMove", new Point(middle.X + 40, middle.Y + 30));
                Press(canvas, new Point(middle.X + 40, middle.Y + 30));
                Assert.Single(borders.GetAllCanvasObjects());
                Assert.True(host.FormModel.UndoManager.CanUndo());

                Click(form, "buttonItemEditUndo");
                Assert.Empty(borders.GetAllCanvasObjects());
                Assert.True(host.FormModel.UndoManager.CanRedo());
            }
            finally
            {
                // Closing the window disposes it, as when the user closes it.
                form.Close();
            }
        }

        private static double WorldWidth(ICanvasDrawingControl control)
        {
            return control.TransformWindowToWorld(new Point(100, 0)).X - control.TransformWindowToWorld(new Point(0, 0)).X;
        }

        private static ToolStripItem Item(Form form, string toolStripButton)
        {
            return (ToolStripItem)form.GetType().GetField(toolStripButton, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(Form form, string toolStripButton)
        {
            Item(form, toolStripButton).PerformClick();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// A click on a button of the drawing tools' bar, which the window hears from the bar (its
        /// ItemClicked event).
        /// </summary>
        private static void Pick(Form form, string toolStripButton)
        {
            ToolStripItem item = Item(form, toolStripButton);
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
        }

        /// <summary>
        /// A click of the left button over the canvas, as the mouse gives it: a press and a release.
        /// </summary>
        private static void Press(Control canvas, Point point)
        {
            Mouse(canvas, "OnMouseDown", point);
            Mouse(canvas, "OnMouseUp", point);
            System.Windows.Forms.Application.DoEvents();
        }

        private static void Mouse(Control canvas, string handler, Point point)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        /// <summary>
        /// An error while the form loads is handed to the thread's exception event, not thrown.
        /// </summary>
        internal static void ThreadExceptionHandler(List<Exception> errors, Action action)
        {
            System.Threading.ThreadExceptionEventHandler record = (s, e) => errors.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += record;
            try
            {
                action();
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= record;
            }
        }
    }
}
