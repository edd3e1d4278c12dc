// The OpenGL device's own contracts and GL enumerations that its files use.
// Enumeration values are the OpenGL constants the native half passes to GL.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Adds no members, so any IDevice implementation satisfies it once it declares the interface.
    /// </summary>
    public interface IGLDevice : IDevice
    {
    }

    public interface IGLDeviceStatistics
    {
        string GLVersion { get; }
        string[] GLExtensions { get; }
        string GLUVersion { get; }
        string[] GLUExtensions { get; }
    }

    public interface IFeedback
    {
        void SetFeedbackBuffer(int size, FeedbackType type);
        void BeginFeedback();
        int EndFeedback();
        void WriteFeedbackBuffer(string fileName, IntPtr hDC, FeedbackType type);
        void ReleaseFeedbackBuffer();
    }

    /// <summary>
    /// The uint base matches the uint parameters of the native calls, so a member casts across
    /// without change.
    /// </summary>
    public enum FeedbackType : uint
    {
        Tri = 0x0601,
    }

    public interface IFramebufferManager
    {
        IntPtr ReadPixels(int x, int y, int width, int height, ReadPixelsFormat format, ReadPixelsType type);
    }

    public enum ReadPixelsFormat : uint
    {
        Rgb = 0x1907,
    }

    public enum ReadPixelsType : uint
    {
        UnsignedByte = 0x1401,
    }

    public interface IImageDrawingHelper
    {
        bool CopyToClipboard(Metafile metafile, IntPtr windowHandle);
        bool CopyToClipboard(Bitmap bitmap, IntPtr windowHandle);
        void DrawTo(Metafile metafile, IFeedback feedback, FeedbackType type, IViewport viewport);
    }

    public interface IPrinterHelper
    {
    }

    public interface IDrawableNode
    {
    }

    /// <summary>
    /// Image is the only member and, as the first, has value 0, so default(DrawableNodeType) is
    /// Image.
    /// </summary>
    public enum DrawableNodeType
    {
        Image,
    }

    /// <summary>
    /// No members, so every NodeType value comes from a cast or from default.
    /// </summary>
    public enum NodeType
    {
    }

    public interface IImageNode
    {
    }

    /// <summary>
    /// Declares no members, so only default(PixelFormat), which is 0, or an explicit cast yields a
    /// value. Inside this namespace the name resolves to this enum rather than
    /// System.Drawing.Imaging.PixelFormat, because the namespace's own types are found before
    /// imported ones.
    /// </summary>
    public enum PixelFormat : uint
    {
    }

    public enum WrapStyle : uint
    {
        Clamp = 0x2900,
    }

    public enum EnvironmentMode : uint
    {
        Replace = 0x1E01,
    }

    public interface IExtension
    {
    }

    public interface IExtensionManager
    {
    }

    public interface IARBTextureCompression : IExtension
    {
    }

    public interface IARBFramebufferObject : IExtension
    {
    }

    public interface IEXTTextureCompressionS3TC : IExtension
    {
    }

    public interface INVTextureCompressionVTC : IExtension
    {
    }
}
