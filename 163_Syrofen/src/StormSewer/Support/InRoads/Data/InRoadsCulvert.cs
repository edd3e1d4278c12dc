/*
 * Culvert link that adds a barrel count to the closed-link data. It reads the count only after the
 * base Initialize succeeds, and it writes the count and the width after the base fields. It
 * reports domain type 3, the same as a channel.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using Syrofen.Domain.DaoInterop;
    using System.Runtime.InteropServices;

    public class InRoadsCulvert : InRoadsClosedLink
    {
        private int m_numBarrels;
        private int m_maxBarrels;

        public InRoadsCulvert()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Initialize()
        {
            // If the base fails, NumBarrels is not read and keeps its earlier value.
            if (!base.Initialize())
            {
                return false;
            }
            // The (int) cast unboxes, so the value must be a boxed int; the default 0 is an int to
            // match.
            this.m_numBarrels = (int) this.GetRecordsetValue("NumBarrels", 0, false);
            return true;
        }

        public int MaxBarrels
        {
            get
            {
                return this.m_maxBarrels;
            }
            set
            {
                this.m_maxBarrels = value;
            }
        }

        public int NumBarrels
        {
            get
            {
                return this.m_numBarrels;
            }
            set
            {
                this.m_numBarrels = value;
            }
        }

        public override int DomainElementType()
        {
            return 3;
        }

        public override string GetElementType()
        {
            return "Culvert";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsDiversionLink()
        {
            return false;
        }

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            base.SetValuesToRecordSet(pRecord);
            pRecord.SetFieldValue("NumBarrels", this.m_numBarrels);
            pRecord.SetFieldValue("Width", base.Width);
        }
    }
}
