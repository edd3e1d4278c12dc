/*
 * Exposes one statistics event as a read-only display row. Each getter reads the wrapped event on
 * every call, and the setters discard whatever is assigned to them. StartDate is formatted as
 * month/day/year text, with the month and day zero-padded to two digits.
 */
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{

    /// <summary>
    /// Summary description for EventResultElement.
    /// </summary>
    public class EventResultElement
    {
        StatsEvent m_statsEvent;

        public EventResultElement(StatsEvent statsEvent)
        {
            m_statsEvent = statsEvent;
        }

        public string StartDate
        {
            set
            {
            }
            get
            {
                // The year is written without padding, while the month and day are padded below.
                // For month 3 and day 5 the result begins "03/05/" and is followed by the year as
                // it stands.
                string year = StatsEvent.StartDate.Year.ToString();
                string month = StatsEvent.StartDate.Month.ToString();
                if (StatsEvent.StartDate.Month < 10)
                {
                    month = "0" + month;
                }
                string day = StatsEvent.StartDate.Day.ToString();
                if (StatsEvent.StartDate.Day < 10)
                {
                    day = "0" + day;
                }
                // Adding a char to a string joins them as text, so the slashes appear in the
                // output as characters and not as numbers.
                return month + '/' + day + '/' + year;
            }
        }

        public double Duration
        {
            set
            {
            }
            get
            {
                return StatsEvent.Duration;
            }
        }

        public int Rank
        {
            set
            {
            }
            get
            {
                return StatsEvent.Rank;
            }
        }

        public double Value
        {
            set
            {
            }
            get
            {
                return StatsEvent.Value;
            }
        }

        public double ExceedanceFrequency
        {
            set
            {
            }
            get
            {
                return StatsEvent.ExceedanceFrequency;
            }
        }

        public double ReturnPeriod
        {
            set
            {
            }
            get
            {
                return StatsEvent.ReturnPeriod;
            }
        }

        private StatsEvent StatsEvent
        {
            get { return m_statsEvent; }
        }
    }

}
