/*
 * Describes one named attribute of a CAD record, with a type tag and an untyped value.
 */
using System;

namespace Syrofen.Support.Cad
{
    public interface ICADField
    {
        string Name
        {
            get;
        }

        CADFieldType Type
        {
            get;
        }

        /// <summary>
        /// Typed only as object, so callers read Type to know what to cast to.
        /// </summary>
        object Value
        {
            get;
        }

    }

}
