/*
 * Base for enclosed link types whose crown elevations are each invert plus Height. It loads Height
 * and Thickness after the base link's fields, and it writes Height and the inside and outside
 * feature names after the base's fields. BuildCatalogConduitLabel joins the size, material and
 * shape into one text label.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using Syrofen.Domain.DaoInterop;
    using System;

    public abstract class InRoadsClosedLink : InRoadsLink
    {
        /// <summary>
        /// Shape texts; BuildCatalogConduitLabel checks only SHAPE_CIRCULAR.
        /// </summary>
        public static string SHAPE_BOX = "Box";
        public static string SHAPE_CIRCULAR = "Circular";
        public static string SHAPE_ELLIPTICAL = "Elliptical";
        public static string SHAPE_PIPE_ARCH = "Pipe-Arch";
        public static string SHAPE_RECTANGULAR = "Rectangular";
        private double m_Thickness;
        private string m_InsideFeature = "Default";
        private string m_OutsideFeature = "Default";

        public InRoadsClosedLink()
        {
        }

        /// <summary>
        /// Circular shapes omit the height: Width 24, Thickness 3 and Material 'Concrete' give '24
        /// x 3 Concrete Circular', while a box with Height 4 and Width 6 gives '4 x 6 x 3 Concrete
        /// Box'. The numbers use the current culture's default formatting.
        /// </summary>
        public string BuildCatalogConduitLabel()
        {
            string str =$"{this.Height}";
            string str2 = $"{this.Width}";
            string str3 = $"{this.m_Thickness}";
            if (this.Shape.Equals(SHAPE_CIRCULAR))
            {
                return $"{str2} x {str3} {base.Material} {base.Shape}";
            }
            return $"{str} x {str2} x {str3} {base.Material} {base.Shape}";
        }

        /// <summary>
        /// Example: InvertOut 250.0 with Height 2.0 gives a downstream crown of 252.0.
        /// </summary>
        public override double GetDownstreamCrownElevation()
        {
            return (base.InvertOut + this.Height);
        }

        public override double GetUpstreamCrownElevation()
        {
            return (base.InvertIn + this.Height);
        }

        public string InsideFeature
        {
            get
            {
                return this.m_InsideFeature;
            }
            set
            {
                this.m_InsideFeature = value;
            }
        }

        public string OutsideFeature
        {
            get
            {
                return this.m_OutsideFeature;
            }
            set
            {
                this.m_OutsideFeature = value;
            }
        }

        public double Thickness
        {
            get
            {
                return this.m_Thickness;
            }
            set
            {
                this.m_Thickness = value;
            }
        }

        public override void BasicInitialize()
        {
            base.BasicInitialize();
            // Base fields load first; Height then goes through the inherited property rather than
            // a field of this class.
            this.Height = (double)this.GetRecordsetValue("Height", 0.0, false);
            this.m_Thickness = (double)this.GetRecordsetValue("Thickness", 0.0, true);
        }

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            base.SetValuesToRecordSet(pRecord);
            pRecord.SetFieldValue("Height", this.Height);
            base.SetTextFieldValue(pRecord, "InsideFeature", this.m_InsideFeature, 32);
            base.SetTextFieldValue(pRecord, "OutsideFeature", this.m_OutsideFeature, 32);
        }
    }
}
