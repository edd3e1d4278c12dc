/*
 * Snapshots the control points of virtual map definition data. SetState stores the result of
 * CreateCopy on the given data's control point manager, and internal code reads it back through
 * ControlPointManager.
 */
using Syrofen.Domain;
using Syrofen.Support;

namespace Syrofen.Drawing.Domain
{
    public class VirtualMapsDefinitionDataMemento
    {
        #region Constructor

        internal VirtualMapsDefinitionDataMemento() { }

        #endregion

        #region Public methods

        public virtual void SetState(IBackgroundLayerVirtualMapsDefinitionData bingMapData)
        {
            ControlPointManager = bingMapData.ControlPointManager.CreateCopy();
        }

        #endregion

        #region "Internal Properties"
        internal VirtualMapControlPointManager ControlPointManager
        {
            get;
            private set;
        }
        #endregion //Internal Properties

    }
}
