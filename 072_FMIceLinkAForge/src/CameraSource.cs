/*
 * Wraps an AForge.NET DirectShow capture device as a BGR video source. GetInputs lists the
 * attached cameras, and DoStart opens one of them. DoStart picks the camera whose moniker matches
 * the current Input, or the first camera if Input is null. It then narrows the camera's capability
 * list by closeness to Config, first by frame size and then by frame rate. Each captured bitmap is
 * copied into a buffer and raised as a VideoFrame. DoStop unhooks the handler and waits for
 * capture to end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FM.IceLink;

namespace FM.IceLink.AForge
{
    /// <summary>
    /// AForge.NET camera source.
    /// </summary>
    public class CameraSource : VideoSource
    {
        /// <summary>
        /// Configuration.
        /// </summary>
        public VideoConfig Config
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null until DoStart runs, and DoStop relies on it having been set.
        /// </summary>
        private global::AForge.Video.DirectShow.VideoCaptureDevice _VideoCaptureDevice;

        /// <summary>
        /// AForge.NET video capture device.
        /// </summary>
        public global::AForge.Video.DirectShow.VideoCaptureDevice VideoCaptureDevice
        {
            get
            {
                return _VideoCaptureDevice;
            }
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="config">Configuration.</param>
        public CameraSource(VideoConfig config)
            : base(VideoFormat.Bgr)
        {
            Config = config;
        }

        /// <summary>
        /// Returns the camera whose moniker equals Input.Id, or null if no camera matches. With no
        /// Input set, it returns the first enumerated camera, or null when none exist.
        /// </summary>
        private global::AForge.Video.DirectShow.FilterInfo GetVideoDevice()
        {
            var deviceList = new global::AForge.Video.DirectShow.FilterInfoCollection(global::AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
            if (deviceList != null)
            {
                var input = Input;
                if (input != null)
                {
                    var index = 0;
                    foreach (global::AForge.Video.DirectShow.FilterInfo camera in deviceList)
                    {
                        if (camera.MonikerString == input.Id)
                        {
                            return camera;
                        }
                        index++;
                    }
                }
                else
                {
                    if (deviceList.Count > 0)
                    {
                        return deviceList[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps every capability tied for the smallest size distance from Config.Width and
        /// Config.Height, dropping the rest.
        /// </summary>
        private List<global::AForge.Video.DirectShow.VideoCapabilities> PareBySize(List<global::AForge.Video.DirectShow.VideoCapabilities> vcs)
        {
            var newVcs = new List<global::AForge.Video.DirectShow.VideoCapabilities>();
            // -1 means no entry has been scored yet, so the first capability always seeds the
            // list. For distances 5, 3, 3, the list holds the first entry, is reset at the second,
            // and ends with the last two.
            int bestDistance = -1;
            foreach (var vc in vcs)
            {
                if (bestDistance < 0)
                {
                    newVcs.Add(vc);
                    bestDistance = GetSizeDistance(vc.FrameSize.Width, vc.FrameSize.Height, Config.Width, Config.Height);
                }
                else
                {
                    var distance = GetSizeDistance(vc.FrameSize.Width, vc.FrameSize.Height, Config.Width, Config.Height);
                    if (distance == bestDistance)
                    {
                        newVcs.Add(vc);
                    }
                    else if (distance < bestDistance)
                    {
                        newVcs = new List<global::AForge.Video.DirectShow.VideoCapabilities>();
                        newVcs.Add(vc);
                        bestDistance = distance;
                    }
                }
            }
            return newVcs;
        }

        /// <summary>
        /// Works the same way as PareBySize but scores by AverageFrameRate against
        /// Config.FrameRate, so ties are kept and a closer rate resets the list.
        /// </summary>
        private List<global::AForge.Video.DirectShow.VideoCapabilities> PareByFrameRate(List<global::AForge.Video.DirectShow.VideoCapabilities> vcs)
        {
            var newVcs = new List<global::AForge.Video.DirectShow.VideoCapabilities>();
            int bestDistance = -1;
            foreach (var vc in vcs)
            {
                if (bestDistance < 0)
                {
                    newVcs.Add(vc);
                    bestDistance = GetFrameRateDistance(vc.AverageFrameRate, Config.FrameRate);
                }
                else
                {
                    var distance = GetFrameRateDistance(vc.AverageFrameRate, Config.FrameRate);
                    if (distance == bestDistance)
                    {
                        newVcs.Add(vc);
                    }
                    else if (distance < bestDistance)
                    {
                        newVcs = new List<global::AForge.Video.DirectShow.VideoCapabilities>();
                        newVcs.Add(vc);
                        bestDistance = distance;
                    }
                }
            }
            return newVcs;
        }

        protected override Future<object> DoStart()
        {
            return Promise<object>.WrapAsync(() => {
                var videoDevice = GetVideoDevice();
                if (videoDevice == null)
                {
                    // Thrown inside the wrapped action, so no device object is created when no
                    // camera is found.
                    throw new Exception("No devices found!");
                }

                _VideoCaptureDevice = new global::AForge.Video.DirectShow.VideoCaptureDevice(videoDevice.MonikerString);

                // Copied into a List so the pare methods can work on it without touching the
                // device's array.
                var vcs = new List<global::AForge.Video.DirectShow.VideoCapabilities>(_VideoCaptureDevice.VideoCapabilities);
                if (vcs.Count > 0)
                {
                    // Size is pared first, so frame rate only breaks ties among the closest sizes.
                    // For a 640x480 30 fps config, if both 640x480 profiles tie on size, a 30 fps
                    // one beats a 15 fps one.
                    vcs = PareBySize(vcs);
                    vcs = PareByFrameRate(vcs);

                    if (Log.IsDebugEnabled) { Log.Debug(string.Format("Found {0} matching video profile(s).", vcs.Count.ToString())); }

                    // Only the first survivor is used. If the device reports no capabilities,
                    // VideoResolution is left at the device's own default.
                    if (vcs.Count > 0)
                    {
                        var vc = vcs[0];
                        if (Log.IsDebugEnabled) { Log.Debug(string.Format("Using ({0} x {1}, {2} fps) video profile.", vc.FrameSize.Width.ToString(), vc.FrameSize.Height.ToString(), vc.AverageFrameRate.ToString())); }

                        _VideoCaptureDevice.VideoResolution = vc;
                    }
                }

                // Input is rewritten to the device actually opened, which matters when Input was
                // null and the first camera was taken.
                Input = new SourceInput(videoDevice.MonikerString, videoDevice.Name);

                // The handler is attached before Start so the earliest frames are not missed.
                _VideoCaptureDevice.NewFrame += VideoCaptureDevice_NewFrame;
                _VideoCaptureDevice.Start();
            });
        }

        private void VideoCaptureDevice_NewFrame(object sender, global::AForge.Video.NewFrameEventArgs e)
        {
            // Runs on whichever thread raises NewFrame and raises its priority once; later frames
            // on the same thread skip the assignment.
            if (System.Threading.Thread.CurrentThread.Priority != System.Threading.ThreadPriority.AboveNormal)
            {
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            }

            var buffer = ImageUtility.BitmapToBuffer(e.Frame);
            // Errors from downstream frame handling are logged rather than passed back into the
            // capture thread. The finally block frees the buffer whether or not RaiseFrame throws.
            try
            {
                RaiseFrame(new VideoFrame(buffer));
            }
            catch (Exception ex)
            {
                Log.Error("AForge.NET camera source could not raise video frame.", ex);
            }
            finally
            {
                buffer.Free();
            }
        }

        protected override Future<object> DoStop()
        {
            return Promise<object>.WrapAsync(() => {
                // Stop is signalled before the handler is removed. WaitForStop then blocks until
                // capture ends, so the returned future completes after the device has stopped.
                _VideoCaptureDevice.SignalToStop();
                _VideoCaptureDevice.NewFrame -= VideoCaptureDevice_NewFrame;
                _VideoCaptureDevice.WaitForStop();
            });
        }

        /// <summary>
        /// Enumerates the cameras fresh on each call and resolves at once, giving an empty array
        /// when no camera is attached. Each entry uses the moniker as its Id, which GetVideoDevice
        /// matches against.
        /// </summary>
        public override Future<SourceInput[]> GetInputs()
        {
            var p = new Promise<SourceInput[]>();
            var inputs = new List<SourceInput>();

            var deviceList = new global::AForge.Video.DirectShow.FilterInfoCollection(global::AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
            foreach (global::AForge.Video.DirectShow.FilterInfo camera in deviceList)
            {
                inputs.Add(new SourceInput(camera.MonikerString, camera.Name));
            }

            p.Resolve(inputs.ToArray());

            return p;
        }

        /// <summary>
        /// The label for this source.
        /// </summary>
        public override string Label
        {
            get
            {
                return "AForge.NET Camera Source";
            }
        }
    }
}
