/*
 * Inlet node that loads its vault size, gutter geometry, flow values and descriptive text from a
 * recordset and writes most of them back. Initialize(int) runs the base node first and reads this
 * type's columns only when that succeeds; SetValuesToRecordSet likewise writes the base fields
 * before its own. The vault length doubles as the element length, and BuildInletLabel forms a text
 * label from the class, type and vault size. The domain type is fixed at 2 because
 * SetDomainElementType ignores its argument.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using Syrofen.Domain.DaoInterop;
    using System;
    using System.Runtime.InteropServices;

    public class InRoadsInlet : InRoadsNode
    {
        /// <summary>
        /// Area linked to this inlet; nothing in this class reads or writes it, so it is set only
        /// through SourceArea.
        /// </summary>
        private InRoadsArea m_SourceArea;
        /// <summary>
        /// Vault shape texts; the round one reads 'Circular', matching
        /// InRoadsClosedLink.SHAPE_CIRCULAR rather than InRoadsUtilities.SHAPE_CIRCLE.
        /// </summary>
        public static string VAULT_SHAPE_BOX = "Box";
        public static string VAULT_SHAPE_CIRCLE = "Circular";
        private double m_ComboCurbLength;
        /// <summary>
        /// Vault plan size; VaultLength also serves as the element length.
        /// </summary>
        private double m_VaultLength;
        private double m_VaultWidth;
        private double m_Elevation;
        private double m_Depression;
        private double m_SumpHeight;
        /// <summary>
        /// Gutter geometry that the inlet carries itself, held as plain numbers on this node.
        /// </summary>
        private double m_GutterRoughness;
        private double m_GutterWidth;
        private double m_LongitudinalSlope;
        private double m_TransverseSlope;
        private double m_SideSlope;
        private double m_GrateCover;
        /// <summary>
        /// Flow values are stored as read or set; nothing in this class computes them from the
        /// geometry.
        /// </summary>
        private double m_InjStormFlow;
        private double m_ContributingArea;
        private double m_MaxSpread;
        private double m_InterceptedFlow;
        private double m_CloggingPercentage;
        private double m_EffectiveLength;
        private double m_EffectiveWidth;
        private double m_PerimeterFactor;
        private string m_InletClass;
        private string m_InletType;
        private string m_VaultShape;
        /// <summary>
        /// Inlet location texts; a sag location is written as 'Sump'.
        /// </summary>
        public static string INLET_LOCATION_IN_SAG = "Sump";
        public static string INLET_LOCATION_ON_GRADE = "On-Grade";
        /// <summary>
        /// Read with a null default, so an inlet loaded without a value here has no location text.
        /// </summary>
        private string m_InletLocation;
        private string m_GutterType;
        private string m_SecondID;
        /// <summary>
        /// These start as 'Default' and Initialize does not read them, so a loaded inlet keeps
        /// 'Default' until a caller sets them.
        /// </summary>
        private string m_VaultInsideFeature = "Default";
        private string m_VaultOutsideFeature = "Default";
        private string m_CulvertID;

        /// <summary>
        /// Fields stay at their defaults until Initialize reads a record: numbers are 0, and text
        /// is null except for the two vault feature names.
        /// </summary>
        public InRoadsInlet()
        {
        }

        /// <summary>
        /// Stored as given; no range is enforced here.
        /// </summary>
        public double CloggingPercentage
        {
            get
            {
                return this.m_CloggingPercentage;
            }
            set
            {
                this.m_CloggingPercentage = value;
            }
        }

        public string CulvertID
        {
            get
            {
                return this.m_CulvertID;
            }
            set
            {
                this.m_CulvertID = value;
            }
        }

        public double ComboCurbLength
        {
            get
            {
                return this.m_ComboCurbLength;
            }
            set
            {
                this.m_ComboCurbLength = value;
            }
        }

        public double ContributingArea
        {
            get
            {
                return this.m_ContributingArea;
            }
            set
            {
                this.m_ContributingArea = value;
            }
        }

        public double Depression
        {
            get
            {
                return this.m_Depression;
            }
            set
            {
                this.m_Depression = value;
            }
        }

        /// <summary>
        /// Stored as given; these are not derived from the vault size.
        /// </summary>
        public double EffectiveLength
        {
            get
            {
                return this.m_EffectiveLength;
            }
            set
            {
                this.m_EffectiveLength = value;
            }
        }

        public double EffectiveWidth
        {
            get
            {
                return this.m_EffectiveWidth;
            }
            set
            {
                this.m_EffectiveWidth = value;
            }
        }

        /// <summary>
        /// Plain value from the Elevation column; unlike the links' crown elevations, it is not
        /// derived from an invert.
        /// </summary>
        public double Elevation
        {
            get
            {
                return this.m_Elevation;
            }
            set
            {
                this.m_Elevation = value;
            }
        }

        public double GrateCover
        {
            get
            {
                return this.m_GrateCover;
            }
            set
            {
                this.m_GrateCover = value;
            }
        }

        public double GutterRoughness
        {
            get
            {
                return this.m_GutterRoughness;
            }
            set
            {
                this.m_GutterRoughness = value;
            }
        }

        /// <summary>
        /// Free text written with the size argument 20; nothing here checks it against a list.
        /// </summary>
        public string GutterType
        {
            get
            {
                return this.m_GutterType;
            }
            set
            {
                this.m_GutterType = value;
            }
        }

        public double GutterWidth
        {
            get
            {
                return this.m_GutterWidth;
            }
            set
            {
                this.m_GutterWidth = value;
            }
        }

        /// <summary>
        /// First word of BuildInletLabel, also written to the InletClass column.
        /// </summary>
        public string InletClass
        {
            get
            {
                return this.m_InletClass;
            }
            set
            {
                this.m_InletClass = value;
            }
        }

        public string InletLocation
        {
            get
            {
                return this.m_InletLocation;
            }
            set
            {
                this.m_InletLocation = value;
            }
        }

        public string InletType
        {
            get
            {
                return this.m_InletType;
            }
            set
            {
                this.m_InletType = value;
            }
        }

        public double InjStormFlow
        {
            get
            {
                return this.m_InjStormFlow;
            }
            set
            {
                this.m_InjStormFlow = value;
            }
        }

        public double InterceptedFlow
        {
            get
            {
                return this.m_InterceptedFlow;
            }
            set
            {
                this.m_InterceptedFlow = value;
            }
        }

        /// <summary>
        /// Stored as read; the class does no unit or sign conversion on slopes.
        /// </summary>
        public double LongitudinalSlope
        {
            get
            {
                return this.m_LongitudinalSlope;
            }
            set
            {
                this.m_LongitudinalSlope = value;
            }
        }

        public double MaxSpread
        {
            get
            {
                return this.m_MaxSpread;
            }
            set
            {
                this.m_MaxSpread = value;
            }
        }

        public double PerimeterFactor
        {
            get
            {
                return this.m_PerimeterFactor;
            }
            set
            {
                this.m_PerimeterFactor = value;
            }
        }

        /// <summary>
        /// Read by the inlet importer: whether the inlet names a second
        /// (bypass) structure.
        /// </summary>
        public bool HasSecondID
        {
            // Both a null and an empty SecondID count as absent.
            get { return !string.IsNullOrEmpty(this.m_SecondID); }
        }

        public string SecondID
        {
            get
            {
                return this.m_SecondID;
            }
            set
            {
                this.m_SecondID = value;
            }
        }

        public double SideSlope
        {
            get
            {
                return this.m_SideSlope;
            }
            set
            {
                this.m_SideSlope = value;
            }
        }

        public InRoadsArea SourceArea
        {
            get
            {
                return this.m_SourceArea;
            }
            set
            {
                this.m_SourceArea = value;
            }
        }

        public double SumpHeight
        {
            get
            {
                return this.m_SumpHeight;
            }
            set
            {
                this.m_SumpHeight = value;
            }
        }

        public double TransverseSlope
        {
            get
            {
                return this.m_TransverseSlope;
            }
            set
            {
                this.m_TransverseSlope = value;
            }
        }

        /// <summary>
        /// Also returned by GetElementLength and shown as the first number of the size in
        /// BuildInletLabel.
        /// </summary>
        public double VaultLength
        {
            get
            {
                return this.m_VaultLength;
            }
            set
            {
                this.m_VaultLength = value;
            }
        }

        public string VaultInsideFeature
        {
            get
            {
                return this.m_VaultInsideFeature;
            }
            set
            {
                this.m_VaultInsideFeature = value;
            }
        }

        public string VaultOutsideFeature
        {
            get
            {
                return this.m_VaultOutsideFeature;
            }
            set
            {
                this.m_VaultOutsideFeature = value;
            }
        }

        public string VaultShape
        {
            get
            {
                return this.m_VaultShape;
            }
            set
            {
                this.m_VaultShape = value;
            }
        }

        /// <summary>
        /// Second number of the size in BuildInletLabel.
        /// </summary>
        public double VaultWidth
        {
            get
            {
                return this.m_VaultWidth;
            }
            set
            {
                this.m_VaultWidth = value;
            }
        }

        /// <summary>
        /// The domain type is passed straight to the base; when the base returns false, no inlet
        /// column is read and every field keeps its earlier value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Initialize(int domainElementType)
        {
            if (base.Initialize(domainElementType))
            {
                // Each (double) cast unboxes the returned object, so a value that comes back as
                // another numeric type would throw InvalidCastException; the defaults are double
                // literals 0.0.
                this.m_ComboCurbLength = (double)this.GetRecordsetValue("ComboCurbLength", 0.0, true);
                this.m_VaultLength = (double)this.GetRecordsetValue("VaultLength", 0.0, true);
                this.m_VaultWidth = (double)this.GetRecordsetValue("VaultWidth", 0.0, true);
                this.m_Elevation = (double)this.GetRecordsetValue("Elevation", 0.0, false);
                this.m_Depression = (double)this.GetRecordsetValue("Depression", 0.0, true);
                this.m_SumpHeight = (double)this.GetRecordsetValue("SumpHeight", 0.0, false);
                this.m_GutterRoughness = (double)this.GetRecordsetValue("GutterRoughness", 0.0, false);
                this.m_GutterWidth = (double)this.GetRecordsetValue("GutterWidth", 0.0, false);
                this.m_LongitudinalSlope = (double)this.GetRecordsetValue("LongitudinalSlope", 0.0, false);
                this.m_TransverseSlope = (double)this.GetRecordsetValue("TransverseSlope", 0.0, false);
                this.m_SideSlope = (double)this.GetRecordsetValue("SideSlope", 0.0, false);
                this.m_GrateCover = (double)this.GetRecordsetValue("GrateCover", 0.0, false);
                this.m_InjStormFlow = (double)this.GetRecordsetValue("InjStormFlow", 0.0, false);
                this.m_ContributingArea = (double)this.GetRecordsetValue("ContributingArea", 0.0, true);
                this.m_MaxSpread = (double)this.GetRecordsetValue("MaxSpread", 0.0, false);
                this.m_InterceptedFlow = (double)this.GetRecordsetValue("InterceptedFlow", 0.0, false);
                this.m_CloggingPercentage = (double)this.GetRecordsetValue("CloggingPercentage", 0.0, false);
                this.m_EffectiveLength = (double)this.GetRecordsetValue("EffectiveLength", 0.0, true);
                this.m_EffectiveWidth = (double)this.GetRecordsetValue("EffectiveWidth", 0.0, true);
                this.m_PerimeterFactor = (double)this.GetRecordsetValue("PerimeterFactor", 0.0, true);
                // MaxDepth is inherited and is set through its property, not through a field of
                // this class.
                this.MaxDepth = (double)this.GetRecordsetValue("MaxDepth", 0.0, false);
                // Text columns default to null, and 'as string' gives null for any non-string
                // value, so these fields may be null after loading.
                this.m_InletClass = this.GetRecordsetValue("InletClass", null, true) as string;
                this.m_SecondID = this.GetRecordsetValue("SecondID", null, false) as string;
                this.m_CulvertID = this.GetRecordsetValue("CulvertID", null, false) as string;
                // The inlet type comes from the column named 'Type', not 'InletType'.
                this.m_InletType = this.GetRecordsetValue("Type", null, false) as string;
                this.m_VaultShape = this.GetRecordsetValue("VaultShape", null, false) as string;
                this.m_InletLocation = this.GetRecordsetValue("InletLocation", null, false) as string;
                this.m_GutterType = this.GetRecordsetValue("GutterType", null, false) as string;
                // True is returned only after every column above has been read; a cast failure
                // throws instead of returning false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: class 'Curb', type 'Grate', VaultLength 4 and VaultWidth 2.5 give 'Curb Grate 4
        /// x 2.5'; a null class or type formats as empty text, leaving an extra space.
        /// </summary>
        public string BuildInletLabel()
        {
            double vaultLength = this.m_VaultLength;
            // ToString on a double uses the current culture, so 2.5 may appear as '2,5'.
            string str = vaultLength.ToString();
            double vaultWidth = this.m_VaultWidth;
            string str2 = vaultWidth.ToString();
            return string.Format("{0} {1} {2} x {3}", new object[] { this.m_InletClass, this.m_InletType, str, str2 });
        }

        public override int DomainElementType()
        {
            return 2;
        }

        public override string GetElementType()
        {
            return "Inlet";
        }

        /// <summary>
        /// The vault length stands in for the element length, so it is 0 when VaultLength was never
        /// set.
        /// </summary>
        public override double GetElementLength()
        {
            return this.m_VaultLength;
        }

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            // Base fields go first; the numeric columns below use the same names that Initialize
            // reads from.
            base.SetValuesToRecordSet(pRecord);
            pRecord.SetFieldValue("ComboCurbLength", this.m_ComboCurbLength);
            pRecord.SetFieldValue("VaultLength", this.m_VaultLength);
            pRecord.SetFieldValue("VaultWidth", this.m_VaultWidth);
            pRecord.SetFieldValue("Elevation", this.m_Elevation);
            pRecord.SetFieldValue("Depression", this.m_Depression);
            pRecord.SetFieldValue("SumpHeight", this.m_SumpHeight);
            pRecord.SetFieldValue("GutterRoughness", this.m_GutterRoughness);
            pRecord.SetFieldValue("GutterWidth", this.m_GutterWidth);
            pRecord.SetFieldValue("LongitudinalSlope", this.m_LongitudinalSlope);
            pRecord.SetFieldValue("TransverseSlope", this.m_TransverseSlope);
            pRecord.SetFieldValue("SideSlope", this.m_SideSlope);
            pRecord.SetFieldValue("GrateCover", this.m_GrateCover);
            pRecord.SetFieldValue("InjStormFlow", this.m_InjStormFlow);
            pRecord.SetFieldValue("ContributingArea", this.m_ContributingArea);
            pRecord.SetFieldValue("MaxSpread", this.m_MaxSpread);
            pRecord.SetFieldValue("InterceptedFlow", this.m_InterceptedFlow);
            pRecord.SetFieldValue("CloggingPercentage", this.m_CloggingPercentage);
            pRecord.SetFieldValue("EffectiveLength", this.m_EffectiveLength);
            pRecord.SetFieldValue("EffectiveWidth", this.m_EffectiveWidth);
            pRecord.SetFieldValue("PerimeterFactor", this.m_PerimeterFactor);
            // Text columns are written through SetTextFieldValue with a size argument: 20 for the
            // descriptive codes and 32 for the vault feature names.
            base.SetTextFieldValue(pRecord, "InletClass", this.m_InletClass, 20);
            base.SetTextFieldValue(pRecord, "Type", this.m_InletType, 20);
            base.SetTextFieldValue(pRecord, "VaultShape", this.m_VaultShape, 20);
            base.SetTextFieldValue(pRecord, "InletLocation", this.m_InletLocation, 20);
            base.SetTextFieldValue(pRecord, "GutterType", this.m_GutterType, 20);
            base.SetTextFieldValue(pRecord, "VaultInsideFeature", this.m_VaultInsideFeature, 32);
            base.SetTextFieldValue(pRecord, "VaultOutsideFeature", this.m_VaultOutsideFeature, 32);
            // SecondID alone uses 0x1d as its size argument.
            base.SetTextFieldValue(pRecord, "SecondID", this.m_SecondID, 0x1d);
        }

        /// <summary>
        /// Inlets never report themselves as transitions.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsTransition()
        {
            return false;
        }

        /// <summary>
        /// The argument is ignored, so DomainElementType keeps returning 2 whatever a caller
        /// passes.
        /// </summary>
        public override void SetDomainElementType(int val)
        {
        }
    }
}
