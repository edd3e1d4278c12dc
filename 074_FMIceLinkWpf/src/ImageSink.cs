using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;

namespace FM.IceLink.Wpf
{
    /// <summary>
    /// A data sink capable of outputting to an <see cref="System.Windows.Controls.Image"/>.
    /// </summary>
	public class ImageSink : ViewSink<System.Windows.Controls.Image>
	{
		//
		// -------------------- fields --------------------
        //

        private System.Windows.Controls.Image _View;
        /// <summary>
        /// Read when the frame is drawn, so a change to the scale takes effect on the next frame
        /// without a redraw being forced.
        /// </summary>
        private LayoutScale _ViewScale;
        private ScaleTransform _MirrorTransform;
        /// <summary>
        /// Set by the capture thread and cleared by the render thread; while it is true, new frames
        /// are dropped, so only one buffer is ever held for rendering.
        /// </summary>
        private volatile bool _RenderRequested;
        /// <summary>
        /// True only while DoRender runs, so DoDestroy can wait for an in-flight frame to finish
        /// before base teardown.
        /// </summary>
        private volatile bool _Rendering;
        private volatile bool _Destroying;

        /// <summary>
        /// Owned by the render thread from the moment _RenderRequested is set until it is freed and
        /// the flag is cleared.
        /// </summary>
        private VideoBuffer _RenderBuffer;
        private ManagedCondition _RenderCondition = new ManagedCondition();
        private ManagedThread _RenderThread;

        /// <summary>
        /// Reallocated only when the frame size changes; every access happens on the view's
        /// dispatcher thread.
        /// </summary>
        private WriteableBitmap _Bitmap;
        private int _BitmapWidth;
        private int _BitmapHeight;
        /// <summary>
        /// Left at its default when the input format is none of Bgr, Rgb or Bgra.
        /// </summary>
        private PixelFormat _Format;

        //
        // -------------------- properties --------------------
        //
        
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public override System.Windows.Controls.Image View
        {
            get { return _View; }
        }

        /// <summary>
        /// Gets or sets the view scale.
        /// </summary>
        public override FM.IceLink.LayoutScale ViewScale
        {
            get
            {
                return _ViewScale;
            }
            set
            {
                // Any other LayoutScale value leaves the current Stretch as it is but is still
                // stored.
                if (value == LayoutScale.Contain) // The image will have letterboxing.
                    _View.Stretch = System.Windows.Media.Stretch.Uniform;
                else if (value == LayoutScale.Cover) // The image will be cropped to fill.
                    _View.Stretch = System.Windows.Media.Stretch.UniformToFill;
                else if (value == LayoutScale.Stretch) // The image will non-uniformly scale to fill.
                    _View.Stretch = System.Windows.Media.Stretch.Fill;
                _ViewScale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view should be mirrored.
        /// </summary>
        public override bool ViewMirror 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets the label for this component.
        /// </summary>
        /// <value>The label of this component.</value>
        public override string Label
        {
            get { return "Image Sink"; }
        }

		//
		// -------------------- constructors --------------------
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        public ImageSink() : this(Application.Current.Dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="input">An input.</param>
        public ImageSink(FM.IceLink.IVideoOutput input) : this(Application.Current.Dispatcher, input)
        {	
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="inputs">An array of inputs.</param>
        public ImageSink(FM.IceLink.IVideoOutput[] inputs) : this(Application.Current.Dispatcher, inputs)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="view">An view.</param>
        public ImageSink(System.Windows.Controls.Image view) : base(FM.IceLink.VideoFormat.Bgr)
        {
            Initialize(view);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="view">An image.</param>
        /// <param name="input">An input.</param>
        public ImageSink(System.Windows.Controls.Image view, FM.IceLink.IVideoOutput input) : base(input)
        {
            Initialize(view);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="view">An image.</param>
        /// <param name="inputs">An array of inputs.</param>
        public ImageSink(System.Windows.Controls.Image view, FM.IceLink.IVideoOutput[] inputs) : base(inputs)
        {
            Initialize(view);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="dispatcher">A dispatcher.</param>
        public ImageSink(System.Windows.Threading.Dispatcher dispatcher) : base(FM.IceLink.VideoFormat.Bgr)
        {
            Initialize(dispatcher);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="dispatcher">A dispatcher.</param>
        /// <param name="input">An input.</param>
        public ImageSink(System.Windows.Threading.Dispatcher dispatcher, FM.IceLink.IVideoOutput input) : base(input)
        {
            Initialize(dispatcher);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSink"/> class.
        /// </summary>
        /// <param name="dispatcher">A dispatcher.</param>
        /// <param name="inputs">An array of inputs.</param>
        public ImageSink(System.Windows.Threading.Dispatcher dispatcher, FM.IceLink.IVideoOutput[] inputs) : base(inputs)
        {
            Initialize(dispatcher);
        }

        private void Initialize(System.Windows.Threading.Dispatcher dispatcher)
        {
            Utility.DispatchToMainThread(dispatcher, () =>
            {
                try
                {
                    // Runs on the dispatcher's thread because an Image must be created on a UI
                    // thread; if it fails, the error is only logged and _View stays null.
                    Initialize(new System.Windows.Controls.Image());
                }
                catch (Exception ex)
                {
                    Log.Error("Could not create Image. ImageSink needs to be created on a UI thread or constructed with a UI dispatcher or Image reference.", ex);
                }
            }, true);
        }

        private void Initialize(System.Windows.Controls.Image view)
        {
            // This should only be called once by one of the constructors.

            // Let's make sure this implementation can actually do its job.
            if (view == null)
            {
                throw new Exception("Image (view) cannot be null.");
            }

            // Synchronous, so _View and _MirrorTransform exist before the render thread below is
            // started.
            Utility.DispatchToMainThread(view.Dispatcher, () =>
            {
                _View = view;

                // Center in container by default.
                _View.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _View.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                // A horizontal flip; it is applied around the view centre in DoRender so the image
                // stays in place.
                _MirrorTransform = new ScaleTransform(-1.0, 1.0);
            }, true);

            // Configure the format of the WriteableBitmap to match the formatted Media Frame.
            if (InputFormat.IsBgr)
            {
                _Format = PixelFormats.Bgr24;
            }
            else if (InputFormat.IsRgb)
            {
                _Format = PixelFormats.Rgb24;
            }
            else if (InputFormat.IsBgra)
            {
                _Format = PixelFormats.Bgra32;
            }

            // Create and start the render thread; we will use it for rendering.
            _RenderThread = new ManagedThread(Render);
            // The thread runs until _Destroying is set and waits on _RenderCondition between
            // frames.
            _RenderThread.Start();
        }

		//
		// -------------------- methods --------------------
        //

        protected override void DoDestroy()
        {
            // If destroying, make sure we have no resource allocations left behind.
            _Destroying = true;

            // Make sure we end the render thread.
            lock (_RenderCondition)
            {
                // Wakes the render thread from Halt so it can see _Destroying and leave its loop.
                _RenderCondition.Pulse();
            }

            // Wait for the render method to finish, if it's running.
            while (_Rendering)
            {
                // Polls instead of joining the thread; DispatchMain also stops retrying once
                // _Destroying is set, so this loop cannot wait forever on the UI thread.
                ManagedThread.Sleep(10); 
            }

            base.DoDestroy();
        }
		
		protected override void RenderBuffer(VideoBuffer buffer)
		{
            // This method is called on the capture thread. We need to process the buffer quickly and
            // let the thread continue on to process the next buffer in the pipeline.

            // If we haven't rendered the previous buffer yet, don't try to render the new one. We want
            // to use this mechanism anyway to try to dispose of old frames if they are not being consumed.
            // Let's let the garbage collector take care of it.
            if (_RenderRequested)
            {
                return;
            }

            // Give the render thread the new buffer and pulse it to wake up the process.
            _RenderBuffer = buffer;
            // Keeps the buffer alive after this call returns; the render thread releases it with
            // Free.
            _RenderBuffer.Keep();
            _RenderRequested = true;
            lock (_RenderCondition)
            {
                _RenderCondition.Pulse();
            }
		}

        private void Render(ManagedThread thread)
        {
            // This method is called on its own separate thread.

            while (!_Destroying)
            {
                if (_RenderRequested)
                {
                    try
                    {
                        // Checked again here because destruction can begin between the loop test
                        // and this point.
                        if (!_Destroying)
                        {
                            _Rendering = true;
                            try
                            {
                                // The render thread has woken up. This indicates we have a buffer to process.
                                if (!_Destroying)
                                {
                                    DoRender(_RenderBuffer);
                                }
                            }
                            finally
                            {
                                _Rendering = false;
                            }
                        }
                    }
                    finally
                    {
                        // Always be sure to dispose of the rendered frame.
                        _RenderBuffer.Free();
                        // Cleared only after Free, so the capture thread cannot hand over a new
                        // buffer while the old one is still in use.
                        _RenderRequested = false;
                    }
                }

                // Our work here is done; pause the process until we get further notification
                // that there is a new buffer to process.
                lock (_RenderCondition)
                {
                    if (!_Destroying && !_RenderRequested)
                    {
                        _RenderCondition.Halt(); // Wait until we get the next Pulse call.
                    }
                }
            }
        }

        private bool DoRender(VideoBuffer videoBuffer)
        {
            // Make sure the Bitmap is allocated and set to the proper size.
            if (_Bitmap == null || _BitmapWidth != videoBuffer.Width || _BitmapHeight != videoBuffer.Height)
            {
                // WriteableBitmap is tied to the UI thread, so it must be created and assigned
                // there.
                if (!DispatchMain(() => 
                {
                    _Bitmap = new WriteableBitmap(videoBuffer.Width, videoBuffer.Height, 96, 96, _Format, null);
                    _BitmapWidth = videoBuffer.Width;
                    _BitmapHeight = videoBuffer.Height;
                    _View.Source = _Bitmap;
                }))
                {
                    return false;
                }
            }

            IntPtr backBuffer = IntPtr.Zero;
            int backBufferStride = 0;
            // The bitmap is locked on the UI thread, but the copy runs on this thread so the UI is
            // not held up. If destruction stops this step after Lock, the bitmap stays locked.
            if (!DispatchMain(() =>
            {
                // Set the mirror transform (if required).
                if (ViewMirror)
                {
                    if (_View.RenderTransform != _MirrorTransform)
                    {
                        _View.RenderTransformOrigin = new Point(0.5, 0.5);
                        _View.RenderTransform = _MirrorTransform;
                    }
                }
                else
                {
                    if (_View.RenderTransform != Transform.Identity)
                    {
                        _View.RenderTransformOrigin = new Point(0.0, 0.0);
                        _View.RenderTransform = Transform.Identity;
                    }
                }
                
                // Prepare the Bitmap for writing.
                _Bitmap.Lock();

                // Copy the contents of the captured buffer into the back buffer of the Bitmap.
                backBuffer = _Bitmap.BackBuffer;
                backBufferStride = _Bitmap.BackBufferStride;
            }))
            {
                return false;
            }

            var dataBuffer = videoBuffer.DataBuffer;
            // Copied row by row, each row limited to the shorter of the source and back buffer
            // strides. For example, a 640x480 Bgr24 frame is 921600 bytes.
            int rows = videoBuffer.Height;
            int sourceStride = videoBuffer.Stride;
            int rowLength = Math.Min(sourceStride, backBufferStride);
            for (int y = 0; y < rows; y++)
            {
                Marshal.Copy(dataBuffer.Data, dataBuffer.Index + y * sourceStride, backBuffer + y * backBufferStride, rowLength);
            }
            
            if (!DispatchMain(() => 
            {
                // Specify the area of the bitmap that changed.
                _Bitmap.AddDirtyRect(new Int32Rect(0, 0, (int)_Bitmap.Width, (int)_Bitmap.Height));
                
                // Release the lock on the Bitmap.
                _Bitmap.Unlock();
            }))
            {
                return false;
            }

            return true;
        }

        private bool DispatchMain(Action0 action) 
        {
            bool completed = false;
            // Invoke with a timeout can return before the action has run, so it is retried every
            // 10 ms until it completes or destruction begins. The return value is false only when
            // destruction stopped it.
            while (!completed && !_Destroying)
            {
                _View.Dispatcher.Invoke(new System.Action(() => 
                {
                    action();
                    completed = true;
                }), TimeSpan.FromMilliseconds(10));
            }
            return completed;
        }
	}
}
