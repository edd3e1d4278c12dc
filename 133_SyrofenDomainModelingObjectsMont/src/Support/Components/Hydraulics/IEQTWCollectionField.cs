/*
 * Declares an editable field with units that holds one tailwater elevation, identified by a Guid,
 * with a storage unit and a numeric formatter name.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    public interface IEQTWCollectionField : IEditField, IField, IUnitizedField
    {
        Guid Guid { get; }

        double TailwaterElevation { get; set; }
        string NumericFormatterName { get; }
        UnitConversionManager.UnitIndex StorageUnitIndex { get; set; }
    }
}
