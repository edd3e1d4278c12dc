/*
 * An editable, unitized field that also exposes the name of a numeric formatter for its values.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;


namespace Syrofen.StormSewerProduct.Support
{
    public interface ITimeSeriesCollectionField : IEditField, IUnitizedField
    {
        string NumericFormatterName
        {
            get;
        }
    }
}
