// Stand-in for AForge.Video's MJPEGStream: reads a motion-JPEG stream (any WebRequest URL, such
// as an HTTP multipart/x-mixed-replace feed or a file of JPEGs one after another), cuts out each
// JPEG between its start (FF D8) and end (FF D9) markers and raises it as a bitmap.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;

namespace AForge.Video
{
    public class MJPEGStream : StreamWorker
    {
        public MJPEGStream(string source)
        {
            Source = source;
        }

        public string Source { get; set; }

        public int FramesReceived { get; private set; }

        protected override void WorkerThread(ManualResetEvent stopEvent)
        {
            var request = WebRequest.Create(Source);
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                var frame = new MemoryStream();
                var inFrame = false;
                var previous = -1;
                int current;
                while (!stopEvent.WaitOne(0) && (current = stream.ReadByte()) >= 0)
                {
                    if (!inFrame && previous == 0xFF && current == 0xD8)
                    {
                        inFrame = true;
                        frame.SetLength(0);
                        frame.WriteByte(0xFF);
                    }
                    if (inFrame)
                    {
                        frame.WriteByte((byte)current);
                        if (previous == 0xFF && current == 0xD9 && frame.Length > 4)
                        {
                            inFrame = false;
                            frame.Position = 0;
                            using (var bitmap = new Bitmap(frame))
                            {
                                FramesReceived++;
                                RaiseNewFrame(bitmap);
                            }
                            frame = new MemoryStream();
                            current = -1;
                        }
                    }
                    previous = current;
                }
            }
        }
    }
}
