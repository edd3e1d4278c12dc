/*
 * Holds summary values for one storm event: its numeric ID, its Guid identifier, a source text,
 * and the return period, depth, duration, maximum intensity and average intensity. The identifier
 * can only be set through the constructor, which also sets Source to the text manager's
 * localstormevent entry. The numeric values start at 0 and are set by callers.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventData
    {
        #region constructors
        public StormEventData(int id, Guid identifier)
        {
            StormEventID = id;
            Identifier = identifier;
            Source = TextManager.Current["localstormevent"];
        }
        #endregion

        #region public properties

        public Guid Identifier
        { get; private set; }

        public int StormEventID
        { get; set; }

        public string Source
        { get; set; }

        public double ReturnPeriod
        { get; set; }

        public double Depth
        { get; set; }

        public double Duration
        { get; set; }

        public double MaxIntensity
        { get; set; }

        public double AvgIntensity
        { get; set; }

        #endregion
    }
}
