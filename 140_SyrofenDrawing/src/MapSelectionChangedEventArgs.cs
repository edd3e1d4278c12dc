using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{    
    //////////////////////////////////////////////////////////////////////////
    // Class:  MapSelectionChangedEventArgs
    //
    // <summary>
    // Describes the selection changed event arguments of an IMap.
    // </summary>
    public class MapSelectionChangedEventArgs
    {
        private IList m_selection;        
        private bool m_refresh;

        //////////////////////////////////////////////////////////////////////////
        // Constructor:  MapSelectionChangedEventArgs
        //
        // <summary>
        // Creates a new instance of the MapSelectionChangedEventArgs class.
        // </summary>        
        // <param name="selection">A list of map stubs (HmIDs of the objects
        //                          affected by the event).</param>
        // <param name="refresh">Instructs clients of this notification whether 
        //                          to call an IMapComponent.RefreshView() method.
        //                          (This may be inefficient for some events --
        //                          if so, pass False to this parameter, but 
        //                          be highly cognizant of the implications.)</param>        
        public MapSelectionChangedEventArgs(IList selection, bool refresh)
        {
            m_selection = selection;            
            m_refresh = refresh;
        }


        public IList Selection
        {
            get 
            { 
                return m_selection; 
            }
        }        

        /// <summary>
        /// Gets a value indicating whether map stubs in the 
        /// <see cref="MapSelectionChangedEventArgs.Selection"/> list should 
        /// be refreshed.
        /// </summary>
        /// <value><c>true</c> if refreshed; otherwise, <c>false</c>.</value>
        public bool Refresh
        {
            get { return m_refresh; }
        }
    }
}
