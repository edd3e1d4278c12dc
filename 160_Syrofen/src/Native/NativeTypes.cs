// Stand-in for the native (C++) half of the OpenGL device: the native classes, the Windows
// and CRT records and the handle slots that the managed half only holds pointers to. The OpenGL
// renderer itself is not part of this machine, so these records carry no state of their own.
using System.Runtime.InteropServices;

/// <summary>
/// Has no fields, and Size = 1 fixes its unmanaged size at one byte, so sizeof(CCamera) is 1 and a
/// CCamera* advances one byte per increment. The other one-byte records in this file follow the
/// same rule.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CCamera
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CColorStateManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CCoordinateHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CDeviceStatistics
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CDisplayListManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CDrawingRecorder
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CFeedback
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CFontInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CFontManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CFragmentTests
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CFramebufferManager
{
}

/// <summary>
/// CGLDevice carries no state, so nothing can be read or changed through a CGLDevice*;
/// DestroyGlDevice takes one but leaves it alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CGLDevice
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CLineDetails
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CPointDetails
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CPolygonDetails
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CPolygonTesselator
{
}

/// <summary>
/// CPrimitiveDrawing is the pointer type most native entry points take. Because it is empty, no
/// call can read drawing state through it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CPrimitiveDrawing
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CPrinterHelper
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CTextureManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CTransform
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct CViewport
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct GLUtesselator
{
}

/// <summary>
/// The H…__ records give each Windows handle kind its own pointer type, so an HWND__* can't be
/// passed where an HFONT__* is expected without an explicit cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HBITMAP__
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HENHMETAFILE__
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HFONT__
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HGLRC__
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct _GLYPHMETRICSFLOAT
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct _stat64
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct tagBITMAPINFO
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct tagPIXELFORMATDESCRIPTOR
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct tagPOINT
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct tagRECT
{
}

/// <summary>
/// Holds a GCHandle as a 64-bit value in its first eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct GcHandleSlot
{
}

/// <summary>
/// Size = 8 makes room for one 64-bit value with no named field, so those bytes can be reached only
/// by reinterpreting a pointer to the record. The two handle records below share this layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct TraceHelperHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ArbTextureCompressionHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct FramebufferObjectHandle
{
}

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Unlike its neighbours, this record sits in Syrofen.GraphicsLibrary.OpenGL, so code outside
    /// that namespace must qualify or import it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct CLegendDrawingHelper
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct _EXCEPTION_POINTERS
{
}
