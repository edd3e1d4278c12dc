/*
 * Records drawing primitives through a native recorder. Each 2D overload supplies a Z of 0.0 and
 * hands off to its 3D counterpart, and each 3D or curved-shape call passes the native pointer and
 * its arguments to a Module1 routine. Every public method first calls CheckIfDisposed, so once
 * IDisposable.Dispose has set the flag, any drawing call throws ObjectDisposedException with a
 * localized message. The recorder pointer and the disposed flag are the state all the methods
 * share.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for DrawingRecorder.
	/// </summary>
	internal partial class DrawingRecorder : IDrawingRecorder, IDisposable
	{
		#region Class Data

    /// <summary>
    /// Native recorder handle passed as the first argument to every Module1 drawing routine in this
    /// class.
    /// </summary>
    private unsafe CDrawingRecorder* m_drawingRecorder;
    /// <summary>
    /// Set by IDisposable.Dispose and read by CheckIfDisposed; once true, drawing calls throw.
    /// </summary>
    private bool    m_disposed;
    #endregion // Class Data


    /// <summary>
    /// Delegates with z = 0.0, so the 2D point (1, 2) is recorded as (1, 2, 0); the 3D overload
    /// checks disposal a second time.
    /// </summary>
    public virtual void DrawPoint(double x, double y)
    {
      CheckIfDisposed();
      DrawPoint(x, y, 0.0);
    }
    /// <summary>
    /// All point calls, 2D or 3D, end up in Module1.DrawPoint3d.
    /// </summary>
    public unsafe void DrawPoint(double x, double y, double z)
    {
      CheckIfDisposed();
      Module1.DrawPoint3d(m_drawingRecorder, x, y, z);
    }

    /// <summary>
    /// Fills z1 and z2 with 0.0, so the segment lies in the z = 0 plane.
    /// </summary>
    public virtual void DrawLine(double x1, double y1, double x2, double y2)
    {
      CheckIfDisposed();
      DrawLine(x1, y1, 0.0, x2, y2, 0.0);
    }
    public unsafe void DrawLine(double x1, double y1, double z1, double x2, double y2, double z2)
    {
      CheckIfDisposed();
      Module1.DrawLine3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2);
    }

    public virtual void DrawPolyline(double[] xValues, double[] yValues)
    {
      CheckIfDisposed();
      // Makes one Z per X value, all zero, so the polyline lies flat at z = 0. The length comes
      // from xValues, so a null xValues throws NullReferenceException here, before anything is
      // recorded.
      double[] zValues = new double[xValues.Length];
      zValues.Initialize();
      DrawPolyline(xValues, yValues, zValues);
    }
    /// <summary>
    /// Same native routine as the plain 3D line, with the width passed as an extra argument.
    /// </summary>
    public unsafe void DrawLine(double x1, double y1, double z1, double x2, double y2, double z2, float width)
    {
      CheckIfDisposed();
      Module1.DrawLine3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2, width);
    }

    /// <summary>
    /// 2D line with width: zeros the Z values and goes through the width-taking 3D overload.
    /// </summary>
    public void DrawLine(double x1, double y1, double x2, double y2, float width)
    {
      CheckIfDisposed();
      DrawLine(x1, y1, 0.0, x2, y2, 0.0, width);
    }

    public virtual void DrawPolylineLoop(double[] xValues, double[] yValues)
    {
      CheckIfDisposed();
      // As in DrawPolyline, every vertex gets Z = 0 and the array is sized from xValues.
      double[] zValues = new double[xValues.Length];
      zValues.Initialize();
      DrawPolylineLoop(xValues, yValues, zValues);
    }

    /// <summary>
    /// Solid triangles go to Module1.DrawTriangles3d; the outline form below uses a different
    /// routine.
    /// </summary>
    public unsafe void DrawSolidTriangle(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
    {
      CheckIfDisposed();
      Module1.DrawTriangles3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2, x3, y3, z3);
    }

    public virtual void DrawSolidTriangle(double x1, double y1, double x2, double y2, double x3, double y3)
    {
      CheckIfDisposed();
      DrawSolidTriangle(x1, y1, 0.0, x2, y2, 0.0, x3, y3, 0.0);
    }

    /// <summary>
    /// Passes the three vertices to Module1.DrawLineLoop3d, so only the edges are recorded.
    /// </summary>
    public unsafe void DrawOutlineTriangle(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
    {
      CheckIfDisposed();
      Module1.DrawLineLoop3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2, x3, y3, z3);
    }

    public virtual void DrawOutlineTriangle(double x1, double y1, double x2, double y2, double x3, double y3)
    {
      CheckIfDisposed();
      DrawOutlineTriangle(x1, y1, 0.0, x2, y2, 0.0, x3, y3, 0.0);
    }

    /// <summary>
    /// Corners go to Module1.DrawQuads3d in the order given, with no check that they form a
    /// rectangle.
    /// </summary>
    public unsafe void DrawSolidRectangle(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, double x4, double y4, double z4)
    {
      CheckIfDisposed();
      Module1.DrawQuads3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2, x3, y3, z3, x4, y4, z4);
    }

    public virtual void DrawSolidRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
    {
      CheckIfDisposed();
      DrawSolidRectangle(x1, y1, 0.0, x2, y2, 0.0, x3, y3, 0.0, x4, y4, 0.0);
    }

    /// <summary>
    /// Outline form of the four-corner shape, sent to Module1.DrawLoop4Points3d in the given order.
    /// </summary>
    public unsafe void DrawOutlineRectangle(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, double x4, double y4, double z4)
    {
      CheckIfDisposed();
      Module1.DrawLoop4Points3d(m_drawingRecorder, x1, y1, z1, x2, y2, z2, x3, y3, z3, x4, y4, z4);
    }

    public virtual void DrawOutlineRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
    {
      CheckIfDisposed();
      DrawOutlineRectangle(x1, y1, 0.0, x2, y2, 0.0, x3, y3, 0.0, x4, y4, 0.0);
    }

    /// <summary>
    /// Circles take only an X and Y centre; radius and numSlices are passed on unchanged.
    /// </summary>
    public virtual unsafe void DrawSolidCircle(double centerX, double centerY, double radius, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawSolidCircle(m_drawingRecorder, centerX, centerY, radius, numSlices);
    }

    public virtual unsafe void DrawOutlineCircle(double centerX, double centerY, double radius, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawOutlineCircle(m_drawingRecorder, centerX, centerY, radius, numSlices);
    }

    /// <summary>
    /// Three-array polygon with drawBorder fixed to false.
    /// </summary>
    public void DrawSolidPolygon(double[] xValues, double[] yValues, double[] zValues)
    {
      CheckIfDisposed();
      DrawSolidPolygon(xValues, yValues, zValues, false);
    }

    /// <summary>
    /// The attribute marks the bool to be marshalled as one byte. Z is zero for every vertex, and
    /// the array is sized from xValues.
    /// </summary>
    public virtual void DrawSolidPolygon(double[] xValues, double[] yValues, [MarshalAs(UnmanagedType.U1)] bool drawBorder)
    {
      CheckIfDisposed();
      double[] zValues = new double[xValues.Length];
      zValues.Initialize();
      DrawSolidPolygon(xValues, yValues, zValues, drawBorder);
    }

    /// <summary>
    /// Same as the drawBorder overload with drawBorder = false.
    /// </summary>
    public virtual void DrawSolidPolygon(double[] xValues, double[] yValues)
    {
      CheckIfDisposed();
      double[] zValues = new double[xValues.Length];
      zValues.Initialize();
      DrawSolidPolygon(xValues, yValues, zValues, false);
    }

    /// <summary>
    /// Start and sweep angles are passed on unchanged, in radians.
    /// </summary>
    public virtual unsafe void DrawOutlinePartialCircle(double centerX, double centerY, double radius, double startAngleInRadians, double sweepAngleInRadians, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawOutlinePartialCircle(m_drawingRecorder, centerX, centerY, radius, startAngleInRadians, sweepAngleInRadians, numSlices);
    }

    public virtual unsafe void DrawSolidPartialCircle(double centerX, double centerY, double radius, double startAngleInRadians, double sweepAngleInRadians, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawSolidPartialCircle(m_drawingRecorder, centerX, centerY, radius, startAngleInRadians, sweepAngleInRadians, numSlices);
    }

    /// <summary>
    /// Outer and inner radii are passed as given, with no check on which is larger.
    /// </summary>
    public virtual unsafe void DrawSolidRing(double centerX, double centerY, double outerRadius, double innerRadius, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawSolidRing(m_drawingRecorder, centerX, centerY, outerRadius, innerRadius, numSlices);
    }

    /// <summary>
    /// Horizontal and vertical radii are passed separately, so equal radii describe a circle.
    /// </summary>
    public virtual unsafe void DrawSolidEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawSolidEllipse(m_drawingRecorder, centerX, centerY, horizontalRadius, verticalRadius, numSlices);
    }

    public virtual unsafe void DrawOutlineEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawOutlineEllipse(m_drawingRecorder, centerX, centerY, horizontalRadius, verticalRadius, numSlices);
    }

    public virtual unsafe void DrawSolidPartialEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawSolidPartialEllipse(m_drawingRecorder, centerX, centerY, horizontalRadius, verticalRadius, startAngleInRadians, sweepAngleInRadians, numSlices);
    }

    public virtual unsafe void DrawOutlinePartialEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, int numSlices)
    {
      CheckIfDisposed();
      Module1.DrawOutlinePartialEllipse(m_drawingRecorder, centerX, centerY, horizontalRadius, verticalRadius, startAngleInRadians, sweepAngleInRadians, numSlices);
    }


    #region Disposal

    /// <summary>
    /// Explicit implementation, so it is reachable only through an IDisposable reference. It only
    /// sets the flag, after which every drawing method throws.
    /// </summary>
    void IDisposable.Dispose()
    {
      m_disposed = true;
    }

    /// <summary>
    /// The exception message is looked up by key through TextManagerCPP.TextManagerValue when the
    /// throw happens.
    /// </summary>
    private void CheckIfDisposed()
    {
      if (m_disposed)
        throw new ObjectDisposedException(
          TextManagerCPP.TextManagerValue("hgo.error.InstanceOfIDrawingRecorderHasBeenDisposed"));
    }

    /// <summary>
    /// Only suppresses finalization; it does not set m_disposed, so drawing calls still pass
    /// CheckIfDisposed afterwards.
    /// </summary>
    public void DisposeRecorder()
    {
      GC.SuppressFinalize(this);
    }
    #endregion // #Disposal

  }
}
