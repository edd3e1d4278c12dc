/*
 * Combines two LID output readers behind one interface: a primary reader backed by a results file
 * and a catchment reader. Per-element queries go to the primary reader when its time-variant
 * header lists the element. Otherwise they go to the catchment reader when it reports hydrograph
 * results for that element, and failing both they yield NaN or an empty array. Whole-scenario
 * queries merge both readers' dictionaries, and min/max queries combine both ranges. Open and
 * IsOpen use only the primary reader, while Close closes both; the primary is cast to
 * ILIDOutputReaderIO and IHHResultsFileReader, and the catchment reader to ICatchmentOutputReader.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5.Output
{
    public class CompositeLIDOutputReader : ILIDOutputReader, ILIDOutputReaderIO
    {
        public CompositeLIDOutputReader( ILIDOutputReader lidOutputReader, ILIDOutputReader catchmentOutputReader )
        {
            LIDOutputReader = lidOutputReader;
            CatchmentLIDOutputReader = catchmentOutputReader;
        }

        /// <summary>
        /// Only the primary reader is opened; the catchment reader is not opened here.
        /// </summary>
        public bool Open()
        {
            return ( ( ILIDOutputReaderIO )LIDOutputReader ).Open();
        }

        public void Close(int scenarioID)
        {
            ( ( ILIDOutputReaderIO )LIDOutputReader ).Close( scenarioID );
            CatchmentOutputReader.Close( scenarioID );
        }

        /// <summary>
        /// Yields NaN when neither reader has results for the element, and the primary reader takes
        /// precedence when both could answer.
        /// </summary>
        public double GetLIDResultValue( TimeVariantFieldType lidFieldType, int elementID, int scenarioID, int timeStepIndex )
        {
            double retVal = double.NaN;

            if ( HasElementResults( elementID ) )
            {
                retVal = LIDOutputReader.GetLIDResultValue( lidFieldType, elementID, scenarioID, timeStepIndex );
            }
            else if ( CatchmentOutputReader.HasHydrographResults( elementID, scenarioID ) )
            {
                retVal = CatchmentLIDOutputReader.GetLIDResultValue( lidFieldType, elementID, scenarioID, timeStepIndex );
            }

            return retVal;
        }

        public double[] GetLIDResultValuesOverTime( TimeVariantFieldType lidFieldType, int elementID, int scenarioID )
        {
            double[] retVal = new double[ 0 ];

            if ( HasElementResults( elementID ) )
            {
                retVal = LIDOutputReader.GetLIDResultValuesOverTime( lidFieldType, elementID, scenarioID );
            }
            else if ( CatchmentOutputReader.HasHydrographResults( elementID, scenarioID ) )
            {
                retVal = CatchmentLIDOutputReader.GetLIDResultValuesOverTime( lidFieldType, elementID, scenarioID );
            }

            return retVal;
        }

        public double[] GetTimeStepsInSeconds( int elementID, int scenarioID )
        {
            double[] retVal = new double[ 0 ];

            if ( HasElementResults( elementID ) )
            {
                retVal = LIDOutputReader.GetTimeStepsInSeconds( elementID, scenarioID );
            }
            else if ( CatchmentOutputReader.HasHydrographResults( elementID, scenarioID ) )
            {
                retVal = CatchmentLIDOutputReader.GetTimeStepsInSeconds( elementID, scenarioID );
            }

            return retVal;
        }

        public System.Collections.IDictionary GetLIDResultValues( TimeVariantFieldType lidFieldType, int scenarioID, int timeStepIndex )
        {
            var retVal = new HmIDToDoubleHashtable();

            // The primary reader's values go in first, so on a duplicate element ID its value is
            // kept and the catchment value is dropped.
            AddResults( retVal, LIDOutputReader.GetLIDResultValues( lidFieldType, scenarioID, timeStepIndex ) );
            AddResults( retVal, CatchmentLIDOutputReader.GetLIDResultValues( lidFieldType, scenarioID, timeStepIndex ) );

            return retVal;
        }

        public System.Collections.IDictionary GetLIDResultValuesForElementIDs( TimeVariantFieldType lidFieldType,
            HmIDCollection elementIDs,
            int scenarioID,
            int timeStepIndex )
        {
            var retVal = new HmIDToDoubleHashtable();

            AddResults( retVal, LIDOutputReader.GetLIDResultValuesForElementIDs( lidFieldType, elementIDs, scenarioID, timeStepIndex ) );
            AddResults( retVal, CatchmentLIDOutputReader.GetLIDResultValuesForElementIDs( lidFieldType, elementIDs, scenarioID, timeStepIndex ) );

            return retVal;
        }

        public bool GetLIDMinMaxValues( int scenarioID, int elementTypeID, TimeVariantFieldType lidFieldType, ref double max, ref double min )
        {
            double min1 = double.NaN;
            double max1 = double.NaN;
            double min2 = double.NaN;
            double max2 = double.NaN;

            // These out-arguments are passed in max-then-min order, matching this method's own
            // parameters.
            var retVal1 = LIDOutputReader.GetLIDMinMaxValues( scenarioID, elementTypeID, lidFieldType, ref max1, ref min1 );
            var retVal2 = CatchmentLIDOutputReader.GetLIDMinMaxValues( scenarioID, elementTypeID, lidFieldType, ref max2, ref min2 );

            // Both succeeded, so the range widens to cover both: primary 2..10 and catchment 1..8
            // give min 1 and max 10. Math.Min and Math.Max return NaN if either side is NaN.
            if ( retVal1 && retVal2 )
            {
                min = System.Math.Min( min1, min2 );
                max = System.Math.Max( max1, max2 );
            }
            else if ( retVal1 && !retVal2 )
            {
                min = min1;
                max = max1;
            }
            else if ( !retVal1 && retVal2 )
            {
                min = min2;
                max = max2;
            }
            else
            {
                min = double.NaN;
                max = double.NaN;
            }

            return retVal1 && retVal2;
        }

        public bool IsOpen
        {
            get { return ( ( ILIDOutputReaderIO )LIDOutputReader ).IsOpen; }
        }

        /// <summary>
        /// Decides whether the primary reader owns an element. It opens the results file on demand,
        /// reads the time-variant header section, resolves the element's domain type, and checks
        /// that the type's element list contains the ID. A missing header section, a type ID of
        /// zero or less, or a null list all give false.
        /// </summary>
        private bool HasElementResults( int elementID )
        {
            if ( !LIDFileReader.IsOpen )
            {
                LIDFileReader.Open();
            }

            var reader = LIDFileReader.GetSectionOfType( OutputSectionType.TimeVariantHeader ) as ITimeVariantHeaderFileSectionReader;

            if ( reader != null )
            {
                var elementTypeID = reader.Header.DomainElementTypeID( elementID );

                if ( elementTypeID > 0 )
                {
                    var elementIDs = reader.Header.ElementIDsFor( elementTypeID );

                    if ( elementIDs != null )
                    {
                        return elementIDs.IndexOf( elementID ) > -1;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies integer-keyed double entries from the source into retVal, skipping keys already
        /// present so earlier sources win; the source is treated as an IHmIDToDoubleDictionary
        /// through an as-cast.
        /// </summary>
        private void AddResults( System.Collections.IDictionary retVal, System.Collections.IDictionary dictionary )
        {
            var vals = dictionary as IHmIDToDoubleDictionary;

            var enumerator = vals.GetEnumerator();

            while ( enumerator.MoveNext() )
            {
                if ( !retVal.Contains( enumerator.Int32Key ) )
                {
                    retVal.Add( enumerator.Int32Key, enumerator.DoubleValue );
                }
            }
        }

        private ILIDOutputReader LIDOutputReader { get; set; }

        private ILIDOutputReader CatchmentLIDOutputReader { get; set; }

        /// <summary>
        /// The primary reader viewed as a results file, used by HasElementResults to read the
        /// header.
        /// </summary>
        private IHHResultsFileReader LIDFileReader
        {
            get { return LIDOutputReader as IHHResultsFileReader; }
        }

        /// <summary>
        /// The catchment reader viewed as an ICatchmentOutputReader, used for the
        /// hydrograph-results check and for Close.
        /// </summary>
        private ICatchmentOutputReader CatchmentOutputReader
        {
            get { return CatchmentLIDOutputReader as ICatchmentOutputReader; }
        }
    }
}
