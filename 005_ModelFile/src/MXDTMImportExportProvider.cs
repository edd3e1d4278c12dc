/*
 * Adapts MX model files (*.fil) to the DTM import/export framework. Listing for import opens a
 * file and turns each string of every triangulation model, and each non-empty model of blank type,
 * into descriptions, and records whether masking was found. Export keeps one lazily created
 * settings instance that the filtering, validation, prompting and unit members all read. ExportDTM
 * then calls CheckAllExportSettings, which validates the names and opens any existing target file,
 * and writes a new triangulation string. ExportDTM and ValidateExportProperties need that instance
 * to exist; GetExportProperties, SetExportPropertyDefaults or IsFileNamePromptRequired create it.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Civil.DTM;
using Bentley.Civil.DTM.ImportExport;
using Bentley.Civil.MX.ModelFile;
using Bentley.Civil.UI.Controls;
using Bentley.Geometry;

//---------------------------------------------------------------------------------------
//MXDTMImportExportProviderHelper
//---------------------------------------------------------------------------------------
public class MXDTMImportExportProviderHelper
    {
    /// <summary>
    /// Wraps an existing provider. The wrapper is not registered with the manager and forwards PPP
    /// path resolution to the wrapped provider.
    /// </summary>
    public static DTMImportExportProvider GetMXDTMImportExportProvider(DTMImportExportProvider provider)
        {
        return new MXDTMImportExportProvider(provider);
        }
    }

internal partial class MXDTMImportExportProvider : DTMImportExportProvider, IMXDTMImportExportProvider
    {
    /// <summary>
    /// Either the wrapped provider or this instance itself. ResolvePPPPath and the import
    /// descriptions use it, and comparing it with this tells the two construction paths apart.
    /// </summary>
    private DTMImportExportProvider m_provider;
    /// <summary>
    /// Backing field shared by MaskFile and ProviderData, so setting either one changes both.
    /// </summary>
    private string m_maskFile;
    /// <summary>
    /// Passed to the wrapped provider's ResolvePPPPath in place of the requested path.
    /// </summary>
    private string m_styleSet;
    /// <summary>
    /// Set by GetDTMNames: true only if the last listed file held at least one non-empty masking
    /// model.
    /// </summary>
    private bool m_ShowMasking;
    private Bentley.Civil.MX.StyleSetReader.MXStyleReader m_styleReader;
    /// <summary>
    /// Export settings, created once on first need and then reused by every export member, whatever
    /// file name later calls pass.
    /// </summary>
    private IECInstance m_settingsInstance;

    //---------------------------------------------------------------------------------------
    //MXDTMImportExportProvider
    //---------------------------------------------------------------------------------------
    public MXDTMImportExportProvider(DTMImportExportProvider provider) : base("MXShared", "MX", "*.fil")
        {
        m_provider = provider;
        // The style set starts as the expanded MX_DEFAULTCIVILSTYLESET environment variable; the
        // parameterless constructor leaves it unset.
        m_styleSet = Bentley.Internal.MicroStation.Environment.ExpandVariable("MX_DEFAULTCIVILSTYLESET");
        }

    //---------------------------------------------------------------------------------------
    //MXDTMImportExportProvider
    //---------------------------------------------------------------------------------------
    public MXDTMImportExportProvider() : base("MXShared", "MX", "*.fil")
        {
        // Registers itself and points m_provider at itself, so ResolvePPPPath returns its argument
        // unchanged for this instance.
        DTMImportExportManager.Instance.RegisterProvider(this);
        m_provider = this;
        }

    //---------------------------------------------------------------------------------------
    //This will also be used to store the masking
    //---------------------------------------------------------------------------------------
    public virtual string MaskFile
        {
        get
            {
            return m_maskFile;
            }
        set
            {
            m_maskFile = value;
            }
        }

    //---------------------------------------------------------------------------------------
    //StyleSet
    //---------------------------------------------------------------------------------------
    public virtual string StyleSet
        {
        get
            {
            return m_styleSet;
            }
        set
            {
            m_styleSet = value;
            }
        }

    //---------------------------------------------------------------------------------------
    //This will be used in combination with MaskFile
    //---------------------------------------------------------------------------------------
    public override string ProviderData
        {
        get
            {
            return m_maskFile;
            }
        set
            {
            m_maskFile = value;
            }
        }

    //---------------------------------------------------------------------------------------
    //It's indicative of what mode the user has selected in the import UI.
    //---------------------------------------------------------------------------------------
    public virtual bool AddToExistingModelFile
        {
        get
            {
            // A nonzero AddToCurrentModelFile gives true; having no settings yet, or no such
            // property, gives false.
            if (null != m_settingsInstance)
                {
                IECPropertyValue ecPropertyValue = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");

                if(null != ecPropertyValue)
                    return Convert.ToBoolean(ecPropertyValue.IntValue);
                }

            return false;
            }
        }

    //---------------------------------------------------------------------------------------
    //ShowMasking
    //---------------------------------------------------------------------------------------
    public override bool ShowMasking
        {
        get
            {
            // Reflects only the most recent GetDTMNames call and is false before any listing.
            return m_ShowMasking;
            }
        }

    //---------------------------------------------------------------------------------------
    //Is Import supported by the file
    //---------------------------------------------------------------------------------------
    public override bool CanImport
        {
        get
            {
            return true;
            }
        }

    //---------------------------------------------------------------------------------------
    //Is Export supported by the file
    //---------------------------------------------------------------------------------------
    public override bool CanExport
        {
        get
            {
            return true;
            }
        }

    //---------------------------------------------------------------------------------------
    //Will the provider apply point filtering?
    //---------------------------------------------------------------------------------------
    public override bool CanApplyPointFiltering
        {
        get
            {
            return false;
            }
        }

    //---------------------------------------------------------------------------------------
    //Can the provider provide a callback mechanism to indicate features in the import name
    //---------------------------------------------------------------------------------------
    public override bool CanProvideFeatureCallback
        {
        get
            {
            return true;
            }
        }

    //---------------------------------------------------------------------------------------
    //Given a path to a ppp file, this returns the absolute path to the ppp file.
    //---------------------------------------------------------------------------------------
    public virtual string ResolvePPPPath(string pppPath)
        {
        // When wrapping another provider, the call is forwarded to it with the style set as
        // argument instead of pppPath; otherwise pppPath is returned as given.
        return (m_provider != null && m_provider != this) ? (m_provider as IMXDTMImportExportProvider).ResolvePPPPath(m_styleSet) : pppPath;
        }

    //---------------------------------------------------------------------------------------
    //Lists the triangulation strings and masking models of the file as dtmImportExport objects
    //---------------------------------------------------------------------------------------
    public override IEnumerable<DTMImportExportDescription> GetDTMNames(string filename)
        {
        // Null, not an empty list, signals an unsupported file or a FileException while reading.
        if(!IsFileSupported(filename))
            return null;

        List<DTMImportExportDescription> dtmExportDescription = new List<DTMImportExportDescription>();

        File modelFile = new File();
        // Reset before scanning so that an earlier file's masking result does not carry over.
        m_ShowMasking = false;

        try
            {
            // Opened with false here; the export path opens with true after creating or validating
            // the file.
            modelFile.Open(filename, false);

            // Example: a triangulation model with strings TX01 and TX02, plus a blank-type model
            // with three entries, yields three descriptions, two Raw and one Masking, and sets
            // ShowMasking.
            foreach(MXModel model in modelFile)
                {
                MXTriangulationModel triModel = model as MXTriangulationModel;

                if(null != triModel)
                    {
                     // Each string of a triangulation model becomes its own Raw description
                     // carrying both the model name and the string name.
                     foreach(TriangulationString str in triModel)
                        {
                        MXDTMImportExportDescription dtmDescription = new MXDTMImportExportDescription(triModel.ModelName, str.StringName, filename, m_provider, DTMImportExportDescription.DTMDataState.Raw);
                        dtmExportDescription.Add(dtmDescription);
                        }
                    }

                else if(model.ModelType == "    " || model.ModelType == "")
                    {
                    // A model whose type is four spaces or empty counts as masking only when its
                    // Count is nonzero. It is described as a whole, without a string name.
                    if(model.Count != 0)
                        {
                        MXDTMImportExportDescription dtmDescription = new MXDTMImportExportDescription(model.ModelName, filename, m_provider, DTMImportExportDescription.DTMDataState.Masking);
                        dtmExportDescription.Add(dtmDescription);
                        m_ShowMasking = true;
                        }
                    }
                }

            // The file is closed before returning; each description holds names, the path and the
            // provider, not the open file.
            modelFile.Close();
            return dtmExportDescription;
            }

        catch (FileException)
            {
            // Only FileException is caught here; the file is closed and the method falls through
            // to return null.
            modelFile.Close();
            }

        return null;
        }

    //---------------------------------------------------------------------------------------
    //Export properties are not made available to the user until export is specifically asked for
    //at which point a call to this funcition is made.
    //the settings instance created here is saved for later export to use.
    //---------------------------------------------------------------------------------------
    public override IECInstance GetExportProperties(string fileName)
        {
        // Cached on first call, so later calls return the same instance even for a different
        // fileName.
        if (null == m_settingsInstance)
            m_settingsInstance = ModelString.Instance.GetSettings(fileName);

        return m_settingsInstance;
        }

    //---------------------------------------------------------------------------------------
    //Sets the initial defaults for the Export options
    //---------------------------------------------------------------------------------------
    public override void SetExportPropertyDefaults(bool useQAToolsDefaults)
        {
        // Both branches create the settings if needed and set AddToCurrentModelFile to 0, so by
        // default the target is a separate file rather than the current model file.
        if (useQAToolsDefaults)
            {
            if (null == m_settingsInstance)
                m_settingsInstance = GetExportProperties("");

            IECPropertyValue ecPropertyValue = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
            if (null != ecPropertyValue)
                ecPropertyValue.IntValue = 0;

            // These defaults pass the name checks in CheckExportSettings: the model name is 20
            // upper-case letters and spaces, within the 28 limit, and TX00 is exactly four letters
            // and digits.
            m_settingsInstance.GetPropertyValue("ModelName").StringValue = "QATOOLS EXPORT MODEL";
            m_settingsInstance.GetPropertyValue("StringName").StringValue = "TX00";
            }
        else
            {
            if (null == m_settingsInstance)
                m_settingsInstance = GetExportProperties("");

            IECPropertyValue ecPropertyValue = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
            if (null != ecPropertyValue)
                ecPropertyValue.IntValue = 0;

            // Only the non-QA defaults switch metric settings on; the QA branch leaves
            // MetricProjectSettings as GetSettings created it.
            ecPropertyValue = m_settingsInstance.GetPropertyValue("MetricProjectSettings");
            if (null != ecPropertyValue)
                ecPropertyValue.IntValue = 1;
            }
        }

    //---------------------------------------------------------------------------------------
    /// Does the Export Name needs to be prompted, depending on whether new file or exisitng file is going to be created
    //---------------------------------------------------------------------------------------
    public override bool IsFileNamePromptRequired()
        {
        // Creates the settings if needed, so this may be the first member to do so.
        if(null == m_settingsInstance)
            m_settingsInstance = GetExportProperties("");

        // A file name prompt is needed unless AddToCurrentModelFile is nonzero; a missing property
        // also means prompting.
        IECPropertyValue prop = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
        if (null != prop)
            return !Convert.ToBoolean(prop.IntValue);
        else
            return true;
        }

    //---------------------------------------------------------------------------------------
    //Validate Export Property whenever you change something in the options.
    //---------------------------------------------------------------------------------------
    public override void ValidateExportProperties(IECPropertyValue ecProperty)
        {
        // Validates only the changed property, against an empty file name. CheckExportSettings
        // reports an invalid value by throwing and, for a single property, never returns an open
        // file.
        if (null != ecProperty)
            CheckExportSettings("", ecProperty);
        else
            throw new System.Exception("Function Parameter missing!");
        }

    //---------------------------------------------------------------------------------------
    //Make options in the  UI visible or invisible based on some criteria
    //---------------------------------------------------------------------------------------
    public override CivilPresentationFilterReturnValue FilterExportProperties(Bentley.ECObjects.Instance.IECPropertyValue ecProperty)
        {
        // AddToCurrentModelFile gets ReturnFalse when no current model file is set.
        // MetricProjectSettings gets ReturnFalse while adding to the current file. Every other
        // property gets ReturnTrue.
        if (ecProperty.Property.Name == "AddToCurrentModelFile")
            {
            string fileName = File.CurrentModelFile;
            if (System.String.IsNullOrEmpty(fileName))
                return CivilPresentationFilterReturnValue.ReturnFalse;
            }
        else if (ecProperty.Property.Name == "MetricProjectSettings")
            {
            // With no settings yet, MetricProjectSettings is not filtered.
            if(null != m_settingsInstance)
                {
                IECPropertyValue prop = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
                if(null != prop && Convert.ToBoolean(prop.IntValue))
                return CivilPresentationFilterReturnValue.ReturnFalse;
                }
            }
        return CivilPresentationFilterReturnValue.ReturnTrue;
        }

    //---------------------------------------------------------------------------------------
    ///helper function for string name validation
    //---------------------------------------------------------------------------------------
    private bool TestInvalidCharacters(string testName, bool model)
        {
        // Returns true when the name is valid. Model names must be 1 to 28 characters long and
        // string names exactly 4.
        if(model)
            {
            if(testName.Length == 0 || testName.Length > 28)
                return false;
            }
        else if(testName.Length != 4)
            return false;

        // Only upper-case letters and digits are listed, so lower-case input fails; callers
        // upper-case names before testing them.
        string validChars="ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        // Model names may also contain underscore and space; string names may not.
        if(model)
            validChars = validChars + "_ ";

        int ii, jj;

        // Each character is compared with every allowed character, and nBool records a match. For
        // example, TX00 passes, tx00 fails on t, and MY-MODEL fails on the hyphen.
        for(ii = 0; ii < testName.Length; ii++)
            {
            int nBool = 0;
            for(jj = 0; jj < validChars.Length; jj++)
                {
                if(testName.Substring(ii, 1) == validChars.Substring(jj, 1))
                nBool = 1;
                }

            if(0 == nBool)
            return false;
            }

        return true;
        }

    //---------------------------------------------------------------------------------------
    //Given a file, what are the valid file Units
    //---------------------------------------------------------------------------------------
    public override DTMImportExportProvider.ValidUnitsForImport GetValidFileUnits(string filename)
        {
         // The same three units are offered whatever the file. The unit and description arrays are
         // parallel and must stay in the same order.
         FileUnits[] fileUnits = { FileUnits.Meters, FileUnits.SurveyFeet, FileUnits.Unknown };
         string[] fileUnitsDescription = { GetUnitDescription(FileUnits.Meters),
                                           GetUnitDescription(FileUnits.SurveyFeet),
                                           GetUnitDescription(FileUnits.Unknown) };

         return new DTMImportExportProvider.ValidUnitsForImport(fileUnits, fileUnitsDescription);
        }

    //---------------------------------------------------------------------------------------
    //Prior to Export, the function is called to determine the export needs to be converted
    //to a different unit.
    //---------------------------------------------------------------------------------------
    public override FileUnits GetFileUnitsForExport()
        {
        // Unknown without settings or without the MetricProjectSettings property; otherwise
        // nonzero means Meters and zero means SurveyFeet.
        if (null == m_settingsInstance)
            return FileUnits.Unknown;

        IECPropertyValue ecPropertyValue = m_settingsInstance.GetPropertyValue("MetricProjectSettings");
        if (null != ecPropertyValue)
            return Convert.ToBoolean(ecPropertyValue.IntValue) ? FileUnits.Meters : FileUnits.SurveyFeet;

        return FileUnits.Unknown;
        }

    //---------------------------------------------------------------------------------------
    //ExportDTM
    //---------------------------------------------------------------------------------------
    public override void ExportDTM(DTM dtm, string fileName, string surfaceName, bool isMetric, FileUnits fileUnits)
        {
        // surfaceName is only checked for null. The model and string names come from the settings
        // instance, which must already exist.
        if(surfaceName == null)
            throw new System.Exception("Surface Name parameter not set");

        if(m_settingsInstance == null)
            throw new System.Exception("Export Properties not set");

        string modelName = "";
        string stringName = "";
        bool newModel = true;
        bool metricSettings = true;

        IECPropertyValue ecPropertyVal = m_settingsInstance.GetPropertyValue("ModelName");
        if(null != ecPropertyVal)
            modelName = ecPropertyVal.StringValue;

        ecPropertyVal = m_settingsInstance.GetPropertyValue("StringName");
        if(null != ecPropertyVal)
            stringName = ecPropertyVal.StringValue;

        // newModel holds the AddToCurrentModelFile flag, so true means adding to the current model
        // file. Like metricSettings, it defaults to true when the property is missing.
        ecPropertyVal = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
        if(null != ecPropertyVal)
            newModel = Convert.ToBoolean(ecPropertyVal.IntValue);

        ecPropertyVal = m_settingsInstance.GetPropertyValue("MetricProjectSettings");
        if(null != ecPropertyVal)
            metricSettings = Convert.ToBoolean(ecPropertyVal.IntValue);

        File exportFile = null;
        System.Exception exportException = null;
        try
            {
            // Validates every setting and throws on the first failure. If the target file already
            // exists, it comes back open for writing.
            exportFile = CheckAllExportSettings(fileName);

            /// The metric conversion setting doesn't change the units or metadata of the existing model
            /// even if it differs from what is asked for. So convert it here internally before exporting.
            if(!newModel)
                {
                isMetric = metricSettings;
                if(!metricSettings)
                    fileUnits = FileUnits.SurveyFeet;
                }

            // A null result means the target does not exist yet, so it is created at fileName and
            // then opened.
            if (null == exportFile)
                {
                exportFile = new File();
                exportFile.Create(fileName);
                exportFile.Open(fileName, true);

                if (null == exportFile)
                    return;
                }

            MXTriangulationModel model = null;
            // Names are stored upper-case. CheckAllExportSettings has already confirmed that any
            // existing model of this name is a triangulation model without this string.
            if(!exportFile.Contains(modelName.ToUpper()))
                {
                model = new MXTriangulationModel();
                exportFile.Add(model, modelName.ToUpper());
                }
            else
                model = exportFile.Model(modelName.ToUpper()) as MXTriangulationModel;

            // A new string is added in every case, since duplicates were rejected by the earlier
            // check.
            TriangulationString triString = new TriangulationString();  //create our MXString object
            triString.StringName = stringName.ToUpper();      //... and name it
            model.Add(triString, stringName.ToUpper());       //add the new string to the model

            // With metric settings the DTM is exported as given. Otherwise toFeet, built from
            // 3.28084 feet per metre, is applied to dtm.Clone() rather than to dtm.
            DTM dtmTemp = dtm;
            if(!metricSettings)
                {
                DTransform3d toFeet = new DTransform3d(3.28084);
                dtmTemp = dtm.Clone();
                dtmTemp.Transform(toFeet);
                }
            // Writes the DTM data into the string just added to the model.
            TriangulationConverters.DTMExport(triString, dtmTemp);
            }
        catch(System.Exception exe)
            {
            // On any failure the file is closed, and then the same exception object is thrown
            // again.
            exportException = exe;
            if(null != exportFile)
                exportFile.Close();

            throw exportException;
            }

        // On success the file is closed here, whether it was opened by CheckAllExportSettings or
        // by the create branch above.
        if(null != exportFile)
            exportFile.Close();
        }

    //---------------------------------------------------------------------------------------
    /// Walk though all export options.
    //---------------------------------------------------------------------------------------
    private File CheckAllExportSettings(string fileName)
        {
        // A null property means every setting is checked and the target file, if it exists, is
        // returned open.
        return CheckExportSettings(fileName, null);
        }

    //---------------------------------------------------------------------------------------
    ///Validates the export settings, or only the given one. When all settings are checked,
    ///the export file is opened or created and returned.
    //---------------------------------------------------------------------------------------
    private File CheckExportSettings(string fileName, IECPropertyValue exportProperty)
        {
        File file = null;
        IECPropertyValue ecPropVal;
        string modelName = "";
        string stringName = "";
        bool newModel = false;
        MXTriangulationModel existingModel;

        // AddToCurrentModelFile has nothing to validate on its own, so checking it alone returns
        // at once.
        if(null != exportProperty && exportProperty.Property.Name == "AddToCurrentModelFile")
            return null;

        // newModel is true when AddToCurrentModelFile is nonzero, which means the current model
        // file is targeted.
        ecPropVal = m_settingsInstance.GetPropertyValue("AddToCurrentModelFile");
        if(null != ecPropVal)
            newModel = Convert.ToBoolean(ecPropVal.IntValue);

        // Non-empty names are upper-cased and written back into the settings, so the stored values
        // match what the character test and the export use.
        ecPropVal = m_settingsInstance.GetPropertyValue("ModelName");
        if(null != ecPropVal)
            {
            modelName = ecPropVal.StringValue;
            if(!String.IsNullOrEmpty(modelName))
                {
                modelName = modelName.ToUpper();
                ecPropVal.StringValue = modelName;
                }
            }

        // An empty name is an error only in a full check, or when that name is the property being
        // validated.
        if(System.String.IsNullOrEmpty(modelName))
            {
            if(null == exportProperty || exportProperty.Property.Name == "ModelName")
                throw new System.Exception("MXError_ModelNameNotAssigned");
            }

        ecPropVal = m_settingsInstance.GetPropertyValue("StringName");
        if(null != ecPropVal)
            {
            stringName = ecPropVal.StringValue;
            if(!String.IsNullOrEmpty(stringName))
                {
                stringName = stringName.ToUpper();
                ecPropVal.StringValue = stringName;
                }
            }

        if(System.String.IsNullOrEmpty(stringName))
            {
            if(null == exportProperty || exportProperty.Property.Name == "StringName")
                throw new System.Exception("MXError_StringNameNotAssigned");
            }

        // Example: a string name entered as tx01 was upper-cased above to TX01 and passes, while
        // TX0 throws MXError_InvalidStringName because of its length.
        if(null == exportProperty || exportProperty.Property.Name == "ModelName")
            {
            bool bModelName = TestInvalidCharacters(modelName, true);
            if(!bModelName)
                throw new System.Exception("MXError_InvalidModelName");
            }

        if(null == exportProperty || exportProperty.Property.Name == "StringName")
            {
            bool bStringName = TestInvalidCharacters(stringName,false);
            if(!bStringName)
                throw new System.Exception("MXError_InvalidStringName");
            }

        // When adding to the current model file and one is set, it replaces fileName as the
        // target. ValidateExportProperties passes an empty fileName, so then only this
        // substitution can lead to a file check.
        if(newModel)
            {
            string fileNameTemp = File.CurrentModelFile;
            if(!System.String.IsNullOrEmpty(fileNameTemp))
                fileName = fileNameTemp;
            }

        if(System.IO.File.Exists(fileName))
            {
            System.IO.FileInfo exportFile = new System.IO.FileInfo(fileName);
            file = new File();
            // A non-empty file is opened. A zero-length file is deleted and recreated before
            // opening, and this happens during single-property validation too.
            if(exportFile.Length > 0)
                file.Open(fileName, true);
            else
                {
                System.IO.File.Delete(fileName);
                file.Create(fileName);
                file.Open(fileName, true);
                }
            }

        if(null != file)
            {
            existingModel = null;
            // The model lookup runs only in a full check or for ModelName, so validating
            // StringName alone never reaches the duplicate-string test below.
            if(null == exportProperty || exportProperty.Property.Name == "ModelName")
                {
                if(file.Contains(modelName.ToUpper()))
                    {
                    // modelName is upper-case here, because an empty name would already have
                    // thrown and a non-empty one was upper-cased above.
                    existingModel = file[modelName] as MXTriangulationModel;
                    // An existing model of that name that is not a triangulation model is rejected
                    // after the file is closed.
                    if(null == existingModel)
                        {
                        file.Close();
                        throw new System.Exception("MXError_ModelExistNotTriaModel");
                        }
                    }
                }

            // Adding a string name that already exists in the model is rejected after the file is
            // closed.
            if(null != existingModel)
                {
                if(null == exportProperty || exportProperty.Property.Name == "StringName")
                    {
                    if(existingModel.Contains(stringName.ToUpper()))
                        {
                        file.Close();
                        throw new System.Exception("MXError_StringAlreadyExists");
                        }
                    }
                }

            // Only the full check hands the open file to the caller, which must close it;
            // single-property checks close it here.
            if(null == exportProperty)
                return file;

            file.Close();
            }

        // Null when the target file does not exist or when only one property was checked.
        return null;
        }
    }
