/*
 * Holds the SQL text for four queries (available signals, historical, historical date-time range,
 * realtime), pairing each read-only default with a settable statement of the same kind.
 */
namespace Syrofen.SCADA.Domain
{
    public interface IAdvancedSQL
    {
        string DefaultAvailableSignalsSelectStatement { get; }
        string DefaultHistoricalSelectStatement { get; }
        string DefaultHistoricalDateTimeRangeSelectStatement { get; }
        string DefaultRealtimeSelectStatement { get; }

        string AvailableSignalsSelectStatement { get; set; }
        string HistoricalSelectStatement { get; set; }
        string HistoricalDateTimeRangeSelectStatement { get; set; }
        string RealtimeSelectStatement { get; set; }
    }
}
