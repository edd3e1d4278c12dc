/*
 * A two-member enum: ElevationArea is 0, so it is the default for an unset value, and
 * ElevationVolume is 1.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons
{
    public enum VolumeGraphType
    {
        ElevationArea,
        ElevationVolume,
    }
}
