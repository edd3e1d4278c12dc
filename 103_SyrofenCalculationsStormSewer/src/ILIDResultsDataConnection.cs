/*
 * Result data connection that hands out an ILIDOutputReader per scenario id.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer
{
    public interface ILIDResultsDataConnection : IResultDataConnection, IDisposable
    {
        ILIDOutputReader GetLIDOutputReader(int scenarioID);
    }
}
