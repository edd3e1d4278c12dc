/*
 * Looks up a numeric presentation by formatter name, then returns its display unit or formats a
 * value stored in the given unit through it. All work is delegated to the
 * NumericPresentationManager passed to the constructor.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    public class PresentationUnitsManager : IPresentationUnitsManager
    {
        public PresentationUnitsManager(NumericPresentationManager npm)
        {
            NumericPresentationManager = npm;
        }

        public Unit GetDisplayUnitFor(string formatterName)
        {
            return NumericPresentationManager[formatterName].DisplayUnit;
        }

        public string StringFromDoubleUnit(double value, string formatterName, Unit storageUnit)
        {
            return NumericPresentationManager[formatterName].StringFromDoubleUnit(value, storageUnit);
        }

        private NumericPresentationManager NumericPresentationManager { get; set; }
    }
}
