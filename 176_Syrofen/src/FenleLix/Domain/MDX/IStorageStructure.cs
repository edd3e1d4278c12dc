/*
 * Storage structures report their footprint area through a single method.
 */
using System;

namespace Syrofen.FenleLix.Domain.MDX
{
    public interface IStorageStructure
    {
        Double GetAreaFootPrint();
    }
}
