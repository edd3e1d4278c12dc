/*
 * Legend drawing commands are handled twice: each override first runs the base implementation,
 * then repeats the same call on native primitive-drawing or display-list objects held as raw
 * pointers. Drawing ids double as display list ids, and view locking and clipping are toggled in
 * pairs on both sides.
 */
using System;
using System.Drawing;
using System.Reflection;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// LegendDrawingHelper draws legends through the display list manager
	/// and the primitive drawing of the device.
	/// </summary>
	internal partial class LegendDrawingHelper : LegendDrawingHelperBase
	{
		#region Members

		unsafe private CDisplayListManager* m_displayListManager = null;
		unsafe private CPrimitiveDrawing* m_primitiveDrawing = null;
		unsafe private CLegendDrawingHelper* m_legendDrawingHelper = null;

		private FontManager m_fontManager;

		private IFontInfo m_fontInfo;
		private uint m_nextId;

		#endregion Members

		#region LegendDrawingHelperOpenGL overrides

		/// <summary>
		/// The drawing id is passed unchanged as the display list id, so both sides must use the
		/// same numbering.
		/// </summary>
		public override unsafe void DeleteDrawing( uint drawingId )
		{
			base.DeleteDrawing( drawingId );
			NativeMethods.DeleteDisplayList( m_displayListManager, drawingId );
		}

		public override unsafe void SetElementBaseSize( double width, double height )
		{
			base.SetElementBaseSize( width, height );
			NativeMethods.CPrimitiveDrawing_SetTransformBaseSize( m_primitiveDrawing,
				width, height );
		}

		public override unsafe void SetDeviceClippingRegion( Rectangle region )
		{
			base.SetDeviceClippingRegion( region );
			// The native call takes edges, not a size: Rectangle(10, 20, 30, 40) is passed as left
			// 10, right 40, top 20, bottom 60.
			NativeMethods.CPrimitiveDrawing_SetDeviceClippingRegion( m_primitiveDrawing,
				region.Left, region.Right, region.Top, region.Bottom );
		}

		public override unsafe void SetDeviceToWorldRatio( double ratioX, double ratioY )
		{
			base.SetDeviceToWorldRatio( ratioX, ratioY );
			NativeMethods.CPrimitiveDrawing_SetDeviceToWorldRatio( m_primitiveDrawing,
				ratioX, ratioY );
		}

		public override unsafe void EnableClipping()
		{
			base.EnableClipping();
			NativeMethods.CPrimitiveDrawing_EnableClipping( m_primitiveDrawing );
		}

		public override unsafe void DisableClipping()
		{
			base.DisableClipping();
			NativeMethods.CPrimitiveDrawing_DisableClipping( m_primitiveDrawing );
		}

		/// <summary>
		/// Pair each LockView with an UnlockView so the native view state matches the base state.
		/// </summary>
		public override unsafe void LockView()
		{
			base.LockView();
			NativeMethods.CPrimitiveDrawing_LockView( m_primitiveDrawing );
		}

		public override unsafe void UnlockView()
		{
			base.UnlockView();
			NativeMethods.CPrimitiveDrawing_UnlockView( m_primitiveDrawing );
		}

		#endregion LegendDrawingHelperOpenGL overrides

		#region Methods

		/// <summary>
		/// Gets the next unique id for a drawing.
		/// </summary>
		/// <returns>unique id for a drawing</returns>
		private uint GetNextID()
		{
			// Pre-increment means the first id handed out is 1, so 0 is not issued at the start.
			m_nextId++;
			return this.m_nextId;
		}

		/// <summary>
		/// Suppresses finalization and runs the finalizer immediately.
		/// </summary>
		public void ReleaseUnmanagedLegendHelper()
		{
			// Finalization is suppressed first so the GC does not run the finalizer again. The
			// reflected call on Object.Finalize dispatches virtually, so this class's own
			// finalizer runs now.
			GC.SuppressFinalize( this );
			typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic )
				.Invoke( this, null );
		}

		#endregion Methods
	}
}
