using System;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    /// <summary>
    /// Used by the gutter section broker (see <see cref="GutterSectionResultDataBroker"/>) to retrieve
    /// gutter sectional values. The methods need to return NaN or NaN array, because Dynamic Link Attributes
    /// will use them in the reporting, and instead of NaN results for all output timesteps, it would
    /// than report zeros. This is why if we can not find the result values we return NaN or NaN array.
    /// </summary>
    public class BoundingGutterSectionResultsDataBroker
    {
        /// <summary>
        /// Depth uses the first section for the start value and the last section for the stop
        /// value.
        /// </summary>
        public static BoundingGutterSectionResultsDataBroker GetBoundingDepthDataBroker(GutterDetailsOutputReader reader)
        {
            return new BoundingGutterSectionResultsDataBroker("BoundingDepthResults_DepthIn", "BoundingDepthResults_DepthOut", "GutterSection_DepthOut", reader);
        }

        public static BoundingGutterSectionResultsDataBroker GetBoundingSpreadDataBroker(GutterDetailsOutputReader reader)
        {
            return new BoundingGutterSectionResultsDataBroker("BoundingTopWidthResults_StartTopWidth", "BoundingTopWidthResults_StopTopWidth", "GutterSection_SpreadOut", reader);
        }

        private BoundingGutterSectionResultsDataBroker(string startFieldName, string stopFieldName, string readerFieldName, GutterDetailsOutputReader reader)
        {
            StartField = startFieldName;
            StopField = stopFieldName;
            ReaderField = readerFieldName;

            _Reader = reader;
        }

        public bool HasValidGutterResults(int elementID)
        {
            return _Reader.IsOpen() && _Reader.IsGutterLinkValid(elementID);
        }

        public object GetValue(string fieldName, int elementID, int timeStep)
        {
            // A link with no sections gives NaN rather than zero.
            int sectionCount = _Reader.GetGutterSectionCount(elementID);
            if (sectionCount == 0)
            {
                return Double.NaN;
            }

            if (fieldName == StartField)
            {
                return _Reader.GetDoubleSectionResultAtTime(timeStep, elementID, 0, ReaderField);
            }
            else if (fieldName == StopField)
            {
                return _Reader.GetDoubleSectionResultAtTime(timeStep, elementID, sectionCount - 1, ReaderField);
            }

            // Field names other than the start or stop name also give NaN.
            return Double.NaN;
        }

        public Array GetValuesOverTime(string fieldName, int elementID, Func<double[]> nanArrayGenerator)
        {
            if (fieldName == StartField)
            {
                return GetGutterSectionalLinkBoundingValuesOverTime(elementID, true, nanArrayGenerator);
            }
            else if (fieldName == StopField)
            {
                return GetGutterSectionalLinkBoundingValuesOverTime(elementID, false, nanArrayGenerator);
            }

            // Unknown field names return the caller-built NaN series so reporting shows gaps
            // instead of zeros.
            return nanArrayGenerator();
        }

        protected double[] GetGutterSectionalLinkBoundingValuesOverTime(int elementID, bool isStart, System.Func<double[]> nanArrayGenerator)
        {
            int sectionCount = _Reader.GetGutterSectionCount(elementID);
            if (sectionCount > 0)
            {
                // Start is section 0 and stop is the last section; with one section both read the
                // same section.
                int sectionIndex = isStart ? 0 : sectionCount - 1;
                return _Reader.GetSectionResultsOverTime(elementID, sectionIndex, ReaderField);
            }

            return nanArrayGenerator();
        }

        private GutterDetailsOutputReader _Reader;

        private string ReaderField { get; set; }
        private string StartField { get; set; }
        private string StopField { get; set; }
    }
}
