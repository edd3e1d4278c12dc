/*
 * Base for importers that read comma-delimited rainfall tables into a DataTable, with helpers that
 * derived importers call in turn. ParseAndAssignColumnCaptions parses the file and captions the
 * data columns. ConvertDepthToIntensity then turns depths into intensities when the constructor
 * was told the data are depths. A parse error sets a private flag, which makes parsing return null
 * and conversion do nothing, so conversion has to follow parsing on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.Support.FileParser;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.StormSewer.Support.StormEvents.Australia
{
    public abstract class AustraliaRainfallImporerBase
    {
        /// <summary>
        /// isDepthData decides, for the object's lifetime, whether ConvertDepthToIntensity acts.
        /// </summary>
        public AustraliaRainfallImporerBase(AustralianIDFCollectionFieldListManager idfCollection, bool isDepthData)
        {
            IDFCollection = idfCollection;
            IsDepthData = isDepthData;
            InitializeAustralianRainfallRunoffData();
        }

        public abstract DataTable Import(string filename, string header);

        protected AustralianIDFCollectionFieldListManager IDFCollection
        {
            get;
            private set;
        }

        protected List<AustralianRainfallRunoff> AustralianRainfallRunoffData
        {
            get;
            private set;
        }

        protected bool IsDepthData
        {
            get;
            private set;
        }

        /// <summary>
        /// Each row gives, in constructor order, exceedances per year, annual exceedance
        /// probability, its one-in-x form and average recurrence interval. Rows run from 12
        /// exceedances per year down to 0.0002.
        /// </summary>
        private void InitializeAustralianRainfallRunoffData()
        {
            AustralianRainfallRunoffData = new List<AustralianRainfallRunoff>();
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(12.0, 100.0, 1.0, 0.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(6.0, 99.75, 1.002, 0.17));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(4.0, 98.17, 1.02, 0.25));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(3.0, 95.02, 1.05, 0.33));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(2.0, 86.47, 1.16, 0.5));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(1.0, 63.2, 1.58, 1.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.69, 50.00, 2.0, 1.44));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.5, 39.35, 2.54, 2.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.22, 20.0, 5.0, 4.48));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.2, 18.13, 5.52, 5.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.11, 10.0, 10.0, 9.49));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.05, 5.00, 20.0, 20.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.02, 2.00, 50.0, 50.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.01, 1.00, 100.0, 100.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.005, 0.50, 200.0, 200.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.002, 0.20, 500.0, 500.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.001, 0.10, 1000.0, 1000.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.0005, 0.05, 2000.0, 2000.0));
            AustralianRainfallRunoffData.Add(new AustralianRainfallRunoff(0.0002, 0.02, 5000.0, 5000.0));
        }

        protected DataTable ParseAndAssignColumnCaptions(string filename, TextFieldCollection fields, List<string> columnLabels)
        {
            TextFieldParser parser = new TextFieldParser(filename);
            parser.Delimeter = ',';
            parser.FileFormat = FileFormat.Delimited;
            parser.TextFields = fields;

            // Subscribing before ParseToDataTable lets a bad record set ImportFailed and stop the
            // parse at the first failure.
            parser.RecordFailed += new RecordFailedHandler(Parser_RecordFailed);
            DataTable table = parser.ParseToDataTable();

            if (!ImportFailed)
            {
                // Captions are set only when there is exactly one label per column after the first
                // two. An eight-column table needs six labels, and any other count leaves every
                // caption as the parser made it.
                if (table.Columns.Count - 2 == columnLabels.Count)
                {
                    for (int columnIndex = 2; columnIndex < table.Columns.Count; ++columnIndex)
                    {
                        table.Columns[columnIndex].Caption = columnLabels[columnIndex - 2];
                    }
                }
            }
            else
            {
                table = null;
            }

            return table;
        }

        /// <summary>
        /// The caption is looked up from the text manager with key, ARI and P2, and the field name
        /// is the ARI text itself.
        /// </summary>
        protected void InitializeColumn(string key, int i, string ARI, string P2, out string columnLabel, out string fieldName)
        {
            columnLabel = TextManager.Current[key, ARI, P2];
            fieldName = ARI;
        }

        protected void ConvertDepthToIntensity(DataTable rainfallData)
        {
            // After a failed parse, or for intensity data, the table is returned untouched.
            if (ImportFailed)
            {
                return;
            }
            if (!IsDepthData)
            {
                return;
            }

            foreach (DataRow row in rainfallData.Rows)
            {
                // The minutes column must hold doubles because it is unboxed directly. Every
                // column from index 2 on is treated as a depth.
                double durationInMinutes = (double)row[DURATION_IN_MIN_FIELD];
                double durationInHours = Unit.Hours.ConvertFrom(durationInMinutes, Unit.Minutes);
                for (int columnIndex = 2; columnIndex < rainfallData.Columns.Count; ++columnIndex)
                {
                    double depthInMillimeters = (double)row[columnIndex];
                    // For example, a 30-minute row gives 0.5 hours, so a 20 mm depth becomes 40
                    // mm/h, written over the depth in place.
                    double intensityInMillimetersPerHour = depthInMillimeters / durationInHours;
                    row[columnIndex] = intensityInMillimetersPerHour;
                }
            }
        }

        /// <summary>
        /// Logs the failing line number, its text and the parser's message, then clears Continue so
        /// parsing stops.
        /// </summary>
        private void Parser_RecordFailed(ref int CurrentLineNumber, string LineText, string ErrorMessage, ref bool Continue)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Error, this, "Parser_RecordFailed", "\nLine:  " + CurrentLineNumber + "\n" + LineText + "\n" + ErrorMessage);
            ImportFailed = true;
            Continue = false;
        }

        /// <summary>
        /// Set only by the failure handler, and once set it stays set for this instance, so later
        /// parses return null and later conversions are skipped.
        /// </summary>
        private bool ImportFailed
        {
            get;
            set;
        }

        protected const string DURATION_FIELD = "Duration";
        protected const string DURATION_IN_MIN_FIELD = "Duration in Minutes";
    }
}
