/*
 * Holds one InRoads pipe as it is imported. BasicInitialize fills the fields from the current
 * recordset row, and SetValuesToRecordSet writes a derived length and a few fields back. The
 * properties hand the remaining values to the pipe importer. GetElementLength takes half of each
 * neighbouring element's length off the plan length unless the length is user defined. For a
 * curved pipe (nonzero Radius), GetArcGeometry uses GetIncludedAngle and Polar to turn the center,
 * the radius and the sign of Delta into a polyline from StartPoint to EndPoint. The same namespace
 * also holds the IDF classes: each return period record owns a list of values, and InRoadsIDF
 * finds a record by its period.
 */
using System;

using Syrofen.Calculations.StormSewer; 
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
    public class InRoadsPipe : InRoadsClosedLink
    {
        #region Public Class Data Members
        public static string SHAPE_CIRCLE        = "Circle";
        public static string SHAPE_RECTANGLE     = "Rectangle";
        public static string SHAPE_BOX           = "Box";
        public static string SHAPE_TRIANGLE      = "Triangle";
        #endregion

        #region Private Class Members
        private int      m_NumBarrels;
        private double   m_XCenter;
        private double   m_YCenter;
        /// <summary>
        /// Zero means a straight pipe. Any nonzero value, of either sign, makes IsArc true.
        /// </summary>
        private double   m_Radius;
        /// <summary>
        /// Only its sign is used here. A negative value makes GetArcGeometry step clockwise, and it
        /// decides which end ArcStartPoint and ArcEndPoint return.
        /// </summary>
        private double   m_Delta;
        private double   m_UpstreamDiam;
        private double   m_DownstreamDiam;
        /// <summary>
        /// Set from the row in BasicInitialize, then replaced by the derived length each time
        /// SetValuesToRecordSet runs.
        /// </summary>
        private double   m_PipeLength;
        private double   m_ContributingZone;
        /// <summary>
        /// When above zero, the pipe importer builds a diversion rating curve from this value.
        /// </summary>
        private double   m_SplitPercentage;
        /// <summary>
        /// Appears as the third number in the catalog label.
        /// </summary>
        private double   m_Thickness;
        private String   m_InsideFeature;
        private String   m_OutsideFeature;
        private Boolean  m_IsDiversion;

        private double   m_InjSanitaryFlow;
        #endregion

    #region Public Methods

        // Default Constructor
        public InRoadsPipe()
        {
            // Zero radius keeps a new pipe straight until BasicInitialize reads a value. The
            // feature names start as "Default", so SetValuesToRecordSet has text to write even if
            // they are never set.
            m_Radius        = 0;
            m_InsideFeature = m_OutsideFeature = "Default";
            m_IsDiversion  = false;
        }//InRoadsPipe()

        public override int DomainElementType()
        {
            return 3;
        } // DomainElementType()

        public override void BasicInitialize()
        {
            // Base values are read first, then the pipe-specific fields.
            base.BasicInitialize();

            /* Handle pipe element's custom values*/
            Object valueObj = GetRecordsetValue("Radius", 0.0, true);
            // The cast assumes the value comes back as a boxed double. The 0.0 default passed in
            // is itself a double.
            double Radius = (double)valueObj;
            Radius = (double)valueObj;
            m_Radius = Radius;

            valueObj = GetRecordsetValue("XCenter", 0.0, true);
            double XCenter = (double)valueObj;
            XCenter = (double)valueObj;
            m_XCenter = XCenter;

            valueObj = GetRecordsetValue("YCenter", 0.0, true);
            double YCenter = (double)valueObj;
            YCenter = (double)valueObj;
            m_YCenter = YCenter;

            valueObj = GetRecordsetValue("Delta", 0.0, true);
            double Delta = (double)valueObj;
            Delta = (double)valueObj;
            m_Delta = Delta;

            valueObj = GetRecordsetValue("UpstreamDiam", 0.0, true);
            double UpstreamDiam = (double)valueObj;
            UpstreamDiam = (double)valueObj;
            m_UpstreamDiam = UpstreamDiam;


            valueObj = GetRecordsetValue("DownstreamDiam", 0.0, true);
            double DownstreamDiam = (double)valueObj;
            DownstreamDiam = (double)valueObj;
            m_DownstreamDiam = DownstreamDiam;

            valueObj = GetRecordsetValue("PipeLength", 0.0);
            double PipeLength = (double)valueObj;
            PipeLength = (double)valueObj;
            m_PipeLength = PipeLength;

            valueObj = GetRecordsetValue("ContributingZone", 0.0);
            double ContributingZone = (double)valueObj;
            ContributingZone = (double)valueObj;
            m_ContributingZone = ContributingZone;

            valueObj = GetRecordsetValue("SplitPercentage", 0.0);
            double SplitPercentage = (double)valueObj;
            SplitPercentage = (double)valueObj;
            m_SplitPercentage = SplitPercentage;

            valueObj = GetRecordsetValue("Height", 0.0);
            double height = (double)valueObj;
            height = (double)valueObj;
            // Height goes to the inherited property, not to a field of this class. The crown
            // elevations and the catalog label read it from there.
            Height = height;

            valueObj = GetRecordsetValue("Thickness", 0.0, true);
            double Thickness = (double)valueObj;
            Thickness = (double)valueObj;
            m_Thickness = Thickness;

            // Figure out state
            valueObj = GetRecordsetValue("Status", "", true);
            // Only a status equal to "Fixed" locks the pipe against design. Any other status,
            // including the empty default, leaves AllowDesign true.
            String statusStr = valueObj as String;
            if (statusStr.CompareTo("Fixed") == 0)
            {
                this.AllowDesign = false;
            }
            else
            {
                this.AllowDesign = true;
            }
        } // BasicInitialize()

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            // Base fields are written first. The pipe then stores the length from
            // GetElementLength, not the value loaded in BasicInitialize, so the written PipeLength
            // follows the current neighbours.
            base.SetValuesToRecordSet(pRecord);
            double length = this.GetElementLength();
            m_PipeLength = length;
            pRecord.SetFieldValue("PipeLength", length);
            pRecord.SetFieldValue("ContributingZone", m_ContributingZone);
            pRecord.SetFieldValue("SplitPercentage", m_SplitPercentage);
            SetTextFieldValue(pRecord, "InsideFeature", m_InsideFeature, 32);
            SetTextFieldValue(pRecord, "OutsideFeature", m_OutsideFeature, 32);
        }//SetValuesToRecordSet()

        public override string GetElementType()
        {
            return "Pipe";
        }//GetElementType()


        public override bool IsDiversionLink()
        {
            // The flag is set only through the IsDiversion property and starts as false.
            return m_IsDiversion;
        }

        /// <summary>
        /// Fills height, width, thickness, material and shape text, in that order. Height 1.2,
        /// width 1.5, thickness 0.1, material Concrete and a box shape give "1.2 x 1.5 x 0.1
        /// Concrete " followed by the box text from TextManager. The numbers use double.ToString
        /// with the current culture.
        /// </summary>
        public string BuildCatalogConduitLabel()
        {
            string format = "{0} x {1} x {2} {3} {4}";
            string mat = this.Material;
            double w = this.Width;
            string sw = w.ToString();

            double h = this.Height;
            string sh = h.ToString();

            double th = this.m_Thickness;
            string sth = th.ToString();

            string shape = string.Empty;
            // Shape names are matched ignoring case. A shape that none of the four tests matches
            // leaves the shape text empty, so the label ends in a space.
            if (string.Equals(this.Shape, SHAPE_CIRCLE, StringComparison.OrdinalIgnoreCase))
            {
                shape = TextManager.Current["catalogconduitshape_circularpipetype"];
            }
            else if (string.Equals(this.Shape, SHAPE_BOX, StringComparison.OrdinalIgnoreCase))
            {
                shape = TextManager.Current["catalogconduitshape_boxpipetype"];
            }
            else if (string.Equals(this.Shape, SHAPE_ELLIPTICAL, StringComparison.OrdinalIgnoreCase))
            {
                shape = TextManager.Current["catalogconduitshape_ellipticalpipetype"];
            }
            else if (string.Equals(this.Shape, SHAPE_PIPE_ARCH, StringComparison.OrdinalIgnoreCase))
            {
                shape = TextManager.Current["catalogconduitshape_pipearchtype"];
            }
            // The pipe importer uses this label as the key into ConduitLibraryMap, so pipes whose
            // values give equal labels share one catalog entry.
            object[] @params = { sh, sw, sth, mat, shape };
            string lbl = string.Format(format, @params);

            return lbl;
        }

        public override double GetElementLength()
        {
            bool boolTemp = true;
            // A user-defined length is returned as is, with nothing trimmed.
            if (IsUserDefinedLength == boolTemp)
            {
                return PlanLength;
            }

            /* Length = configured length - half of upstream length - half of downstream length */
            double upLength;
            double dnLength;
            if (UpstreamElement != null)
                upLength = UpstreamElement.GetElementLength();
            else
                upLength = 0.0;

            if (DownstreamElement != null)
                dnLength = DownstreamElement.GetElementLength();
            else
                dnLength = 0.0;

            // Half of each neighbour's length is removed. A plan length of 50 with an upstream
            // length of 4 and a downstream length of 6 gives 50 - 2 - 3 = 45. A missing neighbour
            // counts as 0.
            double length = PlanLength - (upLength * 0.5) - (dnLength * 0.5);

            return length;
        } // GetElementLength()

        public override double GetUpstreamCrownElevation()
        {
            // The crown is the invert plus the pipe height. For example, an invert of 100.0 and a
            // height of 1.5 give 101.5.
            return (InvertIn + Height);
        }

        public override double GetDownstreamCrownElevation()
        {
            return (InvertOut + Height);
        }

        public bool IsArc
        {
            get
            {
                // Only the radius decides this. The center and Delta are not checked.
                bool boolTemp = Math.Abs(m_Radius) > 0.0;
                return boolTemp;
            }
        }

        public int NumBarrels
        {
            get { return m_NumBarrels; }
            set { m_NumBarrels = value; }
        }

        public double XCenter
        {
            get { return m_XCenter; }
            set { m_XCenter = value; }
        }

        public double YCenter
        {
            get { return m_YCenter; }
            set { m_YCenter = value; }
        }

        public double Radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public double Delta
        {
            get { return m_Delta; }
            set { m_Delta = value; }
        }

        public double UpstreamDiam
        {
            get { return m_UpstreamDiam; }
            set { m_UpstreamDiam = value; }
        }

        public double DownstreamDiam
        {
            get { return m_DownstreamDiam; }
            set { m_DownstreamDiam = value; }
        }

        public double PipeLength
        {
            get { return m_PipeLength; }
            set { m_PipeLength = value; }
        }

        public double ContributingZone
        {
            get { return m_ContributingZone; }
            set { m_ContributingZone = value; }
        }

        public double SplitPercentage
        {
            get { return m_SplitPercentage; }
            set { m_SplitPercentage = value; }
        }
               
        public double Thickness
        {
            get { return m_Thickness; }
            set { m_Thickness = value; }
        }

        public String InsideFeature
        {
            get { return m_InsideFeature; }
            set { m_InsideFeature = value; }
        }

        public String OutsideFeature
        {
            get { return m_OutsideFeature; }
            set { m_OutsideFeature = value; }
        }

        public double InjSanitaryFlow
        {
            get { return m_InjSanitaryFlow; } set { m_InjSanitaryFlow = value; }
        }

        public bool IsDiversion
        {
            get { return m_IsDiversion; }
            set { m_IsDiversion = value; }
        }


        /// <summary>
        /// Returns StartPoint, then interior points on the circle around (XCenter, YCenter), then
        /// EndPoint. The number of segments equals the arc's middle ordinate rounded up.
        /// </summary>
        public GeometryPoint[] GetArcGeometry()
        {
            GeometryPoint centerPoint = new GeometryPoint(m_XCenter, m_YCenter);
            double theta = GetIncludedAngle();
            // For radius 100 and a chord of 100, theta = 2 asin(0.5) ≈ 1.047 rad. The middle
            // ordinate is (1 - cos 0.524) × 100 ≈ 13.4, so modd = 14.
            double middleOrdinate = (1.0 - Math.Cos(theta * 0.5)) * m_Radius;
            double modd = Math.Ceiling(middleOrdinate);
            // The radius cancels out, leaving theta / modd. In the example that is about 0.0748
            // rad, the angle each segment covers.
            double stepAngle = ((m_Radius * theta) / modd) / m_Radius;
            double delta = m_Delta;
            double angle;
            GeometryPoint startPoint;
            // A negative Delta makes the angle go down at each step, which is clockwise from the
            // start point.
            if (delta < 0.0)
            {
                stepAngle = -stepAngle;
            }

            // Angles are measured from the start point, matching the first array entry
            // StartPoint().
            startPoint = StartPoint();

            // This is the start point's direction from the center. It is treated as degrees and
            // converted to radians, and the first interior point lies one step beyond it.
            double startPointAngle = MathLibrary.CalculateAngleOfLine(centerPoint, startPoint);
            angle = MathLibrary.DegreesToRadians(startPointAngle) + stepAngle;
            int numVertices = 0;
            int i=1;
            double endingNumber = modd;

            // This loop only counts. numVertices ends as modd - 1 when modd is above 1 (13 in the
            // example) and 0 otherwise.
            if (1.0 < endingNumber)
            {
                do
                {
                    ++numVertices;
                    ++i;
                }
                while (i < endingNumber);
            }

            // Two extra slots hold the exact start and end points, giving 15 entries in the
            // example. A middle ordinate of at most 1 gives only those two points.
            GeometryPoint[] points = new GeometryPoint[numVertices + 2];
            GeometryPoint point = StartPoint();
            points[0] = point;
            int j = 1;
            endingNumber = modd;

            GeometryPoint pt;

            // Fills entries 1 to modd - 1 by stepping the angle each time.
            if (1.0 < endingNumber)
            {
                do
                {
                    pt = Polar(centerPoint, angle, m_Radius);
                    points[j] = pt;
                    angle += stepAngle;
                    ++j;
                }
                while (j < endingNumber);
            }

            // The last slot takes EndPoint, not a computed point, so the polyline ends exactly on
            // the pipe's end.
            pt = EndPoint();
            points[numVertices + 1] = pt;
            return points;
        }
        #endregion


        #region Private Class Methods

        /// <summary>
        /// Finds the central angle from the radius and the chord between the begin and end
        /// coordinates: 2 asin(chord / 2R). For a positive radius the result is at most π. The
        /// chord must not exceed twice the radius, or Asin gives NaN.
        /// </summary>
        double GetIncludedAngle()
        {
            double chordLen = GeometryLibrary.GetDistance(XBegin, YBegin, XEnd, YEnd);
            double includedAngle = Math.Asin(chordLen / (m_Radius *2.0)) * 2.0;
            return includedAngle;
        }

        /// <summary>
        /// Subtracts end from start, so the vector points from end toward start.
        /// </summary>
        GeometryPoint GetVector(GeometryPoint start, GeometryPoint end)
        {
            GeometryPoint vec = new GeometryPoint(start.x - end.x, start.y - end.y);
            return vec;
        }

        /// <summary>
        /// Adds the vector to the start point, one coordinate at a time.
        /// </summary>
        GeometryPoint AddPoint(GeometryPoint start, GeometryPoint vec)
        {
            GeometryPoint sum = new GeometryPoint(start.x + vec.x, start.y + vec.y);
            return sum;
        }
        
        /// <summary>
        /// Returns frompt moved by dist along the direction (cos angle, sin angle). The angle is in
        /// radians and measured counterclockwise from the +x axis.
        /// </summary>
        GeometryPoint Polar(GeometryPoint frompt, double angle, double dist)
        {
            GeometryPoint delta = new GeometryPoint(Math.Cos(angle) * dist, Math.Sin(angle) * dist);
            GeometryPoint point1 = delta;
            GeometryPoint  point;
            GeometryPoint point2 = frompt;
            point = new GeometryPoint(point2.x + point1.x, point2.y + point1.y);
            return point;
        }

        GeometryPoint ArcStartPoint()
        {
            // A positive Delta gives StartPoint. Zero or a negative Delta gives EndPoint.
            // ArcEndPoint mirrors this, so the two always return opposite ends.
            if (m_Delta > 0.0)
            {
                return StartPoint();
            }
            else
                return EndPoint();
        }

        GeometryPoint ArcEndPoint()
        {
            if (m_Delta > 0.0)
            {
                return EndPoint();
            }
            else
                return StartPoint();
        }
        #endregion
    }//class InRoadsPipe
}//namespace Syrofen.StormSewer.Support.InRoads.Data
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    // ***************************************************************************
    // This class stores the return period value for storm design in the IDF. Use 
    // Return to fetch the value by passing year (return period). For example  
    // the return value for a 25 year storm is stored in return period 25.    
    // ***************************************************************************
    public class InRoadsIDFReturnPeriod
    {
        #region Private Class Members
        private double    m_period;    // return value (return year period) passed
        private System.Collections.ArrayList  m_values; //list of return values passed
        #endregion

        #region Public Methods
        public InRoadsIDFReturnPeriod() { }
        #endregion
       
        #region Properties
        public double Period
        {
            set { m_period = value;}
            get { return m_period; }
        } // Period
        /// <summary>
        /// The list is created empty on first read, so callers can add to it without a null check.
        /// Assigning null makes the next read create a fresh list.
        /// </summary>
        public System.Collections.ArrayList Values
        {
            get
            {
                if (m_values == null)
                    m_values = new System.Collections.ArrayList();
                return m_values;
            }
            set { m_values = value; }
        } // Values
        #endregion
    } // InRoadsIDFReturnPeriod
    
    // ***************************************************************************
    // This class maintains IDF for InRoads where each return periods are stored in 
    // return period.
    // ***************************************************************************
    public class InRoadsIDF
    {
        #region Private Class Members
        private System.Collections.ArrayList m_returnPeriods = null;
        private int                 m_numberOfFrequencies;   // saved but not used
        private System.Collections.ArrayList m_frequencies = null; //saved but not used
        #endregion
        
        #region Public Methods
        public InRoadsIDF() { }  // ctor
        #endregion

        #region Properties
        public int NumberOfFrequencies
        {
            set { m_numberOfFrequencies = value; }
            get { return m_numberOfFrequencies; }
        } // NumberOfFrequencies

        public System.Collections.ArrayList Frequencies
        {
            get
            {
                if ( m_frequencies == null )
                    m_frequencies = new System.Collections.ArrayList();
                return m_frequencies;
            }
            set { m_frequencies = value; }
        } // Frequencies

        /// <summary>
        /// Created on first read in the same way as Values. Each entry is expected to be an
        /// InRoadsIDFReturnPeriod for ReturnPeriod to read it.
        /// </summary>
        public System.Collections.ArrayList ReturnPeriods
        {
            get 
            {
                if ( m_returnPeriods == null )
                    m_returnPeriods = new System.Collections.ArrayList();
                return m_returnPeriods;
            }
            set { m_returnPeriods = value; }
        } // ReturnPeriods
        
        /// <summary>
        /// Searches the list in order and returns the first record whose Period equals the
        /// requested whole number. Later duplicates are never reached. A Period of 25.0 matches 25,
        /// while 25.5 matches no request.
        /// </summary>
        public InRoadsIDFReturnPeriod ReturnPeriod(int period)
        {
            int j=0;
            while (j<this.ReturnPeriods.Count)
            {
                InRoadsIDFReturnPeriod r = this.ReturnPeriods[j] as InRoadsIDFReturnPeriod;
                if (r.Period == period)
                {
                    return r;
                }
                j++;
            }
            return null;    // null is returned return period not found
        } // ReturnPeriod

        #endregion
    } // InRoadsIDF
}//namespace Syrofen.StormSewer.Support.InRoads.Data
