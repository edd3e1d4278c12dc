/*
 * Builds an HTML animation page for a pipe network. It reads three user-chosen pipe quantities
 * (size, speed and color) plus flow for every pipe. It then copies a page template and its
 * resource files into a target folder and splices in a JSON block of labels, values, flow
 * direction and polyline coordinates. Execute drives the whole sequence, and its call order
 * matters because the steps share state through fields: GetChosenFields fills m_chosenFields slot
 * by slot through currentFieldIndex, GetUnits reads slots 0 to 2 to record unit names, and
 * WriteJSONToTxtFile builds the output path from m_saveLocation and m_modelAnimationName. A failed
 * write is retried under a new file name a limited number of times.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support
{
    class BubbleGeneratorJSONCreator
    {
        private IDomainDataSet m_dataSet;
        private IProject m_project;
        private int m_sizeId;
        private int m_speedId;
        private int m_colorId;
        private string m_saveLocation;
        private bool m_wasAttemptSuccessful = false;
        /// <summary>
        /// Maps the integer value of a field choice to the field name looked up in the data set: 1
        /// and 2 are pipe hydraulic results, 3 is the physical diameter input, and 4 and 5 are
        /// water quality results. GetChosenResultFieldData(int) relies on this numbering to pick
        /// the field source.
        /// </summary>
        private Dictionary<int, string> m_dictionaryOfIdsAndResultFields = new Dictionary<int, string>();
        /// <summary>
        /// Next free slot in m_chosenFields; it is only ever advanced, never reset, so each
        /// GetChosenFields call fills the slot after the previous one.
        /// </summary>
        private int currentFieldIndex = 0;
        /// <summary>
        /// Counts write attempts for the retry in WriteJSONToTxtFile; together with the limit below
        /// it allows five attempts in total.
        /// </summary>
        private int m_numberOfAttempts = 1;
        private const int m_maxNumberOfAttempts = 5;
        private string m_sizeFieldUnit;
        private string m_speedFieldUnit;
        private string m_colorFieldUnit;
        /// <summary>
        /// Execute fills slots 0, 1 and 2 with the fields for size, speed and color, in that order;
        /// a slot is null when its choice matched no known field type.
        /// </summary>
        private IUnitizedField[] m_chosenFields = new IUnitizedField[4];
        /// <summary>
        /// Appended to m_modelAnimationName to form the output file name.
        /// </summary>
        private string m_htmlTag = ".html";
        /// <summary>
        /// The constructor always replaces this value with its fileName argument.
        /// </summary>
        private string m_modelAnimationName = "WaterGemsModelTest";

        /// <summary>
        /// sizeId, speedId and colorId are cast to BubbleFieldType in Execute, so they carry that
        /// enum's integer values; fileName becomes the base name of the generated page.
        /// </summary>
        public BubbleGeneratorJSONCreator(IDomainDataSet dataSet, IProject project, int sizeId, int speedId, int colorId, string fileName)
        {
            m_dataSet = dataSet;
            m_project = project;
            m_sizeId = sizeId;
            m_speedId = speedId;
            m_colorId = colorId;
            m_modelAnimationName = fileName;
            // The lookup table must be filled before Execute runs, since every field lookup
            // indexes it.
            InitializeDictionary();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this a second time on the same instance throws
        /// ArgumentException for the duplicate keys.
        /// </summary>
        public void InitializeDictionary()
        {
            m_dictionaryOfIdsAndResultFields.Add(1, "IdahoPipeResults_PipeDischarge");
            m_dictionaryOfIdsAndResultFields.Add(2, "IdahoPipeResults_PipeVelocity");
            m_dictionaryOfIdsAndResultFields.Add(3, "Physical_PipeDiameter");
            m_dictionaryOfIdsAndResultFields.Add(4, "IdahoWaterQualityResults_CalculatedConcentration");
            m_dictionaryOfIdsAndResultFields.Add(5, "IdahoWaterQualityResults_CalculatedAge");
        }

        public void Execute(string filePath)
        {
            // Kept in a field because WriteJSONToTxtFile and MoveResourcesToSelectedDirectory read
            // the folder from m_saveLocation rather than from their parameters.
            m_saveLocation = filePath;
            IDomainElementManager pipes = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            // These IDs become the keys of the zero-filled maps built by GetChosenResultFieldData.
            HmIDCollection pipeIds = pipes.ElementIDs();

            // The three calls must run in size, speed, color order: each fills the next slot of
            // m_chosenFields, and the GetUnits calls below read slots 0, 1 and 2 assuming that
            // order.
            GetChosenFields((BubbleFieldType)m_sizeId);
            GetChosenFields((BubbleFieldType)m_speedId);
            GetChosenFields((BubbleFieldType)m_colorId);

            m_sizeFieldUnit = GetUnits(m_chosenFields[0], (BubbleFieldType)m_sizeId);
            m_speedFieldUnit = GetUnits(m_chosenFields[1], (BubbleFieldType)m_speedId);
            m_colorFieldUnit = GetUnits(m_chosenFields[2], (BubbleFieldType)m_colorId);

            IDictionary sizeChoice = GetChosenResultFieldData((BubbleFieldType)m_sizeId, pipeIds);
            IDictionary speedChoice = GetChosenResultFieldData((BubbleFieldType)m_speedId, pipeIds);
            IDictionary colorChoice = GetChosenResultFieldData((BubbleFieldType)m_colorId, pipeIds);
            // Flow is always read, whatever the user chose, because its sign decides the
            // IsFlowReversed flag written for each pipe.
            IDictionary flowRateChoice = GetChosenResultFieldData(BubbleFieldType.Flow, pipeIds);

            // Resources are copied before the page is written so that the generated page has its
            // script, stylesheet and icons beside it in the target folder.
            MoveResourcesToSelectedDirectory();

            // filePath is passed on, but WriteJSONToTxtFile replaces it with a path built from
            // m_saveLocation and the animation name.
            WriteJSONToTxtFile(filePath, pipes, sizeChoice, speedChoice, colorChoice, flowRateChoice);
        }

        /// <summary>
        /// This method stores the field for the given field type in the next slot of the chosen fields
        /// </summary>
        /// <param name="bubbleFieldType"></param>
        public void GetChosenFields(BubbleFieldType bubbleFieldType)
        {
            // Records whether a case filled the slot, so that an unknown type still uses up one
            // slot.
            bool switchCalled = false;

            // The enum's integer value is used as the key into m_dictionaryOfIdsAndResultFields,
            // so each handled type must match one of the keys 1 to 5; diameter is read as a
            // physical input field, while the other four are engine results.
            switch (bubbleFieldType)
            {
                case BubbleFieldType.Diameter:
                    m_chosenFields[currentFieldIndex] = (IUnitizedField)m_dataSet.FieldManager.DomainElementField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoPipeElementManager);
                    currentFieldIndex++;
                    switchCalled = true;
                    break;
                case BubbleFieldType.Concentration:
                case BubbleFieldType.Age:
                    m_chosenFields[currentFieldIndex] = (IUnitizedField)m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], "EpaNetEngine", "IdahoWaterQualityResults");
                    currentFieldIndex++;
                    switchCalled = true;
                    break;
                case BubbleFieldType.Flow:
                case BubbleFieldType.Velocity:
                    m_chosenFields[currentFieldIndex] = (IUnitizedField)m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], "EpaNetEngine", "IdahoPipeResults");
                    currentFieldIndex++;
                    switchCalled = true;
                    break;
                default:
                    break;
            }
            // Any type not listed above stores null and still advances the index, which keeps
            // speed in slot 1 and color in slot 2 even when size is unset; GetUnits turns a null
            // slot into "default".
            if(switchCalled == false)
            {
                m_chosenFields[currentFieldIndex] = null;
                currentFieldIndex++;
            }
        }

        /// <summary>
        /// This method gets the field data from each user chosen field
        /// </summary>
        /// <param name="bubbleFieldType"></param>
        /// <param name="pipeIds"></param>
        /// <returns></returns>
        public IDictionary GetChosenResultFieldData(BubbleFieldType bubbleFieldType, HmIDCollection pipeIds)
        {
            // Pre-filled with 0 for every pipe, so that a choice mapping to no field still gives
            // each pipe a value that WriteJSONToTxtFile can cast to double.
            IDictionary returnedDictionary = new Dictionary<int, double>();

            for (int i = 0; i < pipeIds.Count; i++)
            {
                returnedDictionary.Add(pipeIds[i], 0d);
            }

            IUnitizedField chosenFields = null;
            
            switch(bubbleFieldType)
            {
                case BubbleFieldType.Diameter:
                    chosenFields = (IUnitizedField)m_dataSet.FieldManager.DomainElementField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoPipeElementManager);
                    break;
                case BubbleFieldType.Concentration:
                case BubbleFieldType.Age:
                    chosenFields = (IUnitizedField)m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], "EpaNetEngine", "IdahoWaterQualityResults");
                    break;
                case BubbleFieldType.Flow:
                case BubbleFieldType.Velocity:
                    chosenFields = (IUnitizedField)m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[(int)bubbleFieldType], "EpaNetEngine", "IdahoPipeResults");
                    break;
                default:
                    break;
            }

            // When a field was found, the zero map is discarded and the field's own value map is
            // returned instead.
            if(chosenFields == null)
            {
                return returnedDictionary;
            }
            else
            {
                return chosenFields.GetValues();
            }
        }

        /// <summary>
        /// This method gets the display unit of the field the user wants
        /// </summary>
        /// <param name="bubbleFieldType"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public UnitConversionManager.UnitIndex GetDisplayUnitForField(BubbleFieldType bubbleFieldType, IUnitizedField field)
        {
            string displayedString = StandardNumericFormatters.Diameter.ToString();
            switch(bubbleFieldType)
            {
                case BubbleFieldType.Diameter:
                    displayedString = StandardNumericFormatters.Diameter.ToString();
                    break;
                case BubbleFieldType.Concentration:
                    displayedString = StandardNumericFormatters.Concentration.ToString();
                    break;
                case BubbleFieldType.Age:
                    displayedString = StandardNumericFormatters.Time_Extended.ToString();
                    break;
                case BubbleFieldType.Flow:
                    displayedString = StandardNumericFormatters.Flow.ToString();
                    break;
                case BubbleFieldType.Velocity:
                    displayedString = StandardNumericFormatters.Velocity.ToString();
                    break;
            }

            // The returned unit index comes from the project's numeric formatter registered under
            // the field's own formatter name, converted through the unit manager; field must
            // implement IDomainField or the cast throws.
            NumericFormatter choice = m_project.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
            return UnitConversionManager.Current.UnitIndexFor(choice.DisplayUnit);             
        }

        /// <summary>
        /// This method gets the data from each field the user selects in the Animation Menu
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pipeIds"></param>
        /// <returns></returns>
        public IDictionary GetChosenResultFieldData(int id, HmIDCollection pipeIds)
        {
            // Selects the source by raw integer: 0 gives zeros for every pipe, 3 the physical
            // diameter, 4 and 5 water quality results, and 1 or 2 pipe results. For example, id 5
            // reads the calculated age from the water quality results. Any other value, such as 6
            // or -1, fails in the dictionary lookup with KeyNotFoundException.
            if (id == 0)
            {
                IDictionary returnedDictionary = new Dictionary<int, double>();
                for (int i = 0; i < pipeIds.Count; i++)
                {
                    returnedDictionary.Add(pipeIds[i], 0d);
                }
                return returnedDictionary;
            }
            else if (id == 3)
            {
                return m_dataSet.FieldManager.DomainElementField(m_dictionaryOfIdsAndResultFields[id], (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoPipeElementManager).GetValues();
            }
            else if (id > 3)
            {
                return m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[id], "EpaNetEngine", "IdahoWaterQualityResults").GetValues();
            }
            else
            {
                return m_dataSet.FieldManager.ResultField(m_dictionaryOfIdsAndResultFields[id], "EpaNetEngine", "IdahoPipeResults").GetValues();
            }
        }

        /// <summary>
        /// Changes the base name that WriteJSONToTxtFile uses to build the output path.
        /// </summary>
        public void setModelAnimationName(string name)
        {
            m_modelAnimationName = name;
        }
    

        /// <summary>
        /// Writes the page by copying the template to the output path and then replacing the
        /// template's marker line with the generated JSON block; the path argument is ignored and
        /// rebuilt from fields.
        /// </summary>
        public void WriteJSONToTxtFile(string path, IDomainElementManager linkManager, IDictionary sizeDictionary,
                                                IDictionary speedDictionary, IDictionary colorDictionary, IDictionary flowRateDictionary)
        {
            // For example, a save folder "out" and the name "Model" give "out\Model.html".
            path = m_saveLocation + "\\" + m_modelAnimationName + m_htmlTag;

            try
            {

                //file exists, needs to be deleted
                if (File.Exists(path))
                {
                    // A read-only attribute would make the delete fail, so it is cleared first.
                    File.SetAttributes(path, FileAttributes.Normal);

                    File.Delete(path);
                }

                // Must run after the delete: it copies the template to path without overwriting,
                // then returns the 1-based line of the marker, or 0 when none is found.
                int jsonLocation = FindLineNumberOfJSON(path);

                StringBuilder jsonString = new StringBuilder();

                // Units is a separate object ahead of the pipe array, holding the unit names
                // produced by GetUnits, or "default" for an unset choice.
                jsonString.AppendLine("{");
                jsonString.AppendLine("\"Units\": {");
                jsonString.AppendLine("\"SizeUnit\": \"" + m_sizeFieldUnit + "\",");
                jsonString.AppendLine("\"SpeedUnit\": \"" + m_speedFieldUnit + "\",");
                jsonString.AppendLine("\"ColorUnit\": \"" + m_colorFieldUnit + "\"");
                jsonString.AppendLine("},");

                /*
                    arrayOfPipes is the name we defined in the JS so the JS knows which object to look for to get
                    the data.
                */
                jsonString.AppendLine("\n\t\"arrayOfPipes\": [");
                int pipeIndex = 0;

                string labelOfPipe = "";
                // Used only to detect the last pipe, which is written without a trailing comma.
                int linkListCount = linkManager.Count;
                HmIDCollection linkManagerIds = linkManager.ElementIDs();
                HmIDToObjectHashtable labelsOfPipes = (HmIDToObjectHashtable)linkManager.ModelingElementField("Label").GetValues();
                IGeometryPolylineField polyNetGeometry = (IGeometryPolylineField)linkManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                // Setting the working unit before reading any points makes every written
                // coordinate come out in feet.
                polyNetGeometry.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IHmIDToObjectDictionary dictionaryOfPipes = (IHmIDToObjectDictionary)polyNetGeometry.GetValues();

                GeometryPoint[] pipeCoordinates;
                int pipeCoordinatesLength;

                foreach (int pipeId in linkManagerIds)
                {
                    // Coordinates are read per pipe from the geometry field, while labels come
                    // from one bulk read done before the loop.
                    pipeCoordinates = polyNetGeometry.GetPoints(pipeId);
                    pipeCoordinatesLength = pipeCoordinates.Length;
                    labelOfPipe = (string)labelsOfPipes[pipeId];

                    // Labels are escaped so quotes, backslashes and markup characters stay inside
                    // the JSON string.
                    jsonString.AppendLine("{\"Pipe\": {\"Label\": \"" + EscapeJsonString(labelOfPipe) + "\",");
                    // Each value is unboxed as double, so every dictionary must hold a double for
                    // every pipe ID; a missing key or another type throws and falls into the retry
                    // below.
                    jsonString.AppendLine("\"SizeField\": \"" + PrintField((double)sizeDictionary[pipeId]).ToString(CultureInfo.InvariantCulture) + "\",");
                    jsonString.AppendLine("\"SpeedField\": \"" + PrintField((double)speedDictionary[pipeId]).ToString(CultureInfo.InvariantCulture) + "\",");
                    jsonString.AppendLine("\"ColorField\": \"" + PrintField((double)colorDictionary[pipeId]).ToString(CultureInfo.InvariantCulture) + "\",");
                    // A negative flow gives True, and zero or positive gives False, written with
                    // bool's capitalised ToString.
                    jsonString.AppendLine("\"IsFlowReversed\": \"" + PrintIsFlowReversed((double)flowRateDictionary[pipeId]) + "\",");
                    jsonString.AppendLine("\"Coordinates\": [");
                    PrintCoordinates(pipeCoordinatesLength, ref jsonString, pipeCoordinates);

                    // Every pipe but the last closes its coordinate array, its Pipe object and its
                    // wrapper object, then adds a comma. The last pipe closes only the array and
                    // the Pipe object, leaving the wrapper to the closing lines below. With two
                    // pipes the tail reads "]}},", then "]}", then "}]" and "}".
                    if (pipeIndex < linkListCount - 1)
                    {
                        jsonString.AppendLine("]}},");
                    }
                    else
                    {
                        jsonString.AppendLine("]}");
                    }

                    pipeIndex++;
                }

                jsonString.AppendLine("}]");
                jsonString.AppendLine("}");

                // The whole JSON block replaces a single line; the line number returned is 1-based
                // and is converted here to a 0-based index.
                var theFile = File.ReadAllLines(path);
                // If the marker was not found, jsonLocation is 0 and Math.Max sends the block to
                // the first line, overwriting it.
                theFile[Math.Max(jsonLocation - 1, 0)] = jsonString.ToString();
                File.WriteAllLines(path, theFile);

                // Once set, this flag is never cleared, so a later failing call on the same
                // instance does not retry.
                m_wasAttemptSuccessful = true;
            }
            catch (Exception e)
            {
                //using a number to stop an endless loop if for whatever reason the Write.TxtFile continues to break
                //retry under a new file name a limited number of times
                if (m_wasAttemptSuccessful == false)
                {
                    m_modelAnimationName = m_modelAnimationName + "1";
                    if (m_numberOfAttempts < m_maxNumberOfAttempts)
                    {
                        m_numberOfAttempts++;
                        WriteJSONToTxtFile(path, linkManager, sizeDictionary, speedDictionary, colorDictionary, flowRateDictionary);
                    }
                    System.Console.WriteLine(e.ToString());
                }

            }
        }

        /// <summary>
        /// Writes one JSON object per point, rounding X and Y to three decimals and quoting them as
        /// strings, with a trailing comma after every point except the last; for example, X
        /// 1234.56789 is written as "1234.568".
        /// </summary>
        public void PrintCoordinates(int numberOfPoints, ref StringBuilder sb, GeometryPoint[] pipe)
        {

            double n64X = 0;
            double n64Y = 0;

            // numberOfPoints must not exceed the array length or indexing throws; the caller
            // passes the array's own length.
            for (int pointOnLine = 0; pointOnLine < numberOfPoints; pointOnLine++)
            {
                n64X = Math.Round(pipe[pointOnLine].X, 3);
                n64Y = Math.Round(pipe[pointOnLine].Y, 3);

                if (pointOnLine < numberOfPoints - 1)
                {
                    // Numbers are formatted with the invariant culture, so the decimal separator
                    // is always a point.
                    sb.AppendLine("{\"xCoordinate\": \"" + n64X.ToString(CultureInfo.InvariantCulture) + "\", \"yCoordinate\": \"" + n64Y.ToString(CultureInfo.InvariantCulture) + "\"},");
                }
                else
                {
                    sb.AppendLine("{\"xCoordinate\": \"" + n64X.ToString(CultureInfo.InvariantCulture) + "\", \"yCoordinate\": \"" + n64Y.ToString(CultureInfo.InvariantCulture) + "\"}");
                }
            }
        }

        /// <summary>
        /// Returns an empty string for null, so a pipe without a label still yields a valid JSON
        /// string.
        /// </summary>
        private static string EscapeJsonString(string value)
        {
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    // Angle brackets and ampersands are written as Unicode escapes so a label
                    // cannot form markup in the HTML page that the JSON is pasted into.
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    case '&': sb.Append("\\u0026"); break;
                    default:
                        if (c < 0x20 || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u" + ((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// this method prints the string version of the selected field unit
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetUnits(IUnitizedField field, BubbleFieldType bubbleField)
        {
            // Sets the field's working unit to its display unit and returns the enum name of that
            // unit index; a null field, left by an unknown choice in GetChosenFields, yields
            // "default".
            if(field != null)
            {
                field.WorkingUnitIndex = GetDisplayUnitForField(bubbleField, field);
                return field.WorkingUnitIndex.ToString();
            }
            return "default";
        }

        /// <summary>
        /// Returns the input unchanged for every ordinary number, since each is either at least 0
        /// or below 0; only NaN fails both tests and becomes 0.
        /// </summary>
        public double PrintField(double field)
        {
            const double BasePrintNumber = 0;

            if (field >= 0)
            {
                return field;
            }
            else if (field < 0)
            {
                return field;
            }
            else
            {
                return BasePrintNumber;
            }
        }

        /// <summary>
        /// returns true or false depending on if the flow rate is negative or positive
        /// used for arrow direction
        /// </summary>
        /// <param name="flowRate"></param>
        /// <returns></returns>
        public bool PrintIsFlowReversed(double flowRate)
        {
            // For example, -2.5 gives true and 0 gives false; NaN also gives true because it fails
            // the comparison.
            if (flowRate >= 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void MoveResourcesToSelectedDirectory()
        {
            //grabs the current directory of the application BubblePlot is running in
            string appPath = AppDomain.CurrentDomain.BaseDirectory;

            //Copying the Paper.js file must be done before writing the Json to Text File because Json to Text File uses the resources for it's excecution
            if (!File.Exists(m_saveLocation + @"\paper-full.js"))
            {
                // Copied only when absent and without overwriting, so an existing copy in the
                // target folder is kept; the resources below are always overwritten.
                System.IO.File.Copy(appPath + @"\paper-full.js", m_saveLocation + @"\paper-full.js");
            }

            MoveSpecificFile(appPath, m_saveLocation, @"\style.css");
            MoveSpecificFile(appPath, m_saveLocation, @"\exclamationIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\panIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\pauseIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\playIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\settingsIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\zoomInIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\zoomOutIcon.png");
            MoveSpecificFile(appPath, m_saveLocation, @"\loadingStill.gif");
        }

        /// <summary>
        /// fileExtension holds a file name that starts with a backslash and is appended to both
        /// folders.
        /// </summary>
        public void MoveSpecificFile(string appPath, string saveLocation, string fileExtension)
        {
            //if file already exists then clear its read-only flag so the copy can overwrite it
            if (File.Exists(saveLocation + fileExtension))
            {
                FileInfo my_file = new FileInfo(saveLocation + fileExtension);
                my_file.IsReadOnly = false;
            }

            // Overwriting is allowed, so a resource left by an earlier run is replaced.
            System.IO.File.Copy(appPath + fileExtension, saveLocation + fileExtension, true);
        }

        /// <summary>
        /// Copies the template from the application folder to newPath, then scans the template
        /// itself, not the copy, for the first line containing "jsonFile" and returns its 1-based
        /// number; for example, a marker on the third line returns 3. It returns 0 when no line
        /// matches or reading fails.
        /// </summary>
        public int FindLineNumberOfJSON(string newPath)
        {

            //grabs the current directory of the application BubblePlot is running in
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            // The copy below sits outside the try, so a failure there, such as the target already
            // existing, propagates to WriteJSONToTxtFile and triggers its retry.
            string modelPath = appPath + @"\indexTemplate.html";

            //copies the template to the target path
            File.Copy(modelPath, newPath);

            //want this to open for editing
            File.SetAttributes(newPath, FileAttributes.Normal);

            //trying find the line number in the original index html. Once we have the right line number we can paste our JSON object on the right line.

            try
            {
                // Create an instance of StreamReader to read from our file.
                // The using statement also closes the StreamReader.
                using (StreamReader sr = new StreamReader(modelPath))
                {
                    bool wasLetterFoundYet = false;

                    // Counting starts at 1, and WriteJSONToTxtFile converts the result back to a
                    // 0-based index.
                    const int BaseLineNumber = 1;
                    int lineNumber = BaseLineNumber;

                    while(!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();
                        // Read lines from the file until the marker or the end of 
                        // the file is reached.
                        if (line.Contains("jsonFile") == true)
                        {
                            wasLetterFoundYet = true;
                            return lineNumber;
                        }
                        lineNumber++;
                    }
                    // Only reached when no line matched, so this always prints False.
                    System.Console.WriteLine(wasLetterFoundYet);
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Let the user know what went wrong.
                System.Console.WriteLine(e.ToString());
                return 0;
            }
        }
    }
}
