/*
 * A leader line between a text object and a polyline. Both are named by CanvasObjectIdentifier and
 * updated together in one call, text first. It derives from the polyline base rather than
 * IPolylineCanvasObject, so it has no closed flag, and its two offsets are read-only with no
 * update method here.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ITextToPolylineLeaderLineCanvasObject
    public interface ITextToPolylineLeaderLineCanvasObject : IPolylineCanvasObjectBase
    {
        bool ShowArrow { get; }
        CanvasObjectIdentifier TextCanvasObjectIdentifier { get; }
        CanvasObjectIdentifier PolylineCanvasObjectIdentifier { get; }
        GeometryPoint OffsetToTextCanvasObject { get; }
        GeometryPoint OffsetToPolylineCanvasObject { get; }
        bool UseTwoAnchorPointsAtTextEnd { get; }

        void UpdateShowArrow( bool showArrow );
        void UpdateCanvasObjectIdentifiers( CanvasObjectIdentifier textCanvasObjectIdentifier, CanvasObjectIdentifier polylineCanvasObjectIdentifier );
        void UpdateUseTwoAnchorPointsAtTextEnd( bool useTwoAnchorPointsAtTextEnd );
    }
    #endregion
}
