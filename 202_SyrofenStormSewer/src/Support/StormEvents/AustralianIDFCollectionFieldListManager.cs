using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.StormEvents.Australia;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class AustralianIDFCollectionFieldListManager : IDFCollectionFieldListManager
    {
        #region Const
        /// <summary>
        /// Expected first line of every accepted file; IsValidCopyright compares the line, or its
        /// first cell, against this exact text.
        /// </summary>
        private const string COPYRIGHT = "Copyright Commonwealth of Australia 2016 Bureau of Meteorology (ABN 92 637 533 532)";

        /// <summary>
        /// Table headings compared exactly against the third line of the file (only its first cell
        /// when that line ends with a comma) to choose the importer and whether values are depths
        /// or intensities.
        /// </summary>
        private const string FREQUENT_INTENSITY = "Very Frequent Design Rainfall Intensity (mm/h)";
        private const string FREQUENT_DEPTH = "Very Frequent Design Rainfall Depth (mm)";
        private const string RARE_INTENSITY = "Rare Design Rainfall Intensity (mm/h)";
        private const string RARE_DEPTH = "Rare Design Rainfall Depth (mm)";
        private const string IFD_INTENSITY = "IFD Design Rainfall Intensity (mm/h)";
        private const string IFD_DEPTH = "IFD Design Rainfall Depth (mm)";
        #endregion

        #region Constructor
        public AustralianIDFCollectionFieldListManager(IDFStormEventTreeNodeType stormEventGroupType, string name, IDomainDataSet domainDataSet, NumericPresentationManager npm, int stormEventGroupID, IMessageHandler messageHandler, IUndoableActionManager undoManager)
            : base(stormEventGroupType, name, domainDataSet, npm, stormEventGroupID, messageHandler, undoManager)
		{
        }
        #endregion

        #region IDFCollectionFieldListManager Overrides
        public override bool ImportTextFile(string filename)
        {
            bool success = false;
            AustraliaRainfallImporerBase rainfallFileImporter = null;
            string sourceNotes = null;
            string importFileName = null;
            // Holds the heading line followed by the note lines; later joined into the group
            // notes, and entries 3 and 4 are searched for the group label.
            List<string> notes = new List<string>();

            #region open file
            try
            {
                // Opened read-only with shared read access; the StreamReader detects a byte-order
                // mark to choose the encoding.
                using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (StreamReader reader = new StreamReader(file, true))
                    {
                        string line = reader.ReadLine();
                        // A null first line, as from an empty file, makes EndsWith throw inside
                        // IsValidCopyright, and the catch below turns that into a false result.
                        if (IsValidCopyright(line))
                        {
                            int noteDepth = 5;
                            if (line.EndsWith(","))
                            {
                                noteDepth = 4;
                            }

                            //skip the line following the copyright
                            reader.ReadLine();
                            //read first line of the data
                            string durationLine = reader.ReadLine();
                            // For a comma-terminated line only the first cell is kept, so a
                            // heading followed by empty cells still matches its constant.
                            if (durationLine.EndsWith(","))
                            {
                                string[] tokens = StringLibrary.GetTokens(durationLine, new char[] { ',' });
                                if (tokens.Length > 0)
                                    durationLine = tokens[0];
                            }

                            // At most one heading can match. The bool passed to each importer is
                            // true for depth headings and false for intensity headings; with no
                            // match the importer stays null and the import fails.
                            if (durationLine == FREQUENT_INTENSITY)
                                rainfallFileImporter = new FrequentRainfallImporter(this, false);
                            if (durationLine == FREQUENT_DEPTH)
                                rainfallFileImporter = new FrequentRainfallImporter(this, true);
                            if (durationLine == RARE_INTENSITY)
                                rainfallFileImporter = new RareRainfallImporter(this, false);
                            if (durationLine == RARE_DEPTH)
                                rainfallFileImporter = new RareRainfallImporter(this, true);
                            if (durationLine == IFD_INTENSITY)
                                rainfallFileImporter = new IFDRainfallImporter(this, false);
                            if (durationLine == IFD_DEPTH)
                                rainfallFileImporter = new IFDRainfallImporter(this, true);

                            if (rainfallFileImporter != null)
                            {
                                notes.Add(durationLine);
                                // Each note line that ends with a comma is reduced to its
                                // non-blank cells joined by single spaces, so "Location,,Site A,,"
                                // becomes "Location Site A"; other lines are kept exactly as read.
                                for (int i = 0; i < noteDepth; i++)
                                {
                                    string noteTemp = reader.ReadLine();

                                    //remove blank entries
                                    if (noteTemp.EndsWith(","))
                                    {
                                        string[] tokens = StringLibrary.GetTokens(noteTemp, new char[] { ',' });
                                        noteTemp = string.Empty;
                                        foreach (string str in tokens)
                                        {
                                            if (!string.IsNullOrEmpty(str.Trim()))
                                            {
                                                noteTemp = noteTemp + str + " ";
                                            }
                                        }
                                        noteTemp = noteTemp.Trim();
                                    }

                                    notes.Add(noteTemp);
                                }
                                // One line after the notes is skipped; the next is taken as the
                                // source notes handed to the importer.
                                reader.ReadLine();
                                sourceNotes = reader.ReadLine();

                                // When that line starts with two empty cells or with an "Annual
                                // Exceedance" heading, the following line is used instead.
                                if (sourceNotes.StartsWith(",,") || sourceNotes.StartsWith("Annual Exceedance"))
                                {
                                    sourceNotes = reader.ReadLine();
                                }

                                #region copy data to new file
                                // Every line after the source-notes line is copied unchanged into
                                // a new temporary file written as ASCII, and that file is what the
                                // importer reads.
                                importFileName = Path.GetTempFileName();

                                using (FileStream output = new FileStream(importFileName, FileMode.Create, FileAccess.Write, FileShare.Write))
                                {
                                    using (StreamWriter writer = new StreamWriter(output, System.Text.Encoding.ASCII))
                                    {
                                        while ((line = reader.ReadLine()) != null)
                                        {
                                            writer.WriteLine(line);
                                        }
                                    }

                                }

                                #endregion

                                success = true;
                            }
                            else
                            {
                                //no matching file found
                                success = false;
                            }
                        }
                        else
                        {
                            //not matching copyright
                            success = false;
                        }
                    }

                }
            }
            catch
            {
                //error opening source file
                success = false;
            }
            #endregion

            // The second phase runs only after the first succeeded and chose an importer.
            if (success && rainfallFileImporter != null)
            {
                ISupportElementManager supportManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

                try
                {
                    if (!string.IsNullOrEmpty(sourceNotes) && !string.IsNullOrEmpty(importFileName) && File.Exists(importFileName))
                    {
                        DataTable rainfallDataTable = rainfallFileImporter.Import(importFileName, sourceNotes);

                        // The temporary file is deleted as soon as Import returns, before the
                        // result is checked.
                        if (File.Exists(importFileName))
                        {
                            File.Delete(importFileName);
                        }

                        if (rainfallDataTable != null)
                        {
                            // Earlier curves are cleared and committed before loading, so the
                            // import replaces rather than appends.
                            Clear();
                            Commit();

                            // These three flags stay set for the whole load and are reset,
                            // followed by a Commit, in the finally block even when loading throws.
                            BatchEdit = true;
                            AddingRange = true;
                            IsLoading = true;
                            IEditField stormEvents = (IEditField)supportManager.SupportElementField(PropertyName.StormEventsCollection);
                            try
                            {
                                #region Load data from DataTable into RainfallDataManager fields
                                // The group's storm event list is a collection manager held as the
                                // value of the StormEventsCollection field for this group; it gets
                                // one row per return-period column.
                                ICollectionFieldListManager rainfallDataManager
                                    = (ICollectionFieldListManager)stormEvents.GetValue(StormEventGroupID);

                                IEditField stormEventTypeField = (IEditField)rainfallDataManager.Field(PropertyName.StormEventType);
                                IEditField stormEventUniqueStormIDField = (IEditField)rainfallDataManager.Field(PropertyName.StormEventsCollection_StormIdentifier);
                                IEditField returnPeriodField = (IEditField)rainfallDataManager.Field(PropertyName.StormEventsCollection_ReturnEvent);
                                IEditField stormEventCurveField = rainfallDataManager.Field("StormEvent_DimensionlessCurveLibraryGUID") as IEditField;
                                IUnitizedField returnPeriodUnitizedField = (IUnitizedField)returnPeriodField;
                                // Return periods below are written in years.
                                returnPeriodUnitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                                // Columns 0 and 1 are not curves (column 1 holds durations). Each
                                // later column whose name parses as a number becomes a return
                                // event with that number as its return period, so a column named
                                // "10" gives a 10-year event; columns whose names do not parse are
                                // skipped.
                                for (int c = 2; c < rainfallDataTable.Columns.Count; c++)
                                {
                                    double returns = StringLibrary.ParseDoubleAny(rainfallDataTable.Columns[c].ColumnName, Double.NaN);

                                    if (!double.IsNaN(returns))
                                    {
                                        int newRainfallIndex = rainfallDataManager.Add();

                                        // A new GUID string identifies the storm row; it is parsed
                                        // back below to tie the curve field created by
                                        // AddReturnEvent to this row.
                                        stormEventUniqueStormIDField.SetValue(newRainfallIndex, Guid.NewGuid().ToString());
                                        stormEventCurveField.SetValue(newRainfallIndex, rainfallDataTable.Columns[c].Caption);

                                        // create curve field
                                        string tagName = rainfallDataTable.Columns[c].ColumnName + ";" + rainfallDataTable.Columns[c].Caption;
                                        // The tag passed to AddReturnEvent is the column name and
                                        // caption joined by a semicolon, and the new curve field
                                        // is labelled with the caption.
                                        IField rainfallField = AddReturnEvent(tagName, new Guid((string)stormEventUniqueStormIDField.GetValue(newRainfallIndex)));
                                        rainfallField.Label = rainfallDataTable.Columns[c].Caption;

                                        stormEventTypeField.SetValue(newRainfallIndex, 2); //user defined
                                        returnPeriodField.SetValue(newRainfallIndex, returns);
                                    }
                                }

                                // Setting the list back on the field stores the new rows on the
                                // group.
                                stormEvents.SetValue(StormEventGroupID, rainfallDataManager);

                                // The loop below writes table column c into curve field c - 2,
                                // pairing curves with table columns by position.
                                FieldCollection rainfallColumns = Columns();
                                IEditField durationField = Field(PropertyName.IDFCurve_IDFTime) as IEditField;
                                NumericFormatter dFormat = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)];
                                IUnitizedField durationUnitizedField = (IUnitizedField)durationField;
                                // Duration and curve working units are first set from the current
                                // duration and hyetograph-depth display formatters.
                                durationUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(dFormat.DisplayUnit);

                                NumericFormatter uFormat = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HyetographDepth)];
                                for (int i = 0; i < rainfallColumns.Count; i++)
                                {
                                    IUnitizedField rainfallUnitizedField = (IUnitizedField)rainfallColumns[i];
                                    rainfallUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(uFormat.DisplayUnit);
                                }
                                            // Each table row adds one duration, read from column 1
                                            // as minutes, then writes that row's value into every
                                            // curve field.
                                            for (int r = 0; r < rainfallDataTable.Rows.Count; r++)
                                {
                                    double duration = (double)rainfallDataTable.Rows[r][1];

                                    int rainfallRow = AddDuration(duration, UnitConversionManager.UnitIndex.Minutes);
                                    for (int c = 2; c < rainfallDataTable.Columns.Count; c++)
                                    {
                                        double depth = (double)rainfallDataTable.Rows[r][c];
                                        IUnitizedField rainfallCurveUnitField = (IUnitizedField)rainfallColumns[c - 2];
                                        // Each value is written with the curve field's working
                                        // unit switched to minutes, after which the working unit
                                        // is set to the storage unit, so every curve field ends
                                        // the loop at its storage unit.
                                        rainfallCurveUnitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                                        ((IEditField)rainfallColumns[c - 2]).SetValue(rainfallRow, depth);
                                        rainfallCurveUnitField.WorkingUnitIndex = rainfallCurveUnitField.StorageUnitIndex;
                                    }
                                }
                                #endregion
                            }
                            finally
                            {
                                BatchEdit = false;
                                AddingRange = false;
                                IsLoading = false;
                                Commit();
                            }

                            IEditField notesField = supportManager.ModelingElementField(PropertyName.ModelingElementNotes) as IEditField;

                            // The notes are joined with line breaks and no trailing break; entries
                            // "H", "A", "B" become H, A and B on three lines.
                            string notesString = string.Empty;
                            for (int i = 0; i < notes.Count - 1; i++)
                            {
                                notesString += notes[i];
                                notesString += Environment.NewLine;
                            }

                            notesString += notes[notes.Count - 1];

                            notesField.SetValue(StormEventGroupID, notesString);

                            //auto set label
                            string labelName = notes[3];
                            // The group label comes from note entry 3, or else entry 4. A line
                            // that splits as CSV into exactly two cells with a non-empty second
                            // cell yields that cell, so "Name,Site A" gives "Site A". When entry 4
                            // does not split that way, its whole text is used, and an empty result
                            // leaves the label unchanged.
                            string[] label = StringLibrary.TokenizeCsv(labelName);
                            if (label.Length == 2 && !string.IsNullOrEmpty(label[1]))
                            {
                                labelName = label[1];
                            }
                            else
                            {
                                labelName = notes[4];
                                label = StringLibrary.TokenizeCsv(labelName);
                                if (label.Length == 2 && !string.IsNullOrEmpty(label[1]))
                                {
                                    labelName = label[1];
                                }
                            }

                            if (!string.IsNullOrEmpty(labelName))
                            {
                                IEditField nameField = supportManager.ModelingElementField(PropertyName.ModelingElementLabel) as IEditField;
                                nameField.SetValue(StormEventGroupID, labelName);
                            }

                            //add curve names
                            ICollectionFieldListManager rainfallList = stormEvents.GetValue(StormEventGroupID) as ICollectionFieldListManager;
                            // Storm event row j takes the caption of table column j + 2 as both
                            // its label and its curve library ID, pairing rows with columns by
                            // position.
                            IEditField curveNameField = rainfallList.Field(PropertyName.StormEventsCollection_Label) as IEditField;
                            IEditField curveNameIDField = rainfallList.Field("StormEvent_DimensionlessCurveLibraryGUID") as IEditField;
                            for (int j = 0; j < rainfallList.Count; j++)
                            {
                                curveNameField.SetValue(j, rainfallDataTable.Columns[j + 2].Caption);
                                curveNameIDField.SetValue(j, rainfallDataTable.Columns[j + 2].Caption);
                            }
                            // Written back so the label changes are stored on the group.
                            stormEvents.SetValue(StormEventGroupID, rainfallList);

                            success = true;
                        }
                        else
                        {
                            success = false;
                        }
                    }

                }
                catch
                {
                    success = false;
                }
            }

            return success;
        }
        /// <summary>
        /// Ignores the labels dictionary and the row ID: the curve at index i gets its own field
        /// label written into both the source field and the label field.
        /// </summary>
        protected override void SetCurveLabel(IEditField labelField, IEditField sourceField, IHmIDToObjectDictionary labels, FieldCollection fields, int i, int stormEventRowID)
        {
            sourceField.SetValue(i, fields[i].Label);
            labelField.SetValue(i, fields[i].Label);
        }
        #endregion
        
        #region Private Methods
        private bool IsValidCopyright(string copyright)
        {
            if (copyright.EndsWith(","))
            {
                string[] tokens = StringLibrary.GetTokens(copyright, new char[] { ',' });
                if (tokens.Length > 0 && tokens[0] == COPYRIGHT)
                    return true;
                else
                    return false;
            }
            else
            {
                if (copyright == COPYRIGHT)
                    return true;
                else
                    return false;
            }
        }
        #endregion
    }
}
