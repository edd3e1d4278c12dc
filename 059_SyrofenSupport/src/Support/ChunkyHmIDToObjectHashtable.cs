/*
 * Keeps int-keyed objects spread over an array of HmIDToObjectHashtable chunks, each one created
 * only when a key first lands in its slot. The first key that is added or set fixes minKey.
 * GetDictionaryIndex then maps keys linearly across the range minKey to minKey + capacity onto the
 * chunk slots. Add, the indexer, ContainsKey and Remove all go through that mapping. Count,
 * ContainsValue, Clone and the enumerator walk the whole chunk array and skip null slots.
 */
using System;
namespace Syrofen.Support.Support
	{
		[System.Diagnostics.DebuggerDisplay("Count = {Count}")]
        [System.Diagnostics.DebuggerTypeProxy(typeof(ChunkyHmIDToObjectHashtableProxy))]
        public class ChunkyHmIDToObjectHashtable : HmIDToObjectHashtable
		{
			/// <summary>
			/// Serves three roles: the minimum capacity, the divisor that sets the chunk count, and
			/// the initial size of every chunk.
			/// </summary>
			public static readonly int LargeObjectHeapItemsThreshold = 1000;
            /// <summary>
            /// Static, so it is shared by all instances; when true, GetDictionaryIndex uses the
            /// percentage-based formula instead of the long-arithmetic one.
            /// </summary>
            private static bool m_disableChangelist152733 = false;
			private const int MINKEYINITIALVALUE = 0;

			private class ChunkyHmIDToObjectEnumerator : IHmIDToObjectDictionaryEnumerator
			{
				/// <summary>
				/// Starts at 0 with currentEnumerator null; the first MoveNext locates the first
				/// non-null chunk.
				/// </summary>
				int                           currentDictionaryIndex;
				IHmIDToObjectDictionaryEnumerator currentEnumerator;
				ChunkyHmIDToObjectHashtable hashtable;


				internal ChunkyHmIDToObjectEnumerator( ChunkyHmIDToObjectHashtable hashtable )
				{
					this.hashtable = hashtable;
				}

				#region IHmIDToObjectDictionaryEnumerator Members

				public int Int32Key
				{
					get
					{
						return currentEnumerator.Int32Key;
					}
				}

				#endregion

				#region IDictionaryEnumerator Members

				public System.Object Key
				{
					get { return Int32Key; }
				}

				public System.Object Value
				{
					get { return currentEnumerator.Value; }
				}

				public System.Collections.DictionaryEntry Entry
				{
					get { return currentEnumerator.Entry; }
				}

				#endregion

				#region IEnumerator Members

				public void Reset()
				{
					currentDictionaryIndex = 0;
					currentEnumerator = null;
				}

				public System.Object Current
				{
					get { return currentEnumerator.Current; }
				}

				public bool MoveNext()
				{
					// A table whose slots are all null yields no elements here.
					if( currentEnumerator == null && !RefreshEnumerator() )
						return false;

					bool ret = currentEnumerator.MoveNext();

					if( ret == false )
					{
						// Once the current chunk is exhausted, the index advances and
						// RefreshEnumerator may skip further null slots. The loop then resumes
						// after whichever chunk it landed on and returns true at the first chunk
						// that has an element.
						while( ++currentDictionaryIndex < hashtable.dictionaries.Length )
						{
							if( !RefreshEnumerator() )
								return false;

							if( currentEnumerator.MoveNext() )
								return true;
						}
						return false;	//this is the end
					}

					return ret;
				}
			

				/// <summary>
				/// Scans forward from currentDictionaryIndex to the first non-null slot and takes
				/// that chunk's enumerator. It returns false once the index passes the end, and in
				/// that case currentEnumerator keeps its previous value.
				/// </summary>
				private bool RefreshEnumerator()
				{
					while( currentDictionaryIndex < hashtable.dictionaries.Length )
					{
						IHmIDToObjectDictionary dictionary = hashtable.dictionaries[currentDictionaryIndex];
						if( dictionary != null )
						{
							currentEnumerator = dictionary.GetEnumerator();
							break;
						}
						++currentDictionaryIndex;
					}
					return currentDictionaryIndex < hashtable.dictionaries.Length;
				}
			
				#endregion
			}
			

			internal class ChunkyHmIDToObjectHashtableProxy
			{
				private readonly ChunkyHmIDToObjectHashtable m_source;

				public ChunkyHmIDToObjectHashtableProxy( ChunkyHmIDToObjectHashtable source )
				{
					m_source = source;
				}

				[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
				public GenericPair<int,object>[] Data
				{
					get
					{
						// Sized from Count, which sums the chunk counts, and filled in enumeration
						// order: chunk by chunk, in array order.
						GenericPair<int,object>[] pp = new GenericPair<int,object>[ m_source.Count ];
						int i = 0;
						foreach( System.Collections.DictionaryEntry p in m_source )
						{
							pp[i] = new GenericPair<int,object>( (int)(p.Key), p.Value );
							++i;
						}
						return pp;
					}
				}
			}
			
			#region IHmIDToObjectDictionary Members
			private IHmIDToObjectDictionary[] dictionaries;
			private int minKey;
			private bool minKeySet;
			private int capacity;

			/// <summary>
			/// Capacity never drops below the threshold. For example, 5000 gives 5 chunks, and 200
			/// becomes 1000, which gives 1 chunk.
			/// </summary>
			public ChunkyHmIDToObjectHashtable( int capacity ) : base( MINKEYINITIALVALUE )
			{
				this.capacity = Math.Max( LargeObjectHeapItemsThreshold, capacity );
				PreSize();
			}

			public static bool DisableChangelist152733
			{
				set { m_disableChangelist152733 = value; }
			}

			/// <summary>
			/// Used only by Clone; the supplied array is taken as-is, without PreSize.
			/// </summary>
			private ChunkyHmIDToObjectHashtable( IHmIDToObjectDictionary[] dictionaries
											   , int capacity )
							: base( MINKEYINITIALVALUE )	
			{
				this.capacity = capacity;
				this.dictionaries = dictionaries;
			}

			public override void Add(System.Object key, System.Object value)
			{
				Add( (int)key, value );
			}

			public override void Add( int key, object value )
			{
				// minKey is fixed by the first key and never moves afterwards, even if that key is
				// removed. Later smaller keys all fall into chunk 0.
				if( !minKeySet )
				{
					minKey = key;
					minKeySet = true;
				}
				int dictionaryIndex = GetDictionaryIndex( key );
				var dictionary = dictionaries[dictionaryIndex];
				if( dictionary == null )
				{
					dictionary = dictionaries[dictionaryIndex] = new HmIDToObjectHashtable( LargeObjectHeapItemsThreshold );
				}
				dictionary.Add( key, value );
			}

			public override bool ContainsKey( int key )
			{
				int dictionaryIndex = GetDictionaryIndex( key );
				var dictionary = dictionaries[dictionaryIndex];
				if( dictionary == null )
				{
					return false;
				}
				return dictionary.Contains( key );
			}

			public override bool ContainsKey( object key )
			{
				return ContainsKey( (int)key );
			}

			public override bool ContainsValue(System.Object value)
			{
				for( var i = 0; i < dictionaries.Length; i++ )
				{
					// Each chunk is cast to the concrete hashtable to reach ContainsValue, so this
					// scans every existing chunk.
					if( dictionaries[i] != null && ((HmIDToObjectHashtable)(object)dictionaries[i]).ContainsValue( value ) )
					{
						return true;
					}
				}
				return false;
			}



			public override Object Clone()
			{
				// Each chunk is cloned separately, and minKey and minKeySet are copied so every
				// key maps to the same slot in the clone.
				var dictionaryClones = new IHmIDToObjectDictionary[dictionaries.Length];
				for( var i = 0; i < dictionaries.Length; i++ )
				{
					if( dictionaries[i] != null )
					{
						dictionaryClones[i] = (IHmIDToObjectDictionary)( (ICloneable)dictionaries[i] ).Clone();
					}
				}

				var clone = new ChunkyHmIDToObjectHashtable( dictionaryClones, capacity );
				clone.minKey = minKey;
				clone.minKeySet = minKeySet;
				return clone;
			}

			public override void Remove( int key )
			{
				int dictionaryIndex = GetDictionaryIndex( key );
				var dictionary = dictionaries[dictionaryIndex];
				if( dictionary != null )
				{
					dictionary.Remove( key );
				}
			}

			public override void Remove(object key)
			{
				Remove( (int)key );
			}

			public override IHmIDToObjectDictionaryEnumerator GetEnumerator()
			{
				return new ChunkyHmIDToObjectEnumerator( this );
			}

			public override System.Int32 Count
			{
				get 
				{
					// Recomputed on every call by summing all non-null chunks.
					var total = 0;

					for( var i = 0; i < dictionaries.Length; i++ )
					{
						var dictionary = dictionaries[i];
						if( dictionary != null )
						{
							total += dictionary.Count;
						}
					}
						
					return total;
				}


			}

			public override object this[object key]
			{
				get
				{
					return this[(int)key];
				}

				set
				{
					this[(int)key] = value;
				}

			}

			public override object this[int key]
			{
				get
				{
					var dictionaryIndex = GetDictionaryIndex( key );
					var dictionary = dictionaries[dictionaryIndex];
					if( dictionary == null )
					{
						// A key whose chunk was never created reads as null, and no chunk is
						// created.
						return null;
					}

					return dictionary[key];
				}
				set
				{
					if( !minKeySet )
					{
						minKey = key;
						minKeySet = true;
					}

					var dictionaryIndex = GetDictionaryIndex( key );
					var dictionary = dictionaries[dictionaryIndex];
					if( dictionary == null )
					{
						dictionary = dictionaries[dictionaryIndex] = new HmIDToObjectHashtable( LargeObjectHeapItemsThreshold );
					}

					dictionary[key] = value;
				}
			}

			/// <summary>
			/// Worked example with minKey 100, capacity 5000 and 5 chunks. Key 2600 gives
			/// 4*2500/5000 = 2, key 5100 gives 4. Keys above 5100 go to chunk 4 and keys below 100
			/// go to chunk 0. With a single chunk, Length-1 is 0, so every key maps to 0.
			/// </summary>
			private int GetDictionaryIndex( int key )
			{
				if( key < minKey )
				{
					return 0;
				}
				if( key > minKey + capacity )
				{
					return dictionaries.Length - 1;
				}

                if (m_disableChangelist152733)
                {
                    // Same example on this path: 100*2500/5000 = 50, then 50*4/100 = 2.
                    var keyNormalized = 100 * (key - minKey) / capacity;
                    return keyNormalized * (dictionaries.Length - 1) / 100;  

                }
                else
                {
                    // The product is computed in long so that (Length-1)*(key-minKey) cannot
                    // overflow int before the division.
                    long dictionaryIndex = (long)(dictionaries.Length - 1) * ( key - minKey );
                    return (int)( dictionaryIndex / capacity ); 
                }
			}

			private void PreSize()
			{
				// The chunk count is capacity divided by the threshold, rounded down, with a
				// minimum of 1. For example, capacity 2500 gives 2 chunks.
				var	previousSize = capacity / LargeObjectHeapItemsThreshold;

                dictionaries = new IHmIDToObjectDictionary[Math.Max(previousSize, 1)];
			}
			#endregion
		}
	}
