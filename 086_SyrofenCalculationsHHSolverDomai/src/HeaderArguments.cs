/*
 * Event arguments that carry a header's form type, owner, ID, label and extra arguments, with
 * HasData left settable by whoever handles the event.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.Calculations.HHSolver.Domain
{
    public class HeaderArguments: EventArgs
    {
        #region CTORS
        public HeaderArguments(DataType fType, int ownerId, int id, string label, params object [] args)
        {
            this.fType = fType;
            OwnerID = ownerId;
            ID = id;
            Label = label;
            // With no extra arguments the params array is empty, not null.
            Arguments = args;
        }

        public bool HasData { get; set; }
        public DataType fType { get; private set; }
        public int OwnerID { get; private set; }
        public int ID { get; private set; }
        public string Label { get; private set; }
        public object [] Arguments { get; private set; }
        #endregion
    }
}
