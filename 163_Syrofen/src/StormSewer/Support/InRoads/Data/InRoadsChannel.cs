/*
 * Models an open channel link that loads its depth, side slopes and feature names from a recordset
 * and writes them back. BasicInitialize and SetValuesToRecordSet each run the base link's version
 * first and then handle this type's own columns under the same names. Crown elevations are the
 * link's inverts raised by the maximum depth rather than by a pipe height.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using Syrofen.Domain.DaoInterop;
    using System.Runtime.InteropServices;

    public class InRoadsChannel : InRoadsLink
    {
        private double m_MaxDepth;
        private double m_LeftSlope;
        private double m_RightSlope;
        private string m_BottomWidthFeature = "Default";

        public InRoadsChannel()
        {
        }

        public string BottomWidthFeature
        {
            get
            {
                return this.m_BottomWidthFeature;
            }
            set
            {
                this.m_BottomWidthFeature = value;
            }
        }

        /// <summary>
        /// Culverts also report 3, so IsChannel or GetElementType is what tells a channel from a
        /// culvert.
        /// </summary>
        public override int DomainElementType()
        {
            return 3;
        }

        /// <summary>
        /// Example: InvertOut 100.0 and MaxDepth 3.5 give a downstream crown of 103.5; with
        /// MaxDepth 0 the crown equals the invert.
        /// </summary>
        public override double GetDownstreamCrownElevation()
        {
            return (base.InvertOut + this.m_MaxDepth);
        }

        public override string GetElementType()
        {
            return "Channel";
        }

        public override double GetUpstreamCrownElevation()
        {
            return (base.InvertIn + this.m_MaxDepth);
        }

        public double LeftSlope
        {
            get
            {
                return this.m_LeftSlope;
            }
            set
            {
                this.m_LeftSlope = value;
            }
        }

        public double MaxDepth
        {
            get
            {
                return this.m_MaxDepth;
            }
            set
            {
                this.m_MaxDepth = value;
            }
        }

        public double RightSlope
        {
            get
            {
                return this.m_RightSlope;
            }
            set
            {
                this.m_RightSlope = value;
            }
        }

        public override void BasicInitialize()
        {
            base.BasicInitialize();
            // Each (double) cast unboxes the returned object, so the value must be a boxed double;
            // a boxed int would throw InvalidCastException, which is why the defaults are written
            // as 0.0.
            this.m_MaxDepth = (double)this.GetRecordsetValue("MaxDepth", 0.0, false);
            this.m_LeftSlope = (double)this.GetRecordsetValue("LeftSlope", 0.0, true);
            this.m_RightSlope = (double)this.GetRecordsetValue("RightSlope", 0.0, false);
            // The 'as string' cast gives null rather than throwing when the stored value is not a
            // string.
            this.m_BottomWidthFeature = this.GetRecordsetValue("BottomWidthFeature", "Default", true) as string;
            base.CenterFeature = this.GetRecordsetValue("CenterFeature", "Default", true) as string;
        }

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            base.SetValuesToRecordSet(pRecord);
            pRecord.SetFieldValue("MaxDepth", this.m_MaxDepth);
            pRecord.SetFieldValue("LeftSlope", this.m_LeftSlope);
            pRecord.SetFieldValue("RightSlope", this.m_RightSlope);
            base.SetTextFieldValue(pRecord, "BottomWidthFeature", this.m_BottomWidthFeature, 32);
            base.SetTextFieldValue(pRecord, "CenterFeature", base.CenterFeature, 32);
        }

        /// <summary>
        /// U1 marshals the bool as a single byte across interop.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsChannel()
        {
            return true;
        }
    }
}
