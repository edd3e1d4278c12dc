/*
 * Loads IDF curves stored on an engineering reference and turns each into an IDFCurve. Callers set
 * Reference and then call Initialize once. Initialize walks the reference's storm events
 * collection and records, for each row index, its return event and its nested IDF curve collection
 * in two maps. ReadIDF then reads one curve's times and intensities from those maps and labels the
 * curve with its formatted return event. MinimumTd, NumberSteps and Duration are only stored here,
 * for callers to use.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public class BuildRNFFromIDFElement : IBuildRNFFromIDFElement
    {
        public BuildRNFFromIDFElement()
        {
        }

        /// <summary>
        /// Needs Reference to be set first. The maps are never cleared, so a second call adds the
        /// same row indexes again and Dictionary.Add throws ArgumentException.
        /// </summary>
        public void Initialize()
        {
            IField idfCollectionField = this.Reference.EngineeringReferenceField( "StormEventsCollection" );
            ICollectionFieldListManager idfCurveCollection =
                ( ICollectionFieldListManager )idfCollectionField.GetValue(
                    this.Reference.Id );

            IUnitizedField rpField =
                idfCurveCollection.Field( "StormEventsCollection_ReturnEvent" ) as IUnitizedField;
            // The working unit is set once on the shared field, so every return event read in the
            // loop uses that unit.
            rpField.WorkingUnitIndex = ( UnitConversionManager.UnitIndex )274;

            for( int i = 0; i < idfCurveCollection.Count; i++ )
            {
                // Keys are row indexes 0 to Count - 1, so ReadIDF indexes and CurveCount follow
                // the collection's row order.
                this.ReturnEventMap.Add( i , rpField.GetDoubleValue( i ) );

                IField field = idfCurveCollection.Field( "IDFCurve" );
                ICollectionFieldListManager curve = field.GetValue( i )
                    as ICollectionFieldListManager;
                this.CurveMap.Add( i , curve );
            }
        }

        /// <summary>
        /// index must be a row index loaded by Initialize; any other value throws
        /// KeyNotFoundException from the map.
        /// </summary>
        public IDFCurve ReadIDF( int index )
        {
            ICollectionFieldListManager idfManager = this.CurveMap[index];

            IUnitizedField idfTimeField =
                idfManager.Field( "IDFCurve_IDFTime" ) as IUnitizedField;
            IUnitizedField idfIntensityField =
                idfManager.Field( "IDFCurve_IDFIntensity" ) as IUnitizedField;
            // Working units are fixed on the curve's fields before reading, so the results do not
            // depend on units set on these fields elsewhere.
            idfTimeField.WorkingUnitIndex = ( UnitConversionManager.UnitIndex )234;
            idfIntensityField.WorkingUnitIndex = ( UnitConversionManager.UnitIndex )110;

            NumericFormatter formatter = NewTimeLongFormatter();

            // Both arrays are sized to the curve's row count and paired by row. An empty curve
            // gives two empty arrays.
            double[] idfT = new double[idfManager.Count];
            double[] idfQ = new double[idfManager.Count];
            for( int i = 0; i < idfManager.Count; i++ )
            {
                idfT[i] = idfTimeField.GetDoubleValue( i );
                // Each intensity is divided by 3600.0 after it is read, so a stored 7200 becomes
                // 2. Times are kept exactly as read.
                idfQ[i] = idfIntensityField.GetDoubleValue( i ) / 3600.0;
            }

            // The return event is formatted in years and passed into the ReturnPeriodWithSuffix
            // text resource to build the curve label.
            string returnEventLabel = formatter.StringFromDoubleUnit(
                this.ReturnEventMap[index] , Unit.Years );
            string idfLabel = TextManager.Current[ "ReturnPeriodWithSuffix" , returnEventLabel ];
            IDFCurve curve = new IDFCurve( idfLabel ,
                this.ReturnEventMap[index] , idfT , idfQ );

            return curve;
        }

        public IEngineeringReference Reference
        {
            get
            {
                return m_reference;
            }
            set
            {
                m_reference = value;
            }
        }

        public double MinimumTd
        {
            get
            {
                return m_doubleMinimumTd;
            }
            set
            {
                m_doubleMinimumTd = value;
            }
        }

        public int NumberSteps
        {
            get
            {
                return m_intNumberSteps;
            }
            set
            {
                m_intNumberSteps = value;
            }
        }

        public double Duration
        {
            get
            {
                return m_doubleDuration;
            }
            set
            {
                m_doubleDuration = value;
            }
        }

        /// <summary>
        /// Zero until Initialize has run.
        /// </summary>
        public int CurveCount
        {
            get
            {
                return this.CurveMap.Count;
            }
        }

        private NumericFormatter NewTimeLongFormatter()
        {
            NumericFormatter formatter = new NumericFormatter( 1 , "time_long" ,
                                                               Unit.Years , "f" , 0 , Unit.Years ,
                                                               Unit.Years , true ,
                                                               TextManager.Current[ "time_long" ] );
            return formatter;
        }

        #region Private Member Variable Getter/Setters

        /// <summary>
        /// Created on first access, so Initialize can add to it without any setup in the
        /// constructor.
        /// </summary>
        private IDictionary<int , ICollectionFieldListManager> CurveMap
        {
            get
            {
                if( m_curveMap == null )
                {
                    m_curveMap = new Dictionary<int , ICollectionFieldListManager>();
                }

                return m_curveMap;
            }
        }

        private IDictionary<int , double> ReturnEventMap
        {
            get
            {
                if( m_returnEventMap == null )
                {
                    m_returnEventMap = new Dictionary<int , double>();
                }

                return m_returnEventMap;
            }
        }

        #endregion

        #region Private Member Variables

        private IEngineeringReference m_reference;
        private double m_doubleMinimumTd;
        private int m_intNumberSteps;
        private double m_doubleDuration;
        private IDictionary<int , ICollectionFieldListManager> m_curveMap;
        private IDictionary<int , double> m_returnEventMap;

        #endregion
    }
}
