/*
 * Groups the horizontal and vertical IAxisOptions as read-only references inside one storable,
 * cloneable options object.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasAxisOptions : IStorageAtom, INamable, ICloneable
    {
        IAxisOptions HorizontalAxisOptions { get; }
        IAxisOptions VerticalAxisOptions { get; }

        void CopyFrom(object axisOptions);
    }
}
