/*
 * Adds structure headloss inputs to the gravity-node reader. It exposes a headloss method per id
 * and the values named for each method: an absolute headloss, standard, upstream and downstream
 * coefficients, and the benching and shaping selections.
 */
using System;
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IGravityStructureDataReader : IGravityNodeDataReader, INodeDataReader, IElementDataReader, IDisposable
    {
        IDictionary HeadlossMethodMap { get; }
        IHmIDToDoubleDictionary AbsoluteHeadlossMap { get; }
        IDictionary Hec22BenchingMethodMap { get; }
        IHmIDToDoubleDictionary DownstreamHeadlossCoeffMap { get; }
        IHmIDToDoubleDictionary UpstreamHeadlossCoeffMap { get; }
        IHmIDToDoubleDictionary StandardHeadlossCoeffMap { get; }
        IDictionary AashtoShapingMethodMap { get; }
    }
}
