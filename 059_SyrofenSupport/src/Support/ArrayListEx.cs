/*
 * Keeps a list of objects and raises ListChanged after each insert, removal or clear. Add, Insert,
 * Remove and the indexer go through the base List, so the CollectionBase completion hooks run and
 * pass their changes on through OnListChanged. BeginLoadData and EndLoadData set and clear one
 * flag that silences every notification. Move uses that flag to shift items quietly and then
 * raises a single ItemMoved event.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;

namespace Syrofen.Support.Support
{
    // ArrayListEx - extension of CollectionBase with change notifications
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(ArrayListExProxy))]
    public class ArrayListEx : CollectionBase
    {
        //- Inner Classes

        internal class ArrayListExProxy
        {
            private readonly ArrayListEx m_source;

            public ArrayListExProxy(ArrayListEx source)
            {
                m_source = source;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public object[] Data
            {
                get
                {
                    // Returns a snapshot of the inner storage so the debugger shows the items as a
                    // flat array.
                    var copy = m_source.InnerList.ToArray();
                    return copy;
                }
            }
        }

        //- Member variables

        private bool bulkMode;

        //- Construction

        public ArrayListEx()
        {
        }

        public ArrayListEx(int capacity)
        {
            // This only presizes the storage, because the new list holds no items yet.
            InnerList.Capacity = capacity;
        }

        //- Public Events

        // Event
        public event ListChangedEventHandler ListChanged = null;

        //- Public Methods

        // Indexer
        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        // Add <object>
        public int Add( object value )
        {
            int index = base.List.Add( value );

            return index;
        }

        // IndexOf <object>
        public int IndexOf( object value )
        {
            return base.List.IndexOf( value );
        }

        // Insert <object>
        public void Insert( int index, object value )
        {
            base.List.Insert( index, value );
        }

        // Remove <object>
        public void Remove( object value )
        {
            base.List.Remove( value );
        }

        // Contains <object>
        public bool Contains( object value )
        {
            return base.List.Contains( value );
        }

        public void BeginLoadData()
        {
            // The flag is a plain switch, not a counter, so one EndLoadData turns notifications
            // back on however many Begin calls came before.
            bulkMode = true;
        }

        public void EndLoadData()
        {
            bulkMode = false;
        }

        public void Move( int index, int targetIndex )
        {
            BeginLoadData();
            object o = this[ index ];
            int incrementSign;

            if( index > targetIndex )
            {
                incrementSign = -1;
            }
            else
            {
                incrementSign = 1;
            }

            // Moving each element one step toward index closes the gap at the old position. For
            // example, with [a,b,c,d], Move(1,3) gives [a,c,d,b].
            for( int i = index; i != targetIndex; i += incrementSign )
            {
                this[ i ] = this[ i + incrementSign ];
            }

            // When index equals targetIndex the loop does nothing, this writes the item back to
            // its own slot, and the event below is still raised.
            this[ targetIndex ] = o;
            EndLoadData();

            // The arguments are the new index first, then the old one.
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemMoved, targetIndex, index ) );
        }

        //- Protected Methods

        // OnInsertComplete
        protected override void OnInsertComplete( int index, object obj )
        {
            base.OnInsertComplete( index, obj );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
        }

        // OnRemoveComplete
        protected override void OnRemoveComplete( int index, object obj )
        {
            base.OnRemoveComplete( index, obj );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
        }

        // OnListChanged
        protected void OnListChanged( ListChangedEventArgs e )
        {
            // Events are skipped in bulk mode or when no handler is attached.
            if( !bulkMode && ListChanged != null )
            {
                ListChanged( this, e );
            }
        }

        // OnClearComplete
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Reports a Reset because a clear removes all items at once.
            OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, 0 ) );
        }
    }
}
