/*
 * Declares a callback that takes element type IDs and results and returns an HmIDCollection.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public delegate HmIDCollection ApplyFilterDelegate(HmIDCollection elementTypeIDs, HmIDCollection results);
}
