/*
 * Wraps a native crossing-polyline searcher so that a RangeTree2D traversal can report whether a
 * crossing exists. The native object is given to Traverse as its handler, HasIntersections reads
 * back a flag, and Dispose releases the native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Support.Mixed.Geometry;

namespace Syrofen.Support.Mixed.Geometry
{
	public partial class SimpleCrossingPolyline2DSearcher : Syrofen.Support.Mixed.Geometry.RangeTree2DSearcherBase, IDisposable
	{
		private IDictionary<int, bool> m_idsToIgnore;

		/// <summary>
		/// HasIntersections returns this flag unchanged.
		/// </summary>
		private bool m_hasIntersection;

		private unsafe CPolylineRangeTreeCrossingPolylineSearcher* m_pSearcher;

		private unsafe void fReleaseUnmanagedResources()
		{
			CPolylineRangeTreeCrossingPolylineSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasIntersections()
		{
			return m_hasIntersection;
		}

		private unsafe void fFinalizeImplementation()
		{
			CPolylineRangeTreeCrossingPolylineSearcher_Class.Dctor( m_pSearcher );
			m_pSearcher = null;
		}

		private ulong m_dataVectorIndex;

		internal override unsafe Bentley.Geom.XYRangeTreeHandler *GetXYRangeTreeHandler()
		{
			return ( Bentley.Geom.XYRangeTreeHandler* )m_pSearcher;
		}

		/// <summary>
		/// A null progress is allowed; otherwise the task is ended once, after the last pass.
		/// </summary>
		internal override void AfterTraverse( Syrofen.Support.Mixed.Geometry.RangeTree2D rangeTree, IProgressIndicator progress )
		{
			if( progress != null )
			{
				progress.EndTask();
			}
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
