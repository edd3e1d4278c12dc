using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace FM.IceLink.WinForms
{
    /// <summary>
    /// Represents a Windows Forms view.
    /// </summary>
    public class PictureBoxControl : PictureBox
    {
        private LayoutScale _Scale = LayoutScale.Contain;

        internal LayoutScale InternalScale
        {
            get { return _Scale; }
            // Cover has no matching PictureBox size mode, so it only turns on full repaint on
            // resize and OnPaint does the drawing itself.
            set
            {
                switch(value)
                {
                    case LayoutScale.Contain:
                        this.SizeMode = PictureBoxSizeMode.Zoom;
                        break;
                    case LayoutScale.Cover:
                        this.ResizeRedraw = true;
                        break;
                    case LayoutScale.Stretch:
                        this.SizeMode = PictureBoxSizeMode.StretchImage;
                        break;
                }
                _Scale = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Only Cover with an image takes the custom path; every other case falls back to the
            // PictureBox drawing chosen by SizeMode.
            if (_Scale == LayoutScale.Cover && Image != null)
            {
                // The scaled frame can be larger than the control, and drawing it there crops the
                // overflow so the view is fully covered.
                var scaledFrame = LayoutFrame.GetScaledFrame(_Scale, Width, Height, Image.Width, Image.Height);
                pe.Graphics.DrawImage(Image, new Rectangle(scaledFrame.X, scaledFrame.Y, scaledFrame.Width, scaledFrame.Height));
            }
            else
            {
                base.OnPaint(pe);
            }
        }
    }
}
