/*
 * Keeps an ordered collection of distinct items by pairing a List with a Dictionary whose keys
 * mirror the list's contents. The list holds order and serves indexing, enumeration, sorting and
 * reversal, while the dictionary answers membership. Every member that adds or removes items
 * updates both stores together, so the two always hold the same set, and adding an item already
 * present is silently ignored. The generic IList<TData> and the non-generic IList members share
 * the same checks, with the non-generic ones rejecting values that are not TData. A companion
 * debugger proxy class shows the items as a flat array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syrofen.Support.Support
{
	[DebuggerDisplay( "Count = {Count}" )]
	[DebuggerTypeProxy( typeof( ListSetProxy<> ) )]
	public class ListSet<TData> : IList<TData>, IList
	{
		#region Properties

		/// <summary>
		/// Exposed to subclasses; changing one store without the other breaks the rule that the
		/// dictionary's keys equal the list's items.
		/// </summary>
		protected List<TData> DataList
		{
			get { return m_dataList; }
		}

		/// <summary>
		/// Only the keys matter; every stored value is null, so the dictionary acts purely as a
		/// hash set for constant-time lookups.
		/// </summary>
		protected Dictionary<TData, object> DataDictionary
		{
			get { return m_dataDictionary; }
		}

		#endregion Properties

		#region Constructors

		public ListSet()
			: base()
		{
			m_dataList = new List<TData>();
			m_dataDictionary = new Dictionary<TData, object>();
		}

		/// <summary>
		/// Pre-sizes both stores to the same capacity, since they always hold the same number of
		/// items.
		/// </summary>
		public ListSet( int capacity )
			: base()
		{
			m_dataList = new List<TData>( capacity );
			m_dataDictionary = new Dictionary<TData, object>( capacity );
		}

		/// <summary>
		/// Chains to the parameterless constructor first so both stores exist before AddRange fills
		/// them; a repeated element in the collection keeps only its first occurrence.
		/// </summary>
		public ListSet( IEnumerable collection )
			: this()
		{
			AddRange( collection );
		}

		#endregion Constructors

		#region IList<TData> Members

		public int Count
		{
			get { return DataList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public TData this[ int index ]
		{
			get
			{
				return DataList[ index ];
			}
			// When the value is already anywhere in the set, even at this same index, the
			// assignment is ignored. Otherwise the old item leaves the dictionary before the new
			// one enters. For example, [a, b] with this[0] = b stays [a, b], while this[0] = c
			// gives [c, b].
			set
			{
				if( !DataDictionary.ContainsKey( value ) )
				{
					TData existingData = DataList[ index ];
					DataDictionary.Remove( existingData );
					DataList[ index ] = value;
					DataDictionary.Add( value, null );
				}
			}
		}

		public IEnumerator<TData> GetEnumerator()
		{
			return DataList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Checks the dictionary first, so an item already present keeps its original position and
		/// the duplicate key never reaches Dictionary.Add.
		/// </summary>
		public void Add( TData item )
		{
			if( !DataDictionary.ContainsKey( item ) )
			{
				DataList.Add( item );
				DataDictionary.Add( item, null );
			}
		}

		public void Clear()
		{
			DataList.Clear();
			DataDictionary.Clear();
		}

		/// <summary>
		/// Answered by the dictionary in constant time, unlike IndexOf, which scans the list.
		/// </summary>
		public bool Contains( TData item )
		{
			return DataDictionary.ContainsKey( item );
		}

		public void CopyTo( TData[] array, int arrayIndex )
		{
			DataList.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// The dictionary entry is dropped only when the list actually held the item, so a missing
		/// item returns false and leaves both stores untouched.
		/// </summary>
		public bool Remove( TData item )
		{
			bool wasRemoved = DataList.Remove( item );
			if( wasRemoved == true )
			{
				DataDictionary.Remove( item );
			}

			return wasRemoved;
		}

		public int IndexOf( TData item )
		{
			return DataList.IndexOf( item );
		}

		public void Insert( int index, TData item )
		{
			if( !DataDictionary.ContainsKey( item ) )
			{
				DataList.Insert( index, item );
				DataDictionary.Add( item, null );
			}
		}

		/// <summary>
		/// Reads the item before removing it from the list, because the dictionary is keyed by
		/// value, not by position.
		/// </summary>
		public void RemoveAt( int index )
		{
			TData item = DataList[ index ];
			DataList.RemoveAt( index );
			DataDictionary.Remove( item );
		}

		#endregion IList<TData> Members

		#region IList Members

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return m_syncRoot; }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// The setter casts and delegates to the typed indexer, so the same duplicate rule applies;
		/// a value that is not TData, including null, throws ArgumentException.
		/// </summary>
		object IList.this[ int index ]
		{
			get
			{
				return DataList[ index ];
			}
			set
			{
				if( !( value is TData ) )
				{
					throw new System.ArgumentException( "ListSet.this[] called with an argument of the wrong type.", "value" );
				}
				this[ index ] = ( TData )value;
			}
		}

		/// <summary>
		/// Returns the new item's index, which is the list count before the append, or -1 when the
		/// item was already present and nothing was added.
		/// </summary>
		int IList.Add( object item )
		{
			if( !( item is TData ) )
			{
				throw new System.ArgumentException( "ListSet.Add() called with an argument of the wrong type.", "item" );
			}

			int index = -1;
			if( !DataDictionary.ContainsKey( ( TData )item ) )
			{
				index = DataList.Count;
				DataList.Add( ( TData )item );
				DataDictionary.Add( ( TData )item, null );
			}

			return index;
		}

		bool IList.Contains( object item )
		{
			if( !( item is TData ) )
			{
				throw new System.ArgumentException( "ListSet.Contains() called with an argument of the wrong type.", "item" );
			}
			return this.Contains( ( TData )item );
		}

		/// <summary>
		/// Accepts only a TData[] array; any other Array type, even one able to hold the items,
		/// throws ArgumentException.
		/// </summary>
		void ICollection.CopyTo( Array array, int index )
		{
			if( !( array is TData[] ) )
			{
				throw new System.ArgumentException( "ListSet.CopyTo() called with an argument of the wrong type.", "array" );
			}
			CopyTo( ( TData[] )array, index );
		}

		void IList.Remove( object item )
		{
			if( !( item is TData ) )
			{
				throw new System.ArgumentException( "ListSet.Remove() called with an argument of the wrong type.", "item" );
			}
			this.Remove( ( TData )item );
		}

		int IList.IndexOf( object item )
		{
			if( !( item is TData ) )
			{
				throw new System.ArgumentException( "ListSet.IndexOf() called with an argument of the wrong type.", "item" );
			}
			return this.IndexOf( ( TData )item );
		}

		void IList.Insert( int index, object item )
		{
			if( !( item is TData ) )
			{
				throw new System.ArgumentException( "ListSet.Insert() called with an argument of the wrong type.", "item" );
			}
			this.Insert( index, ( TData )item );
		}

		#endregion IList Members

		#region ListSet Interface

		/// <summary> ListSet specific method. </summary> 
		public TData[] ToArray()
		{
			return DataList.ToArray();
		}

		/// <summary>
		/// Typed sequences go straight through Add. Untyped ones go item by item through the
		/// non-generic Add, so an element that is not TData throws partway and leaves the earlier
		/// elements added.
		/// </summary>
		public void AddRange( IEnumerable items )
		{
			if( items is IEnumerable<TData> )
			{
				foreach( TData item in ( IEnumerable<TData> )items )
				{
					this.Add( item );
				}
			}
			else
			{
				foreach( object item in items )
				{
					( ( IList )this ).Add( item );
				}
			}
		}

		/// <summary>
		/// Sorting and reversing only reorder the list; membership is unchanged, so the dictionary
		/// needs no update.
		/// </summary>
		public void Sort()
		{
			DataList.Sort();
		}

		public void Sort( IComparer<TData> comparer )
		{
			DataList.Sort( comparer );
		}

		public void Sort( int index, int count, IComparer<TData> comparer )
		{
			DataList.Sort( index, count, comparer );
		}

		public void Sort( Comparison<TData> comparison )
		{
			DataList.Sort( comparison );
		}

		public void Reverse()
		{
			DataList.Reverse();
		}

		public void Reverse( int index, int count )
		{
			DataList.Reverse( index, count );
		}

		#endregion ListSet Interface

		#region Members

		private object m_syncRoot = new object();
		private List<TData> m_dataList;
		private Dictionary<TData, object> m_dataDictionary;

		#endregion Members
	}

	#region Diagnostics Support

	/// <summary>
	/// Gives the debugger a snapshot of the items in list order, and RootHidden shows them directly
	/// as children instead of under a Data node.
	/// </summary>
	internal class ListSetProxy<TData>
	{
		private readonly ListSet<TData> m_source;

		public ListSetProxy( ListSet<TData> source )
		{
			m_source = source;
		}

		[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
		public TData[] Data
		{
			get
			{
				TData[] items = new TData[ m_source.Count ];
				for( int i = 0; i < m_source.Count; i++ )
				{
					items[ i ] = m_source[ i ];
				}
				return items;
			}
		}
	}

	#endregion Diagnostics Support
}
