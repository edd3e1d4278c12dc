/*
 * Extends ICloneable with a clone that can be given a new ID.
 */
using System;

namespace Syrofen.Framework.Manager
{
    public interface ICloneableEx : ICloneable
    {
        object Clone( bool generateNewID );
    }
}
