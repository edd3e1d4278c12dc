using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.EditorModel.Collections;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application;
using System.Resources;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Drawing;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// Stormwater specific application model class.  Contains global stateful
    /// information and communication channels.
    /// </summary>
    public abstract class StormSewerApplicationModel : GraphicalApplicationModel
    {
        /// <summary>
        /// One channel shared across the application so that collection controls register and
        /// unregister in a single place.
        /// </summary>
        private CollectionEventChannel m_collectionChannel;

        public StormSewerApplicationModel(object[] args) : base(args)
        {
        }
        
        /// <summary>
        /// Returns null here. Subclasses override it to name a terrain model.
        /// </summary>
        public virtual string GetActiveTerrainModelName()
        {
            return null;
        }

        /// <summary>
        /// Centeralized CollectionEventChannel for the application.
        /// Registration to the channel is done when the control is allocated and 
        /// release from the channel is done when the control is exiting.  (Dispose Method)
        /// </summary>
        public CollectionEventChannel CollectionEventChannel
        {
            get
            {
                // Created lazily on first access and then reused. There is no locking, so first
                // access from two threads could create two channels.
                if (m_collectionChannel == null)
                {
                    m_collectionChannel = new CollectionEventChannel();
                }
                return m_collectionChannel;
            }
        }
    }
}
