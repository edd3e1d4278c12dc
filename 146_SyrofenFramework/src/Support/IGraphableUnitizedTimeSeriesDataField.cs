using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Marker interface denoting a field as able to provide data for graphing.
    /// </summary>
    public interface IGraphableUnitizedTimeSeriesDataField : IUnitizedField
    {
        /// <summary>
        /// Time series ID of the field.
        /// </summary>
        Int32 TimeSeriesId { get;}

        /// <summary>
        /// Forces a refresh of the field's data.
        /// </summary>
        void Refresh();
    }
}
