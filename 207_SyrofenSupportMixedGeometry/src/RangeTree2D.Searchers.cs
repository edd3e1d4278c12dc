/*
 * Managed wrappers let range-tree searches over native objects run from managed code.
 * RangeTree2D.Traverse drives any searcher derived from RangeTree2DSearcherBase. It calls
 * BeforeTraverse once. It then repeats passes of BeforeTraverseSingle, a native traverse of the
 * tree root with the searcher's handler pointer, and AfterTraverseSingle, stopping once
 * AfterTraverseSingle returns true. AfterTraverse runs last, even if a pass throws. Each searcher
 * owns one native searcher object, hands it to Traverse by casting its pointer to the handler
 * type, and releases it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Support.Mixed.Geometry;

namespace Syrofen.Support.Mixed.Geometry
{
	public abstract class RangeTree2DSearcherBase
	{
		/// <summary>
		/// Traverse passes this pointer to the native traverse on every pass; each searcher here
		/// returns its own native searcher cast to the handler type.
		/// </summary>
		internal abstract unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler();

		/// <summary>
		/// Runs once per Traverse call, before any pass; the base version does nothing.
		/// </summary>
		internal virtual void BeforeTraverse( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
		}

		/// <summary>
		/// Runs at the start of every pass, before the native traverse.
		/// </summary>
		internal virtual void BeforeTraverseSingle( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
		}

		/// <summary>
		/// The result decides whether Traverse loops: true ends it, false starts another pass; the
		/// base version returns true, so a searcher that keeps it gets exactly one pass.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal virtual bool AfterTraverseSingle( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
			return true;
		}

		/// <summary>
		/// Traverse calls this from its finally block, so it also runs when a hook or the native
		/// traverse throws.
		/// </summary>
		internal virtual void AfterTraverse( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
		}
	}

	public partial class RangeTree2D : IDisposable
	{
		private unsafe Bentley._dRange2d *m_pBoundingBox;

		/// <summary>
		/// When this root is null, Traverse skips the native call but still runs every hook, and
		/// the loop still ends only when AfterTraverseSingle returns true.
		/// </summary>
		private unsafe Bentley.Geom.XYRangeTreeRoot *m_pXYRangeTree;

		/// <summary>
		/// GetDataVector returns this pointer as is, for internal callers.
		/// </summary>
		private unsafe std.NativeDataVector* m_data;

		private void fReleaseUnmanagedResources()
		{
			fFinalizeImplementation();
		}

		/// <summary>
		/// Example: if AfterTraverseSingle returns false and then true, BeforeTraverseSingle and
		/// the native traverse each run twice, and BeforeTraverse and AfterTraverse each run once.
		/// </summary>
		public unsafe void Traverse( RangeTree2DSearcherBase searcher, IProgressIndicator progress )
		{
			searcher.BeforeTraverse( this, progress );
			try
			{
				do
				{
					searcher.BeforeTraverseSingle( this, progress );
					if( m_pXYRangeTree != null )
					{
						RangeTree2D_Class.traverse( m_pXYRangeTree, searcher.GetXYRangeTreeHandler() );
					}
				} while( !searcher.AfterTraverseSingle( this, progress ) );
			}
			finally
			{
				searcher.AfterTraverse( this, progress );
			}
		}

		internal unsafe std.NativeDataVector* GetDataVector()
		{
			return m_data;
		}

		/// <summary>
		/// The disposing and finalizer paths run the same release.
		/// </summary>
		protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				fFinalizeImplementation();
			}
			else
			{
				fFinalizeImplementation();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			// The release is already done, so the finalizer is skipped.
			GC.SuppressFinalize( this );
		}
	}

	public partial class RangeTree2D : IDisposable
	{
		internal enum GeometryType
		{
			Point = 0,
			Polyline = 1
		}
	}

	public partial class BulkCrossingPolyline2DSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		/// <summary>
		/// Traverse uses this pointer, cast to the handler type, as the native callback target.
		/// </summary>
		private unsafe CPolylineRangeTreeCrossingPolylineSearcher* m_pSearcher;

		private unsafe void Do_Dispose()
		{
			CPolylineRangeTreeCrossingPolylineSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		/// <summary>
		/// Returns the m_result dictionary itself rather than a copy, so the caller sees later
		/// changes to it.
		/// </summary>
		public unsafe IDictionary<int, Syrofen.Support.Support.HmIDCollection> GetCrossingPolylinesFound()
		{
			return m_result;
		}

		private IDictionary<int, bool> m_idsToIgnore;

		private IDictionary<int, Syrofen.Support.Support.HmIDCollection> m_result;

		private ulong m_dataVectorIndex;

		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )m_pSearcher;
		}

		/// <summary>
		/// A null progress is allowed; otherwise the progress task is ended once per Traverse call,
		/// after the last pass.
		/// </summary>
		internal override void AfterTraverse( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
			if( progress != null )
			{
				progress.EndTask();
			}
		}

		private unsafe void fReleaseUnmanagedResources()
		{
			CPolylineRangeTreeCrossingPolylineSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		/// <summary>
		/// Both branches run Dctor on the native searcher and then clear the pointer.
		/// </summary>
		protected virtual unsafe void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				CPolylineRangeTreeCrossingPolylineSearcher_Class.Dctor( m_pSearcher );
				m_pSearcher = null;
			}
			else
			{
				fReleaseUnmanagedResources();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}

	public partial struct GeometryArc3D
	{
		private GeometryPoint3D center;

		private GeometryPoint3D start;

		private GeometryPoint3D end;

		/// <summary>
		/// The three points are stored as given, with no check that start and end lie at the same
		/// distance from the center.
		/// </summary>
		public GeometryArc3D( GeometryPoint3D centerP, GeometryPoint3D startP, GeometryPoint3D endP )
		{
			center = centerP;
			start = startP;
			end = endP;
		}

		public GeometryPoint3D Center
		{
			get
			{
				return center;
			}
			set
			{
				center = value;
			}
		}

		public GeometryPoint3D Start
		{
			get
			{
				return start;
			}
			set
			{
				start = value;
			}
		}

		public GeometryPoint3D End
		{
			get
			{
				return end;
			}
			set
			{
				end = value;
			}
		}
	}

	public partial class ClosestPoint2DToPointSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		/// <summary>
		/// Traverse receives this pointer through GetXYRangeTreeHandler.
		/// </summary>
		private unsafe PointRangeTreeClosestPointSearcher* m_pSearcher;

		private unsafe void fReleaseUnmanagedResources()
		{
			PointRangeTreeClosestPointSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )m_pSearcher;
		}

		private unsafe void fFinalizeImplementation()
		{
			PointRangeTreeClosestPointSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		/// <summary>
		/// Both branches end with the same Dctor call and clear the pointer.
		/// </summary>
		protected virtual unsafe void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				PointRangeTreeClosestPointSearcher_Class.Dctor( m_pSearcher );
				m_pSearcher = null;
			}
			else
			{
				fFinalizeImplementation();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}

	public partial class ClosestPolyline2DToPointSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		/// <summary>
		/// Traverse receives this pointer through GetXYRangeTreeHandler.
		/// </summary>
		private unsafe CPolylineRangeTreeClosestToPointSearcher* m_pSearcher;

		private unsafe void fReleaseUnmanagedResources()
		{
			CPolylineRangeTreeClosestToPointSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		private unsafe void fFinalizeImplementation()
		{
			CPolylineRangeTreeClosestToPointSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )m_pSearcher;
		}

		protected virtual unsafe void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				CPolylineRangeTreeClosestToPointSearcher_Class.Dctor( m_pSearcher );
				m_pSearcher = null;
			}
			else
			{
				fFinalizeImplementation();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}

	public partial class ClosePolylines2DToPolylineSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		/// <summary>
		/// Traverse receives this pointer through GetXYRangeTreeHandler.
		/// </summary>
		private unsafe PolylineRangeTreeClosePolylinesSearcher* m_pSearcher;

		private unsafe void fReleaseUnmanagedResources()
		{
			PolylineRangeTreeClosePolylinesSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )m_pSearcher;
		}

		private unsafe void fFinalizeImplementation()
		{
			PolylineRangeTreeClosePolylinesSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		protected virtual unsafe void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				PolylineRangeTreeClosePolylinesSearcher_Class.Dctor( m_pSearcher );
				m_pSearcher = null;
			}
			else
			{
				fFinalizeImplementation();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}

	public partial class PolygonContainsPointSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		/// <summary>
		/// Stays null until the Searcher getter first creates the native object.
		/// </summary>
		private unsafe CPolylineRangeTreePolygonContainsPointSearcher* m_pSearcher;

		/// <summary>
		/// Runs Dctor and frees the memory only when the pointer is set, then clears it, so a
		/// second call does nothing.
		/// </summary>
		private unsafe void fReleaseUnmanagedResources()
		{
			CPolylineRangeTreePolygonContainsPointSearcher* t = m_pSearcher;
			if( t != null )
			{
				CPolylineRangeTreePolygonContainsPointSearcher* t2;
				t2 = t;
				CPolylineRangeTreePolygonContainsPointSearcher_Class.Dctor( t2 );
				Module1.delete( t2 );
				m_pSearcher = null;
			}
		}

		private unsafe void fFinalizeImplementation()
		{
			CPolylineRangeTreePolygonContainsPointSearcher* t = m_pSearcher;
			if( t != null )
			{
				CPolylineRangeTreePolygonContainsPointSearcher* t2;
				t2 = t;
				CPolylineRangeTreePolygonContainsPointSearcher_Class.Dctor( t2 );
				Module1.delete( t2 );
				m_pSearcher = null;
			}
		}

		/// <summary>
		/// The getter creates the native object lazily: it allocates 112 bytes, the declared size
		/// of the struct, and runs Ctor on them. The flag is set only after Ctor returns, so if
		/// Ctor throws, the finally block frees the raw memory. A null allocation leaves the
		/// pointer null, and the next access tries again.
		/// </summary>
		protected unsafe CPolylineRangeTreePolygonContainsPointSearcher* Searcher
		{
			get
			{
				if( m_pSearcher == null )
				{
					CPolylineRangeTreePolygonContainsPointSearcher* t = ( CPolylineRangeTreePolygonContainsPointSearcher* )Module1.@new( 112uL );
					bool t2 = false;
					CPolylineRangeTreePolygonContainsPointSearcher* ptr2;
					try
					{
						if( t != null )
						{
							ptr2 = CPolylineRangeTreePolygonContainsPointSearcher_Class.Ctor( t );
							t2 = true;
						}
						else
						{
							ptr2 = null;
							t2 = true;
						}
					}
					finally
					{
						if( !t2 )
						{
							Module1.delete( t );
						}
					}
					m_pSearcher = ptr2;
				}
				return m_pSearcher;
			}
		}

		/// <summary>
		/// Goes through Searcher, so the first traversal creates the native object if it does not
		/// exist yet.
		/// </summary>
		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )Searcher;
		}

		/// <summary>
		/// The disposing branch does the same null-checked Dctor and delete as
		/// fFinalizeImplementation.
		/// </summary>
		protected virtual unsafe void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
		{
			if( t )
			{
				CPolylineRangeTreePolygonContainsPointSearcher* t2 = m_pSearcher;
				if( t2 != null )
				{
					CPolylineRangeTreePolygonContainsPointSearcher* t3;
					t3 = t2;
					CPolylineRangeTreePolygonContainsPointSearcher_Class.Dctor( t3 );
					Module1.delete( t3 );
					m_pSearcher = null;
				}
			}
			else
			{
				fFinalizeImplementation();
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}

/// <summary>
/// Managed code handles these structs only through pointers. The Size attribute fixes their byte
/// count, and the single field is never read here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=112)]
[Microsoft.VisualC.MiscellaneousBits(64)]
internal struct CPolylineRangeTreeClosestToPointSearcher
{
	private long m_storage;
}

[StructLayout(LayoutKind.Sequential, Size=80160)]
[Microsoft.VisualC.MiscellaneousBits(64)]
internal struct CPolylineRangeTreeCrossingPolylineSearcher
{
	private long m_storage;
}

[StructLayout(LayoutKind.Sequential, Size=112)]
[Microsoft.VisualC.MiscellaneousBits(64)]
public struct CPolylineRangeTreePolygonContainsPointSearcher
{
	private long m_storage;
}
