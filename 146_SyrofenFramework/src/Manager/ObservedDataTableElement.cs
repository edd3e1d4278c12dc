/*
 * Holds one observed data point, a label plus a Time and a Y value, belonging to the manager given
 * to the constructor. ReadElement and WriteElement move Time and Y to and from attributes named
 * "Time" and "Y" on the current XML node. The label lives only in memory and through Copy; storage
 * does not carry it. Both methods cast the stream to its XML interface, so any other stream type
 * throws InvalidCastException.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
    public class ObservedDataTableElement : ElementListManagerElementBase
    {
        private string m_Label = string.Empty;
        private double m_Time;
        private double m_Y;

        public ObservedDataTableElement(int id, ObservedDataTableElementManager manager)
            : base(id, manager)
        {
        }

        public override string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public double Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        /// <summary>
        /// Casts the base class's manager reference, so it only works when the element was built by
        /// an ObservedDataTableElementManager.
        /// </summary>
        public ObservedDataTableElementManager ObservedDataTableElementManager => (ObservedDataTableElementManager) m_manager;

        /// <summary>
        /// Overwrites all three values but leaves this element's id and owning manager unchanged.
        /// </summary>
        public void Copy(ObservedDataTableElement source)
        {
            m_Label = source.Label;
            m_Time = source.Time;
            m_Y = source.Y;
        }

        public void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            var xmlStream = (IStorageXmlReadStream) astream;
            ReadTimeValue(xmlStream);
            ReadYValue(xmlStream);
        }

        private void ReadTimeValue(IStorageXmlReadStream astream)
        {
            // 0.0 is passed as the fallback value for the attribute read.
            m_Time = astream.ReadDoubleAttribute("Time", 0.0);
        }

        private void ReadYValue(IStorageXmlReadStream astream)
        {
            m_Y = astream.ReadDoubleAttribute("Y", 0.0);
        }

        public void WriteElement(IStorageWriteStream astream)
        {
            var xmlStream = (IStorageXmlWriteStream) astream;
            WriteTimeValue(xmlStream);
            WriteYValue(xmlStream);
        }

        private void WriteTimeValue(IStorageXmlWriteStream astream)
        {
            astream.WriteAttribute("Time", Time);
        }

        private void WriteYValue(IStorageXmlWriteStream astream)
        {
            astream.WriteAttribute("Y", Y);
        }
    }
}
