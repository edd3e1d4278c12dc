/*
 * Identifies one EC instance by its id and class; references can be cloned, dumped, extended and
 * ordered against each other.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECInstanceReference : ICloneable, IComparable, IECDump, IExtendable
    {
        string InstanceId { get; set; }
        IECClass ClassDefinition { get; }
        new IECInstanceReference Clone ();
        int CompareTo (IECInstanceReference instanceRef);
    }
}
