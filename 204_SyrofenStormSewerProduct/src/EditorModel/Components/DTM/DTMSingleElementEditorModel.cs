/*
 * Edits a single terrain-model setting element through the field-definition editor framework.
 * InitializeFieldDefinitions builds one field per element attribute, and each field is backed by a
 * DisconnectedAttributeDefinition that supplies the value type, unit, label key and default. The
 * file-type choice list is fixed. The elevation-field choice list comes from the field names of
 * the loaded terrain file, which are cached in m_elevationSources. A file is picked through an
 * extra command on the read-only path field. That command creates a terrain object from the
 * element, browses or loads a DGN, writes the result back into the element, refreshes the field
 * cache for DXF and shapefile types, and then raises AfterBrowseFile.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
	#region DTMSingleElementEditorModel class
	/// <summary>
	/// Element must be a DTMSettingElement, because every property and handler below reaches the
	/// element through the DTMSettingElement cast.
	/// </summary>
	public class DTMSingleElementEditorModel : SingleElementEditorModelBase
	{
        #region Public events
        /// <summary>
        /// Raised from the finally block of BrowseDTMFileButtonOnClick with a null sender.
        /// Subscribers therefore hear about every browse attempt: completed, cancelled, refused for
        /// an old MicroStation, or failed with a warning.
        /// </summary>
        public event EventHandler AfterBrowseFile;
        #endregion

        #region Private data 
        private IProject m_project;
        private IDomainDataSet m_domainDataSet;
        private IFeatureManager m_featureManager;
        private IApplicationModel m_applicationModel;
        /// <summary>
        /// Created in the constructor; in this class it is read only to check
        /// IsAtLeastMicrostationSS3 before a DGN terrain is browsed.
        /// </summary>
        private TRexCoreClient m_trexClient;
        /// <summary>
        /// Cached field (column) names of the current terrain file; null until ElevationSources
        /// loads them from an existing file or a DXF or shapefile browse fills them. While it is
        /// non-null, ElevationSources returns it without reading the file again.
        /// </summary>
        private IList m_elevationSources;
        #endregion

        #region Constructors
        /// <summary>
        /// Keeps the collaborators for later use and creates the TRex client; no file is read here,
        /// so the field cache starts empty.
        /// </summary>
        public DTMSingleElementEditorModel(NumericPresentationManager npm, object element, IDomainDataSet domainDataSet, IProject project, IFeatureManager featureManager, IApplicationModel applicationModel)
            : base("DTMSingleElementEditorModel", npm, element)
        {
            m_domainDataSet = domainDataSet;
            m_project = project;
            m_featureManager = featureManager;
            m_applicationModel = applicationModel;

            m_trexClient = new TRexCoreClient();
            m_trexClient.ApplicationModel = applicationModel;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Read-through to the element; the field definition for DTMFilePath is read-only, so a new
        /// path arrives through BrowseDTMFileButtonOnClick.
        /// </summary>
        public string DTMFilePath
        {
            get { return DTMSettingElement.DTMFilePath; }
        }

        public bool IsSelected
        {
            get { return DTMSettingElement.IsSelected; }
        }

        /// <summary>
        /// The hard cast throws InvalidCastException on first use if Element is of another type.
        /// </summary>
        public DTMSettingElement DTMSettingElement
        {
            get { return (DTMSettingElement)Element; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Matches by suffix, not equality. For example, a stored ElevationField "Z" is found in a
        /// list holding "Points.Z". An empty ElevationField matches any entry, a null one makes
        /// EndsWith throw, and a non-string entry makes the foreach cast throw.
        /// </summary>
        public bool IsElevationFieldInAvailableList()
        {
            // Reading ElevationSources may load the terrain file from disk when nothing is cached
            // yet.
            IList demFieldList = ElevationSources;

            //demFieldList could be null because it is available only after a file is loaded
            if (demFieldList == null)
            {
                return false;
            }

            foreach (string fullColumeHeaderName in demFieldList)
            {
                if (fullColumeHeaderName.EndsWith(DTMSettingElement.ElevationField))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Protected properties
        /// <summary>
        /// Order matters: fields are appended to FieldDefinitions in the order written here, and
        /// the ReadOnly step after MajorLineInterval finds its definition by position. Each
        /// ObjectAttributeModel pairs an attribute definition with Element and the attribute name
        /// given as its third argument.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            FieldDefinition fd = null;

            field = new ObjectAttributeModel(NewDTMTypeAttributeDefinition(), Element, "DTMType");
            // Pick-only choice; its entries are DictionaryEntryEx items from HandleFileTypeList,
            // shown by Key (localized label) and stored by Value (the int of a DemTypes member).
            fd = new ChoiceFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fd);

            ((ChoiceFieldDefinition)fd).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fd).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)fd).PickOnly = true;
            ((ChoiceFieldDefinition)fd).ChoicesDelegate = HandleFileTypeList;

            field = new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewIDAttributeDefinition(), Element, "ID");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewIsSelectedAttributeDefinition(), Element, "IsSelected");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            

            field = new ObjectAttributeModel(NewDTMPathAttributeDefinition(), Element, "DTMFilePath");
            fd = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            // The path cannot be typed in because the field is read-only; this extra SelectDTMFile
            // command is the editing route, and it runs BrowseDTMFileButtonOnClick.
            fd.ExtraEditCommands.Add(new CommandItem("SelectDTMFile", new SimpleCommand(BrowseDTMFileButtonOnClick)));
            fd.ReadOnly = true;
            FieldDefinitions.Add(fd);


            field = new ObjectAttributeModel(NewElevationFieldAttributeDefinition(), Element, "ElevationField");
            // Choices come from HandleElevationFieldList, which stays empty unless the element's
            // type is DXF contour, DXF point or shapefile and field names can be found.
            fd = new ChoiceFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fd);

            ((ChoiceFieldDefinition)fd).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)fd).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)fd).PickOnly = true;
            ((ChoiceFieldDefinition)fd).ChoicesDelegate = HandleElevationFieldList;


            field = new ObjectAttributeModel(NewDTMSourceUnitAttributeDefinition(), Element, "SourceUnit");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));


            field = new ObjectAttributeModel(NewDTMBoundaryLineColorAttributeDefinition(), Element, "BoundaryLineColor");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewDTMBoundaryLineWidthAttributeDefinition(), Element, "BoundaryLineWidth");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewDTMShowContourAttributeDefinition(), Element, "ShowContour");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewContourMajorLineColorAttributeDefinition(), Element, "MajorLineColor");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewContourMinorLineColorAttributeDefinition(), Element, "MinorLineColor");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
                       

            field = new ObjectAttributeModel(NewContourMajorLineIntervalNumOfMinorLineAttributeDefinition(), Element, "MajorLineIntervalNumOfMinorLines");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewContourMajorLineIntervalAttributeDefinition(), Element, "MajorLineInterval");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;


            field = new ObjectAttributeModel(NewContourMinorLineIntervalAttributeDefinition(), Element, "MinorLineInterval");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));


            field = new ObjectAttributeModel(NewDTMShowTrianglesAttributeDefinition(), Element, "ShowTriangles");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(NewTriangleColorAttributeDefinition(), Element, "TriangleColor");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        /// <summary>
        /// Six attribute names, a subset of the fields defined above: the display settings for
        /// boundary, contour and triangles are not listed.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new[] 
                { 
                    "DTMType", 
                    "Label",
                    "ID",
                    "IsSelected",
                    "DTMFilePath",
                    "SourceUnit",
                };
            }
        }
        #endregion

        #region Private methods
        #region New attribute definitions here

        /// <summary>
        /// Each factory below passes the attribute name, the value type, a numeric formatter name,
        /// a unit, a validator, a label key, a further string and null, with the default value
        /// last. Here the default type is BentleyDTM, stored as an int.
        /// </summary>
        private IAttributeDefinition NewDTMTypeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "DTMType",
                typeof(int),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "DTMSettingSourceType",
                string.Empty,
                null,
                (int)DemTypes.BentleyDTM);
        }

        /// <summary>
        /// The default label is the localized "NewDTMSetting" text, looked up each time this
        /// definition is built.
        /// </summary>
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "Label",
                typeof(string),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "DTMSettingLabel",
                string.Empty,
                null,
                TextManager.Current["NewDTMSetting"] );
        }

        private IAttributeDefinition NewIDAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ID",
                typeof(int),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "DTMSettingId",
                string.Empty,
                null,
                0);
        }

        private IAttributeDefinition NewIsSelectedAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "IsSelected",
                typeof(bool),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "DTMSettingIsSelected",
                string.Empty,
                null,
                false);
        }

        private IAttributeDefinition NewDTMPathAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "DTMFilePath",
                typeof(string),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "DTMSettingDTMFilePath",
                string.Empty,
                null,
                string.Empty);
        }

        private IAttributeDefinition NewElevationFieldAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ElevationField",
                typeof(string),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "ElevationFieldLabel",
                string.Empty,
                null,
                string.Empty);
        }

        /// <summary>
        /// Stored as an int. The validator limits choices to units of the Length dimension, and
        /// Meters is both the attribute unit and the default.
        /// </summary>
        private IAttributeDefinition NewDTMSourceUnitAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "SourceUnit",
                typeof(int),
                string.Empty,
                Syrofen.Support.Units.Unit.Meters,
                new UnitChoiceValidater(Syrofen.Support.Units.Dimension.Length),
                "DTMSettingSourceUnit",
                string.Empty,
                null,
                Syrofen.Support.Units.Unit.Meters);
        }

        private IAttributeDefinition NewDTMBoundaryLineColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "BoundaryLineColor",
                typeof(Syrofen.Support.Support.DrawingColor),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "BoundaryLineColorLabel",
                string.Empty,
                null,
                new Syrofen.Support.Support.DrawingColor(200, 0, 0, 1));
        }

        private IAttributeDefinition NewDTMBoundaryLineWidthAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "BoundaryLineWidth",
                typeof(double),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "BoundaryLineWidthLabel",
                string.Empty,
                null,
                1.0);
        }

        private IAttributeDefinition NewDTMShowContourAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ShowContour",
                typeof(bool),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "ShowContour",
                string.Empty,
                null,
                false);
        }

        private IAttributeDefinition NewContourMajorLineColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MajorLineColor",
                typeof(Syrofen.Support.Support.DrawingColor),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "MajorLineColorLabel",
                string.Empty,
                null,
                new Syrofen.Support.Support.DrawingColor(200, 0, 0, 1));
        }

        private IAttributeDefinition NewContourMinorLineColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MinorLineColor",
                typeof(Syrofen.Support.Support.DrawingColor),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "MinorLineColorLabel",
                string.Empty,
                null,
                new Syrofen.Support.Support.DrawingColor(0, 0, 200, 1));
        }

        /// <summary>
        /// An int count that defaults to 10; only MinorLineInterval and MajorLineInterval carry a
        /// unit.
        /// </summary>
        private IAttributeDefinition NewContourMajorLineIntervalNumOfMinorLineAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MajorLineIntervalNumOfMinorLines",
                typeof(int),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "MajorLineIntervalNumOfMinorLinesLabel",
                string.Empty,
                null,
                10);
        }

        /// <summary>
        /// Held in feet with the "elevation" string and the Twothousand formatter, and a default of
        /// 2.0. MajorLineInterval below uses the same setup with a default of 10.0 and is set
        /// read-only in InitializeFieldDefinitions.
        /// </summary>
        private IAttributeDefinition NewContourMinorLineIntervalAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MinorLineInterval",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Twothousand),
                Syrofen.Support.Units.Unit.Feet,
                null,
                "MinorLineIntervalLabel",
                "elevation",
                null,
                2.0);
        }

        private IAttributeDefinition NewContourMajorLineIntervalAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MajorLineInterval",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Twothousand),
                Syrofen.Support.Units.Unit.Feet,
                null,
                "MajorLineIntervalLabel",
                "elevation",
                null,
                10.0);
        }

        private IAttributeDefinition NewDTMShowTrianglesAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ShowTriangles",
                typeof(bool),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "ShowTriangles",
                string.Empty,
                null,
                false);
        }

        private IAttributeDefinition NewTriangleColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "TriangleColor",
                typeof(Syrofen.Support.Support.DrawingColor),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                null,
                "TriangleColor",
                string.Empty,
                null,
                new Syrofen.Support.Support.DrawingColor(255, 255, 0, 255));
        }
        #endregion

        /// <summary>
        /// Runs when the SelectDTMFile command on the path field is invoked. Every early return or
        /// caught exception still passes through the finally block, so AfterBrowseFile is raised on
        /// all of these paths.
        /// </summary>
        private void BrowseDTMFileButtonOnClick()
        {
            try
            {
                // A DGN terrain is refused when the TRex client reports an older MicroStation. The
                // user sees a warning, the element is left unchanged, and AfterBrowseFile still
                // fires.
                if (DTMSettingElement.DTMType == (int)DemTypes.BentleyDGN && !m_trexClient.IsAtLeastMicrostationSS3)
                {
                    MessageBoxLibrary.ShowWarning(m_applicationModel.UserInterface.OwnerWindow,
                        TextManager.Current["NotSupportDGNDTM"], m_applicationModel.Description.Label);
                    return;
                }

                // The terrain object is built for the element's current DTMType, so changing the
                // type before browsing decides which interfaces the casts below need.
                IDemData demData = DTMSettingElement.CreateDTM();
                IFileProxy dtmFileProxy = null;
                String dgnPath = string.Empty;

                if (demData is IDgnLoadable)
                {
                    // DGN-capable objects return a path string. Every other type must implement
                    // IDemFileBrowse, or the cast on the else branch throws InvalidCastException;
                    // the catch block shows that as a warning.
                    dgnPath = ((IDgnLoadable)demData).HandleDGNLoading();
                }
                else
                {
                    dtmFileProxy = ((IDemFileBrowse) demData).BrowseForFile();
                }

                // A file proxy takes precedence over a DGN path. On the DGN branch, DTMFilePath is
                // set to the model string reported by demData, not to dgnPath itself.
                if (dtmFileProxy != null)
                {
                    DTMSettingElement.DTMFileProxy = dtmFileProxy;
                    DTMSettingElement.DTMModelString = demData.DTMModelString;
                }
                else if (!dgnPath.Equals(string.Empty))
                {
                    DTMSettingElement.DTMFilePath = demData.DTMModelString;
                    DTMSettingElement.DTMModelString = demData.DTMModelString;
                }

                // Neither a proxy nor a non-empty DGN path means nothing was chosen. The method
                // returns before the field cache is touched, and the previous file's field names
                // stay cached. A null dgnPath would throw at Equals and end in the catch block.
                if (dgnPath.Equals(string.Empty) && dtmFileProxy == null)
                {
                    return;
                }

                DemTypes dt = (DemTypes)DTMSettingElement.DTMType;

                // Only DXF contour, DXF point and shapefile terrains refresh the field cache here,
                // and their objects must implement IDemDataSupportsFields for the cast to succeed.
                if (DemTypes.DXFContour == dt || DemTypes.DXFPoint == dt || DemTypes.ShapeFile == dt)
                {
                    m_elevationSources = ((IDemDataSupportsFields) demData).GetFieldList();
                }
            }
            catch (Exception e)
            {
                // Any failure during type check, creation, browsing or field listing surfaces only
                // as a warning holding the exception message; no exception leaves this method.
                MessageBoxLibrary.ShowWarning(m_applicationModel.UserInterface.OwnerWindow, e.Message, m_applicationModel.Description.Label);
                return;
            }
            finally
            {
                if (AfterBrowseFile != null)
                {
                    AfterBrowseFile(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Both arguments are ignored and a new list is built on each call. It has six entries in a
        /// fixed order, each keyed by its localized label and valued by the DemTypes member cast to
        /// int, matching ChoiceDisplayMember "Key" and ChoiceValueMember "Value" set in
        /// InitializeFieldDefinitions.
        /// </summary>
        private IList HandleFileTypeList(IFieldDefinition afd, int id)
        {
            ArrayList list = new ArrayList();

            DataSourceInfo[] allPossibleDEMTypes = new DataSourceInfo[]
                                                       {new DataSourceInfo(TextManager.Current["BentleyTerrainModelFile"],DemTypes.BentleyDTM),
                                                        new DataSourceInfo(TextManager.Current["BentleyDGNTerrainModel"],DemTypes.BentleyDGN),
                                                        new DataSourceInfo(TextManager.Current["LandXMLTerrainModelFile"],DemTypes.LandXml),
                                                        new DataSourceInfo(TextManager.Current["DXFPointTerrainModelFile"],DemTypes.DXFPoint),
                                                        new DataSourceInfo(TextManager.Current["DXFContoursTerrainModelFile"],DemTypes.DXFContour),
                                                        new DataSourceInfo(TextManager.Current["ShapefileTerrainModelFile"],DemTypes.ShapeFile)};

            foreach (var availableDEMType in allPossibleDEMTypes)
            {
                list.Add(new DictionaryEntryEx(availableDEMType.Label, (int)availableDEMType.DEMType,
                                               DictionaryEntryExStringType.Key));
            }

            return list;
        }

        /// <summary>
        /// Returns an empty list for every type other than DXF contour, DXF point and shapefile, or
        /// when no field names are available. Each name is both key and value, so the stored
        /// ElevationField is the full name from the file.
        /// </summary>
        private IList HandleElevationFieldList(IFieldDefinition afd, int id)
        {
            ArrayList list = new ArrayList();
            
            if (DemTypes.DXFContour == (DemTypes)DTMSettingElement.DTMType || 
                DemTypes.DXFPoint   == (DemTypes)DTMSettingElement.DTMType ||
                DemTypes.ShapeFile   == (DemTypes)DTMSettingElement.DTMType)
            {
                IList demFieldList = ElevationSources;

                if (demFieldList != null && demFieldList.Count > 0)
                {
                    for (int i = 0; i < demFieldList.Count; i++)
                    {
                        // The hard cast throws if the field list holds a non-string entry.
                        string currentString = (string)demFieldList[i];

                        list.Add(new DictionaryEntryEx(currentString, currentString, DictionaryEntryExStringType.Key));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Lazy loader for the field cache. It loads only when the cache is null and File.Exists is
        /// true for DTMFilePath; File.Exists returns false for a null or empty path. Any exception
        /// during creation, loading or listing is swallowed and leaves the cache null, so the next
        /// read tries again. A non-null cache is returned as is, even if the path has changed
        /// since.
        /// </summary>
        private IList ElevationSources
        {
            get
            {
                if (m_elevationSources == null)
                {
                    try
                    {
                        if (System.IO.File.Exists(DTMSettingElement.DTMFilePath))
                        {
                            IDemData demDataSet = DTMSettingElement.CreateDTM();

                            ((IDemLoadFile)demDataSet).LoadFile(DTMSettingElement.DTMFilePath);
                            m_elevationSources = ((IDemDataSupportsFields) demDataSet).GetFieldList();
                        }
                    }
                    catch
                    {
                        m_elevationSources = null;
                    }
                }
                return m_elevationSources;
            }
        }
        #endregion
	}
	#endregion
}
