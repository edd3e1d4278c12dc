using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using FM.IceLink.WinForms;

namespace FM.IceLink.WinForms
{
    /// <summary>
    /// Represents a Windows Forms view sink.
    /// </summary>
    /// <example>
    /// <code lang="cs">
    /// //create sink
    /// var viewSink = new PictureBoxSink();
    /// 
    /// //layout control
    /// content.Controls.Add(viewSink.View);
    /// viewSink.View.Dock = DockStyle.Fill;
    /// 
    /// //override layout logic
    /// content.Resize += delegate(object sender, EventArgs e)
    /// {
    ///     int layoutWidth = content.ClientRectangle.Width;
    ///     int layoutHeight = content.ClientRectangle.Height;
    ///     viewSink.View.Location = new Point(0, 0);
    ///     viewSink.View.Width = layoutWidth;
    ///     viewSink.View.Height = layoutHeight;
    /// };
    /// </code>
    /// </example>
    public class PictureBoxSink : ViewSink<PictureBoxControl>
    {
        private PictureBoxControl _View;

        /// <summary>
        /// The view underlying this sink.
        /// </summary>
        public override PictureBoxControl View
        {
            get { return _View; }
        }

        /// <summary>
        /// The view scaling mode.
        /// </summary>
        public override LayoutScale ViewScale
        {
            get
            {
                return _View.InternalScale;
            }
            set
            {
                _View.InternalScale = value;
            }
        }

        /// <summary>
        /// Whether the view should be mirrored.
        /// </summary>
        public override bool ViewMirror
        {
            get;
            set;
        }

        /// <summary>
        /// A label for this sink.
        /// </summary>
        public override string Label
        {
            get
            {
                return "PictureBox Sink";
            }
        }

        /// <summary>
        /// Initializes a sink with no inputs and a generated view.
        /// </summary>
        public PictureBoxSink()
            : base(VideoFormat.Bgr)
        {
            Initialize(null);
        }

        /// <summary>
        /// Initializes a sink with a single input and a generated view.
        /// </summary>
        /// <param name="input">The input that should be initially connected to this sink.</param>
        public PictureBoxSink(IVideoOutput input)
            : base(input)
        {
            Initialize(null);
        }

        /// <summary>
        /// Initializes a sink with multiple inputs and a generated view.
        /// </summary>
        /// <param name="inputs">The inputs that should be initially connected to this sink.</param>
        public PictureBoxSink(IVideoOutput[] inputs)
            : base(inputs)
        {
            Initialize(null);
        }

        /// <summary>
        /// Initializes a sink with no inputs and an existing view.
        /// </summary>
        /// <param name="view">An existing view.</param>
        public PictureBoxSink(PictureBoxControl view)
            : base(VideoFormat.Bgr)
        {
            Initialize(view);
        }
        
        /// <summary>
        /// Initializes a sink with a single input and an existing view.
        /// </summary>
        /// <param name="view">An existing view.</param>
        /// <param name="input">The input that should be initially connected to this sink.</param>
        public PictureBoxSink(PictureBoxControl view, IVideoOutput input)
            : base(input)
        {
            Initialize(view);
        }
        
        /// <summary>
        /// Initializes a sink with multiple inputs an existing view.
        /// </summary>
        /// <param name="view">An existing view.</param>
        /// <param name="inputs">The inputs that should be initially connected to this sink.</param>
        public PictureBoxSink(PictureBoxControl view, IVideoOutput[] inputs)
            : base(inputs)
        {
            Initialize(view);
        }

        private void Initialize(PictureBoxControl view)
        {
            // Only BGR or RGB input is accepted because frames are turned into bitmaps for
            // display; any other format throws during construction.
            if (InputFormat.Name != VideoFormat.BgrName && InputFormat.Name != VideoFormat.RgbName)
            {
                throw new Exception(@"Input format must be BGR or RGB.");
            }

            // With no view supplied, the sink creates and owns its own control, which callers
            // reach through View.
            if (view == null)
            {
                view = new PictureBoxControl();
            }
            _View = view;
        }

        /// <summary>
        /// Renders the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer to render.</param>
        protected override void RenderBuffer(VideoBuffer buffer)
        {
            RenderBitmap(ImageUtility.BufferToBitmap(buffer));
        }

        /// <summary>
        /// Renders the specified bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to render.</param>
        public void RenderBitmap(Bitmap bitmap)
        {
            if (bitmap != null)
            {
                // Mirroring flips the bitmap in place on the calling thread before it is handed to
                // the view.
                if (ViewMirror)
                {
                    bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }

                // Dispatch errors are logged instead of thrown, so one failed frame does not stop
                // rendering.
                try
                {
                    // The image swap runs on the UI thread because the control may only be touched
                    // there, and the bitmap is owned by the view from then on.
                    Utility.DispatchToMainThread(_View, () =>
                    {
                        // The previous image is disposed only after it has been replaced, so the
                        // control never paints a disposed bitmap.
                        var oldImage = _View.Image;
                        _View.Image = bitmap;
                        // Skipping disposal when the same bitmap is set again keeps the image now
                        // shown from being freed.
                        if (oldImage != null && oldImage != bitmap)
                        {
                            oldImage.Dispose();
                        }
                    });
                }
                catch (Exception ex)
                {
                    Log.Error(this + @" could not render bitmap.", ex);
                }
            }
        }
    }
}
