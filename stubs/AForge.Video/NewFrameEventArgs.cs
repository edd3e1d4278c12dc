// Stand-in for AForge.Video's frame event: the bitmap a video stream has just produced, valid for
// the handler's call only.
using System;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }
}
