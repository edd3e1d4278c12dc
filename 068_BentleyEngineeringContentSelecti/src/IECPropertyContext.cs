/*
 * Names a property context and links it to a parent context, so contexts form a chain.
 */
using System;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECPropertyContext : ICloneable, IECDump
    {
        string ContextName { get; set; }
        IECPropertyContext ParentContext { get; set; }

        new IECPropertyContext Clone ();
    }
}
