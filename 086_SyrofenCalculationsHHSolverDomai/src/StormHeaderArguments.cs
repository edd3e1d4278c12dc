/*
 * Header arguments that also carry the storm event's Guid, passing the form type, ids, label and
 * extra arguments on to HeaderArguments unchanged.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class StormHeaderArguments : HeaderArguments
    {
        public StormHeaderArguments(DataType fType, Guid stormEventGuid, int ownerId, int id, string label, params object[] args) 
            : base(fType, ownerId, id, label, args)
        {
            StormEventGuid = stormEventGuid;
        }

        public Guid StormEventGuid { get; private set; }
    }
}
