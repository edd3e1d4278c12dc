#region Using directives

using System;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This is an implementation of the Null Object Design Pattern.
    /// </summary>
    public class NullPresentationUnitsManager : IPresentationUnitsManager
    {
        public NullPresentationUnitsManager()
        {
        }

        public Unit GetDisplayUnitFor(string formatterName)
        {
            return Unit.None;
        }

        public string StringFromDoubleUnit(double value, string formatterName, Unit storageUnit)
        {
            return String.Empty;
        }
    }
}
