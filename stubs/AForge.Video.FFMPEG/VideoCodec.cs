// Stand-in for AForge.Video.FFMPEG (FFmpeg video files), which no registry serves: only the
// uncompressed codec that the program writes is supported.
namespace AForge.Video.FFMPEG
{
    public enum VideoCodec
    {
        Default = -1,
        Raw = 0
    }
}
