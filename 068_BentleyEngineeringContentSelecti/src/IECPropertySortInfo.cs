/*
 * Sort key for one property: its name and an ascending flag.
 */
using System;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECPropertySortInfo : ICloneable, IECDump
    {
        string PropertyName { get; set; }
        bool Ascending { get; set; }

    }
}
