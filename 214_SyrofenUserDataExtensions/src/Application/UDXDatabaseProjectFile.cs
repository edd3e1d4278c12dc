/*
 * Maps user-defined field definitions held in element managers into the domain data set's schema
 * when a project is saved, and controls whether the project store is opened and closed. The
 * constructor fixes the mode: a supplied data set means in-app, while no data set means
 * standalone. In standalone mode this class creates its own GenericDataSource before opening,
 * resolves the data set from it on demand, and disposes both on close. Save brackets the schema
 * work in BeginSchemaEdit/EndSchemaEdit and runs CreateFieldTypes before
 * UpdateScenariosForCustomAlternativeTypes. Input fields become field types on alternative types,
 * while formula fields become result field types on a user-defined result record type tied to the
 * main numerical engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.Application
{
    /// <summary>
    /// Provides file services for a Roadway project.
    /// </summary>
    public class UDXDatabaseProjectFile : DomainDatabaseFile
    {
        #region Fields

        /// <summary>
        /// Own data source, assigned only in AboutToOpenDataSource when no data set exists, which
        /// happens only in standalone mode. In-app it stays null, so DataSource falls back to the
        /// data source behind the supplied data set.
        /// </summary>
        private IDataSource m_dataSource;
        /// <summary>
        /// In-app this holds the caller's data set for the object's lifetime. In standalone mode
        /// the DomainDataSet getter fills it lazily, and ClosedDataSource disposes and clears it.
        /// </summary>
        private IDomainDataSet m_dataSet;
        /// <summary>
        /// Per-element-type managers supplied from outside. CreateFieldTypes does nothing while
        /// this is null.
        /// </summary>
        private UDXElementManager[] m_managersUDX;
        /// <summary>
        /// Created on first read of SharedUDXManager unless a caller assigns one first.
        /// </summary>
        private UDXElementManager m_managerSharedUDX;
        /// <summary>
        /// Set once in the constructor and never reassigned in this class, so every later mode
        /// check sees the construction-time choice.
        /// </summary>
        private UDXModeType m_typeMode;
        private NumericPresentationManager m_npm;

        #endregion Fields 

        #region Constructors

        /// <summary>
        /// A constructor
        /// </summary>
        public UDXDatabaseProjectFile
            (
            ProjectFileProperties apfp,
            string astringDirectoryAppFiles,
            IDomainDataSet adataSet,
            NumericPresentationManager npm
            )
            : base(apfp, astringDirectoryAppFiles)
        {
            m_dataSet = adataSet;
            // The mode follows only from whether a data set was passed in: null selects
            // StandAlone, and anything else selects InApp.
            if (m_dataSet == null)
            {
                m_typeMode = UDXModeType.StandAlone;
            }
            else
            {
                m_typeMode = UDXModeType.InApp;
            }
            m_npm = npm;
        }

        #endregion Constructors 

        #region Properties

        /// <summary>
        /// Gets the domain DataSet
        /// </summary>
        public override IDomainDataSet DomainDataSet
        {
            get
            {
                // Lazy resolution for standalone mode: the first read after the data source exists
                // caches a data set, and later reads return the cache until ClosedDataSource
                // clears it. Before AboutToOpenDataSource has run, this returns null.
                if (m_dataSet == null)
                {
                    if (m_dataSource == null)
                    {
                        return null;
                    }
                    // Because m_dataSource is non-null at this point, DataSource returns that same
                    // object, so the type id comes from the project's own source.
                    int typeID = DataSource.ActiveDataSetTypeID;
                    // Takes the first data set of the active type. For example, if
                    // DomainDataSets(typeID) yields two sets, only element [0] is used and cached.
                    m_dataSet = m_dataSource.DomainDataSetManager.DomainDataSets(typeID)[0];
                }
                return m_dataSet;
            }
        }

        /// <summary>
        /// Gets or Sets the given UDXElementManager
        /// </summary>
        /// <value>The given UDXElementManager</value>
        public UDXElementManager[] UDXElementManagers
        {
            get { return m_managersUDX; }
            set { m_managersUDX = value; }
        }

        /// <summary>
        /// Gets and Sets the shared UDXElementManager
        /// </summary>
        public UDXElementManager SharedUDXManager
        {
            get 
            {
                if (m_managerSharedUDX == null)
                {
                    // Built on demand over whatever DomainDataSet returns at that moment, which
                    // may be null before a standalone project is opened. Because of this branch,
                    // the getter never returns null.
                    m_managerSharedUDX = new UDXElementManager(0, DomainDataSet, NumericPresentationManager, null);
                }
                return m_managerSharedUDX; 
            }
            set { m_managerSharedUDX = value; }
        }

        /// <summary>
        /// Gets the Numeric Presentation Manager
        /// </summary>
        public NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        #endregion Properties 

        #region Methods

        // Protected Methods

        /// <summary>
        /// Occurs when this project is about to open the DataSource, so
        /// the implementation can do what needs to be done,
        /// for example, the UDX would AboutToOpenDataSource.
        /// </summary>
        protected override void AboutToOpenDataSource()
        {
            // Only a project without a data set, which means standalone, creates its own source.
            // An in-app project keeps using the source behind the host's data set.
            if (m_dataSet == null)
            {
                m_dataSource = new GenericDataSource();
                // Inside this branch the mode is always StandAlone, because InApp implies a
                // non-null m_dataSet that is never cleared in that mode. The flag is therefore set
                // to false. DataSource returns the source just created.
                DataSource.SetConnectionProperty(ConnectionProperty.IsBinaryFormat, (this.UDXModeType == UDXModeType.InApp));
            }
       }

        /// <summary>
        /// Teardown happens only for standalone projects, since in-app objects belong to the host.
        /// The data set is disposed before the data source it came from. Both fields are nulled so
        /// the next open builds a fresh source and re-resolves the data set.
        /// </summary>
        protected override void ClosedDataSource()
        {
            if (m_typeMode == UDXModeType.StandAlone)
            {
                if (m_dataSet != null)
                {
                    m_dataSet.Dispose();
                }
                m_dataSet = null;

                // The source is disposed only when it implements IDisposable; otherwise the
                // reference is just dropped.
                if ((m_dataSource != null) && (m_dataSource is IDisposable))
                {
                    ((IDisposable)m_dataSource).Dispose();
                }

                m_dataSource = null;
            }
        }

        /// <summary>
        /// Actually opens the project store.  Note that in-app Roadway projects
        /// will not open the project store.  Standalone freestanding UDX projects
        /// will create and maintain the project store.
        /// </summary>
        /// <param name="astringPathTransaction">The path.</param>
        /// <param name="aimsgHandler">The message handler.</param>
        /// <param name="aiprogressIndicator">The progress indicator.</param>
        protected override void OpenProjectStore(string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
        {
            // The store opens when the mode and the presence of an own data source agree.
            // m_dataSource is only ever assigned when there is no data set, which never happens
            // in-app, so in practice only a standalone project with no data source yet reaches the
            // base call.
            if (((m_dataSource != null) && (UDXModeType == UDXModeType.InApp)) ||
                ((m_dataSource == null) && (UDXModeType == UDXModeType.StandAlone)))
            {
                base.OpenProjectStore(astringPathTransaction, aimsgHandler, aiprogressIndicator);
            }
        }

        protected override void CloseProjectStore()
        {
            // Mirrors Open and OpenProjectStore: only a standalone project owns the store, so only
            // it closes the store.
            if (m_typeMode == UDXModeType.StandAlone)
            {
                base.CloseProjectStore();
            }
        }

        /// <summary>
        /// Gets the instance of the given DataSource
        /// </summary>
        protected override DataSourceBase DataSource
        {
            get 
            {
                // Prefers the project's own source. Otherwise it uses the source behind the
                // supplied data set, and returns null when neither exists, for example in
                // standalone mode before opening.
                if (m_dataSource != null)
                {
                    return (DataSourceBase)m_dataSource;
                }
                if (m_dataSet == null)
                {
                    return null;
                }
                return (DataSourceBase)m_dataSet.DomainDataSetManager.DataSource; 
            }
        }


        // Public Methods

        /// <summary>
        /// Forces the closing of the connection without prompting the user to save.
        /// </summary>
        public override void Close()
        {
            base.Close();

        }

        /// <summary>
        /// Save the user defined data
        /// </summary>
        public override void Save(ProjectProperties app)
        {
            // All schema changes happen inside one schema edit. The finally block ends the edit
            // even if field or scenario creation throws. Field types are created first so that
            // custom alternative types exist before scenarios are linked to them.
            try
            {
                DataSource.BeginSchemaEdit();
                CreateFieldTypes();
                UpdateScenariosForCustomAlternativeTypes();
            }
            finally
            {
                DataSource.EndSchemaEdit();
            }
        }

        /// <summary>
        /// Forces the opening of the connection without user involvement.
        /// </summary>
        public override void Open(ProjectProperties app)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "Open");
            try
            {
                // In-app, Open only writes the trace, because the host owns and opens the store.
                if (m_typeMode == UDXModeType.StandAlone)
                {
                    string projectPath = app.NominalProjectPath;
                    projectPath = FixExtension(projectPath);
                    // Any open project is closed first so the store is opened against the new
                    // path.
                    if (IsOpen)
                        Close();
                    // In file mode the store is opened at the path FileMover.Open returns, not at
                    // the nominal path. NominalPath keeps the user-facing path.
                    TransactionPath = IsFileMode ?
                        FileMover.Open(projectPath) : projectPath;
                    OpenProjectStore(TransactionPath, app.MessageQuestionHandler, app.ProgressIndicator);
                    // Assigned only after OpenProjectStore returns, so a failed open leaves
                    // NominalPath unchanged.
                    NominalPath = projectPath;
                }

            }
            catch (System.IO.IOException ex)
            {
                // Only IOException is rewrapped, and only its message is kept. Other exceptions
                // propagate unchanged.
                throw new ProjectException(ex.Message);
            }

        }

        #endregion Methods 

        #region Private Methods

        /// <summary>
        /// Each scenario that has no alternative of a non-standard type gets one. Only one
        /// alternative is created per type, and all such scenarios share it through dicNewAltIDs.
        /// For example, if three scenarios lack an alternative of custom type 7, the first creates
        /// alternative 12 and the next two are pointed at 12. Types whose name is not a key in
        /// dicAltNames are skipped and stay unassigned.
        /// </summary>
        private void UpdateScenariosForCustomAlternativeTypes()
        {
            // Update already-created scenarios to reference custom alternative types.

            HmIDCollection aidsAlternativeTypeIDs = new HmIDCollection();
            AlternativeTypeCollection altTypes = DomainDataSet.DomainDataSetType().AlternativeTypes();
            IDictionary<int, IAlternativeType> dicAltTypes = new Dictionary<int, IAlternativeType>();

            foreach (IAlternativeType altType in altTypes)
            {
                if (!altType.IsStandardType)
                {
                    aidsAlternativeTypeIDs.Add(altType.Id);
                    dicAltTypes.Add(altType.Id, altType);
                }
            }

            if (aidsAlternativeTypeIDs.Count > 0)
            {
                IDictionary<string, string> dicAltNames = new Dictionary<string, string>();
                // Maps known alternative type names to localized labels looked up by key. Only
                // types named here get alternatives created below.
                dicAltNames.Add("InRoads_Channel_UserDefinedFields", TextManager.Current["UDEChannels"]);
                dicAltNames.Add("InRoads_Culvert_UserDefinedFields", TextManager.Current["UDECulverts"]);
                dicAltNames.Add("InRoads_UserDefinedFields", TextManager.Current["UDEInRoads"]);

                // Get a collection of scenario elements
                IDictionary<int, int> dicNewAltIDs = new Dictionary<int, int>();
                ModelingElementCollection modelingElements = DomainDataSet.ScenarioManager.Elements();
                foreach (IModelingElement modelingElement in modelingElements)
                {
                    IScenario scenario = modelingElement as IScenario;
                    for (int i = 0; i < aidsAlternativeTypeIDs.Count; i++)
                    {
                        int alternativeID = scenario.AlternativeID(aidsAlternativeTypeIDs[i]);
                        // An id of 0 means the scenario has no alternative of this type yet.
                        if (alternativeID == 0)
                        {
                            IAlternativeType altType = dicAltTypes[aidsAlternativeTypeIDs[i]];
                            if (!(dicNewAltIDs.ContainsKey(altType.Id)))
                            {
                                if (dicAltNames.ContainsKey(altType.Name))
                                {
                                    string strName = dicAltNames[altType.Name];
                                    // The alternative type's own label is also overwritten with
                                    // the localized text, not just the new alternative's label.
                                    altType.Label = strName;

                                    IAlternativeManager altManager = DomainDataSet.AlternativeManager(aidsAlternativeTypeIDs[i]);
                                    // Add custom alternative element
                                    alternativeID = altManager.Add();
                                    IEditField editFieldLabel = altManager.ModelingElementField("Label") as IEditField;
                                    editFieldLabel.SetValue(alternativeID, strName);

                                    // The two-argument overload assigns the alternative to the
                                    // scenario, while the one-argument form reads it.
                                    scenario.AlternativeID(altType.Id, alternativeID);
                                    dicNewAltIDs.Add(altType.Id, alternativeID);
                                }
                            }
                            else
                            {
                                // Later scenarios reuse the alternative created for the first
                                // scenario rather than creating another.
                                scenario.AlternativeID(altType.Id, dicNewAltIDs[altType.Id]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies definitions in three passes: shared definitions first, then deletions from every
        /// manager with a positive element type id, then creation or update of every remaining
        /// element in those managers. Formula definitions go to the result record path and all
        /// other data types go to the alternative type path.
        /// </summary>
        private void CreateFieldTypes()
        {
            if (UDXElementManagers == null)
            {
                return;
            }

            // Reading SharedUDXManager here creates it if needed. The method also exits when there
            // are no per-type managers and the shared manager holds no elements.
            if ((UDXElementManagers.Length == 0) && (SharedUDXManager != null) && (SharedUDXManager.Count == 0))
            {
                return;
            }

            if (SharedUDXManager == null)
            {
                return;
            }

            // Shared definitions are applied before any per-type manager is touched.
            for (int j = 0; j < SharedUDXManager.Count; j++)
            {
                UDXElement udxe = SharedUDXManager.ElementAt(j);

                UDXFieldDataType dt = (UDXFieldDataType)udxe.DataType;
                if (dt == UDXFieldDataType.FormulaReal)
                {
                    CreateSharedFormulaUserDefinedField(SharedUDXManager, udxe);
                }
                else
                {
                    CreateSharedInputUserDefinedField(udxe);
                }
            }

            for (int i = 0; i < UDXElementManagers.Length; i++)
            {
                UDXElementManager udxManager = UDXElementManagers[i];
                if (udxManager.ElementTypeId > 0)
                {
                    // Deletions run before the creation pass. A name freed here is therefore
                    // already absent when AddFieldType checks FieldTypeExists for a new element
                    // with the same name.
                    if (udxManager.DeletedFields.Count > 0)
                    {
                        foreach (UDXElement udxe in udxManager.DeletedFields)
                        {
                            // GetAlternativeType adds the alternative type if it does not exist,
                            // even on this deletion path.
                            IAlternativeType altType = GetAlternativeType(udxe);
                            // A field still marked IsNew was never written to the schema, so there
                            // is nothing to delete.
                            if (udxe.IsNew == false)
                            {
                                if (!udxe.IsFormulaBased)
                                {
                                    IFieldType fieldType = altType.FieldType(udxe.Name);
                                    if ((fieldType != null) && (udxe.IsNew == false))
                                    {
                                        altType.DeleteFieldType(fieldType.Id);
                                    }
                                }
                                else
                                {
                                    // A formula field is removed from the user-defined result
                                    // record only when the active scenario's engine type for the
                                    // scenario result record exists in the data set type.
                                    IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                                    string engineTypeName = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");

                                    if (DomainDataSet.DomainDataSetType().NumericalEngineTypeExists(engineTypeName))
                                    {
                                        // GetUserDefinedResultRecordType creates the record type
                                        // if it is missing.
                                        IResultRecordType udxResultType = GetUserDefinedResultRecordType();
                                        IFieldType fieldType = udxResultType.FieldType(udxe.Name);
                                        udxResultType.DeleteFieldType(fieldType.Id);
                                    }
                                }

                            }
                        }
                    }
                }
            }

            for (int i = 0; i < UDXElementManagers.Length; i++)
            {
                UDXElementManager udxManager = UDXElementManagers[i];
                if (udxManager.ElementTypeId > 0)
                {
                    // Every element is re-applied on each save, new or existing, so edited labels,
                    // categories and defaults reach the schema.
                    foreach (UDXElement udxe in udxManager.Elements())
                    {
                        UDXFieldDataType dt = (UDXFieldDataType)udxe.DataType;
                        if (dt == UDXFieldDataType.FormulaReal)
                        {
                            CreateFormulaUserDefinedField(udxManager, udxe);
                        }
                        else
                        {
                            CreateInputUserDefinedField(udxManager, udxe);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a shared user defined input property.
        /// </summary>
        /// <param name="aelement">The given property definition.</param>
        private void CreateSharedInputUserDefinedField(UDXElement aelement)
        {
            // Creates or looks up the field on the element's alternative type. It then drops
            // support from the listed unsupported element types and adds support to the listed
            // shared ones, skipping ids of 0 or less. Because the drop runs before the add, an id
            // present in both lists ends up supported.
            IAlternativeType altType = GetAlternativeType(aelement);
            IDomainElementFieldType fieldType = AddFieldType(aelement, altType);
            fieldType = CheckField(fieldType, aelement.Name, (FieldDataType)aelement.DataType, altType);

            // Remove domain element support
            HmIDCollection aidsNotSupportedDometIDs = aelement.NotSupportedDomainElementTypeIds;
            for (int j = 0; j < aidsNotSupportedDometIDs.Count; j++)
            {
                if (aidsNotSupportedDometIDs[j] > 0)
                {
                    if (DomainDataSet.DomainDataSetType().DomainElementType(aidsNotSupportedDometIDs[j]).SupportsFieldType(fieldType.Id))
                    {
                        DomainDataSet.DomainDataSetType().DomainElementType(aidsNotSupportedDometIDs[j]).DropFieldType(fieldType.Id);
                    }
                }
            }

            // Add domain element support
            HmIDCollection adometTypeIDs = aelement.SharedDomainElementTypeIds;
            for (int i = 0; i < adometTypeIDs.Count; i++)
            {
                int key = adometTypeIDs[i];
                if (key > 0)
                {
                    // Support is added only for element types that exist in the data set type.
                    if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(key))
                    {
                        if (!(DomainDataSet.DomainDataSetType().DomainElementType(key).SupportsFieldType(fieldType.Id)))
                        {
                            DomainDataSet.DomainDataSetType().DomainElementType(key).AddFieldType(fieldType.Id);
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Creates the formula result field and then adjusts which element types carry it. When
        /// CreateFormulaUserDefinedField returns 0 because the engine type is missing, no support
        /// changes are made. Support is granted as a result field type, not as an input field type.
        /// </summary>
        private void CreateSharedFormulaUserDefinedField(UDXElementManager amanager, UDXElement aelement)
        {
            int scenID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(scenID) as IScenario;
            string engineTypeName = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            IDomainDataSetType dst = DomainDataSet.DomainDataSetType();

            int fieldID = CreateFormulaUserDefinedField(amanager, aelement);

            if (fieldID > 0)
            {
                // Remove domain element support
                HmIDCollection aidsNotSupportedDometIDs = aelement.NotSupportedDomainElementTypeIds;
                for (int j = 0; j < aidsNotSupportedDometIDs.Count; j++)
                {
                    if (aidsNotSupportedDometIDs[j] > 0)
                    {
                        // Unsupported ids are checked only for being positive, not for existing,
                        // before DomainElementType is called.
                        if (dst.DomainElementType(aidsNotSupportedDometIDs[j]).SupportsFieldType(fieldID))
                        {
                            dst.DomainElementType(aidsNotSupportedDometIDs[j]).DropFieldType(fieldID);
                        }
                    }
                }

                INumericalEngineType engineType = dst.NumericalEngineType(engineTypeName);
                IResultRecordType resultRecordType = GetUserDefinedResultRecordType();

                // Add domain element support
                HmIDCollection adometTypeIDs = aelement.SharedDomainElementTypeIds;
                for (int i = 0; i < adometTypeIDs.Count; i++)
                {
                    int key = adometTypeIDs[i];
                    if (key > 0)
                    {
                        if (dst.DomainElementTypeExists(key))
                        {
                            if (!(dst.DomainElementType(key).SupportsResultFieldType(fieldID)))
                            {
                                dst.DomainElementType(key).AddResultFieldType(fieldID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 without changes when the active scenario's engine type for the scenario result
        /// record is absent. Only FormulaReal is accepted, and any other data type throws
        /// InvalidOperationException. A new element's field is added to the user-defined result
        /// record; an existing one is found by name. The method copies the display properties,
        /// links the field to the main numerical engine, clears IsNew and returns the field id.
        /// </summary>
        private int CreateFormulaUserDefinedField(UDXElementManager amanager, UDXElement aelement)
        {
            int scenID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(scenID) as IScenario;
            string engineTypeName = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            IDomainDataSetType dst = DomainDataSet.DomainDataSetType();
            if (!(dst.NumericalEngineTypeExists(engineTypeName)))
            {
                return 0;
            }

            INumericalEngineType engineType = dst.NumericalEngineType(engineTypeName);
            IResultRecordType resultRecordType = null;

            resultRecordType = GetUserDefinedResultRecordType();

            FieldDataType fieldDataType = FieldDataType.Real;
            UDXFieldDataType uDataType = (UDXFieldDataType)aelement.DataType;
            if (uDataType == UDXFieldDataType.FormulaReal)
            {
                fieldDataType = FieldDataType.Real;
            }
            else
            {
                throw new InvalidOperationException();
            }

            IResultFieldType resultFieldType = null;

            if (aelement.IsNew)
            {
                resultFieldType = (resultRecordType.AddFieldType(aelement.Name, fieldDataType) as IResultFieldType);
            }
            else
            {
                resultFieldType = resultRecordType.FieldType(aelement.Name) as IResultFieldType;
            }

            // The formatter lookup may return null or throw. In both cases the formatter is
            // registered. For example, an unknown name that makes the lookup throw still ends with
            // bNum false and an AddNumericFormatter call.
            bool bNum = false;
            try 
            {
                NumericFormatter num = dst.NumericFormatter(aelement.Formatter);
                bNum = (num != null);
            }
            catch
            {
                bNum = false;
            }

            if (bNum == false)
            {
                dst.AddNumericFormatter(aelement.Formatter);
            }
            // The name is assigned only after the formatter is known to be registered in the data
            // set type.
            resultFieldType.NumericFormatterName = aelement.Formatter;

            resultFieldType.StorageUnit(aelement.StorageUnitIndex);
            resultFieldType.Label = aelement.Label;
            resultFieldType.Category = aelement.Category;
            resultFieldType.OrderIndex = aelement.FieldOrder;
            resultFieldType.Notes = aelement.Notes;
            resultFieldType.Expression = aelement.Expression;
            // Marks the field as computed from the expression just assigned.
            resultFieldType.ExpressionType = ExpressionType.Expression;

            if (aelement.IsNew)
            {
                // Set the IsTimeVariant property
                FieldCollection afields = ECEObjectsLibrary.GetDependencyFields(aelement.Expression,
                    DomainDataSet, aelement.ElementTypeId);

                bool bIsTimVar = false;
                for (int i = 0; i < afields.Count; i++)
                {
                    if (afields[i] is IResultTimeVariantField)
                    {
                        bIsTimVar = true;
                        break;
                    }
                }
                resultFieldType.IsTimeVariant = bIsTimVar;

                // The element type gains the result field only at creation; later saves do not add
                // it again.
                IDomainElementType edit = dst.DomainElementType(aelement.ElementTypeId); 

                edit.AddResultFieldType(resultFieldType.Id);
                engineType = dst.NumericalEngineType(dst.GetMainNumericalEngineTypeName());
                if (!engineType.SupportsFieldType(resultFieldType.Id))
                {
                    engineType.AddResultFieldType(resultFieldType.Id);
                        // The active scenario is switched to the main engine only when that engine
                        // did not already support the new field.
                        activeScenario.SetActiveNumericalEngineTypeName(
                            DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                }
            }
            else
            {
                // For existing fields, the only step repeated is making sure the main engine
                // supports the field.
                engineType = dst.NumericalEngineType(dst.GetMainNumericalEngineTypeName());
                if (!engineType.SupportsFieldType(resultFieldType.Id))
                {
                    engineType.AddResultFieldType(resultFieldType.Id);
                }
            }
            // Clearing IsNew makes the next save take the lookup branch instead of adding a field
            // with the same name again.
            aelement.IsNew = false;
            return resultFieldType.Id;
        }

        /// <summary>
        /// Get-or-create for the record type that holds every formula field. Both formula creation
        /// and formula deletion share it.
        /// </summary>
        private IResultRecordType GetUserDefinedResultRecordType()
        {
            IDomainDataSetType dst = DomainDataSet.DomainDataSetType();
            IResultRecordType resultRecordType = null;
            if (!dst.ResultRecordTypeExists("HmiUserDefinedResultRecord"))
            {
                resultRecordType = dst.AddResultRecordType("HmiUserDefinedResultRecord");
            }
            else
            {
                resultRecordType = dst.ResultRecordType("HmiUserDefinedResultRecord");
            }
            return resultRecordType;
        }

        /// <summary>
        /// Returns the alternative type whose id equals the element's Alternative, creating it if
        /// missing. A new type takes the element's AlternativeTypeName, or "Alternative_" plus the
        /// id when that name is null or empty. For example, id 42 with no name becomes
        /// "Alternative_42". SetId then forces the id to 42 so the next lookup by id finds the same
        /// type.
        /// </summary>
        private IAlternativeType GetAlternativeType(UDXElement aelement)
        {
            if (DomainDataSet.DomainDataSetType().AlternativeTypeExists(aelement.Alternative))
            {
                return DomainDataSet.DomainDataSetType().AlternativeType(aelement.Alternative);
            }

            string strName = aelement.AlternativeTypeName;
            if (String.IsNullOrEmpty(strName))
            {
                strName = "Alternative_" + aelement.Alternative.ToString();
            }
            
            IAlternativeType rtn = DomainDataSet.DomainDataSetType().AddAlternativeType(strName);
            ((IElementTypeUpdatable)rtn).SetId(aelement.Alternative);

            return rtn;
        }

        /// <summary>
        /// Creates the given user defined input property.
        /// </summary>
        /// <param name="aelement">The given property definition.</param>
        private void CreateInputUserDefinedField(UDXElementManager amanager, UDXElement aelement)
        {
            // Per-element-type input field: support is dropped for each listed unsupported element
            // type, then added for the manager's own element type. If the manager's type is also
            // listed as unsupported, it still ends up supported.
            IAlternativeType altType = GetAlternativeType(aelement);
            IDomainElementFieldType fieldType = AddFieldType(aelement, altType);

            for (int i = 0; i < aelement.NotSupportedDomainElementTypeIds.Count; i++)
            {
                int key = aelement.NotSupportedDomainElementTypeIds[i];
                if (DomainDataSet.DomainDataSetType().DomainElementType(key).SupportsFieldType(fieldType.Id))
                {
                    DomainDataSet.DomainDataSetType().DomainElementType(key).DropFieldType(fieldType.Id);
                }
            }
            if (!DomainDataSet.DomainDataSetType().DomainElementType(amanager.ElementTypeId).SupportsFieldType(fieldType.Id))
            {
                DomainDataSet.DomainDataSetType().DomainElementType(amanager.ElementTypeId).AddFieldType(fieldType.Id);
            }
        }

        /// <summary>
        /// For each supported data type, the field is added when the element is new and no field of
        /// that name exists; otherwise it is looked up by name. CheckField then creates it if the
        /// lookup came back null. The element's default is also coerced to the data type.
        /// FormulaReal is not handled here and falls through to the NotSupportedException.
        /// </summary>
        private IDomainElementFieldType AddFieldType(UDXElement aelement,
            IAlternativeType aalternativeType)
        {
            IDomainElementFieldType fieldType = null;
            UDXFieldDataType dt = (UDXFieldDataType)aelement.DataType;
            switch (dt)
            {
                case UDXFieldDataType.Boolean:
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.Boolean);
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    fieldType = CheckField(fieldType, aelement.Name, FieldDataType.Boolean, aalternativeType);
                    fieldType.NumericFormatterName = StandardNumericFormatters.General.ToString();
                    if (!(aelement.DefaultValue is Boolean))
                    {
                        // A default of the wrong type is replaced. For example, a string "yes" on
                        // a Boolean field becomes false and is then written to the schema at the
                        // end of the method.
                        aelement.DefaultValue = false;
                    }
                    break;
                case UDXFieldDataType.DateTime:
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.DateTime);
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    fieldType = CheckField(fieldType, aelement.Name, FieldDataType.DateTime, aalternativeType);
                    fieldType.NumericFormatterName = StandardNumericFormatters.General.ToString();
                    if (!(aelement.DefaultValue is DateTime))
                    {
                        // A missing or non-DateTime default becomes today's date at midnight,
                        // taken from the local clock at save time.
                        aelement.DefaultValue = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,0,0,0);
                    }
                    break;
                case UDXFieldDataType.Enumerated:
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.Enumerated);
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    fieldType = CheckField(fieldType, aelement.Name, FieldDataType.Enumerated, aalternativeType);
                    
                    // set the menu items
                    ArrayList ar = new ArrayList(aelement.EnumeratedElementManager.Count);
                    // Names and values are collected in the manager's element order, so index i of
                    // both arrays describes the same enumeration member.
                    ArrayList ar1 = new ArrayList(aelement.EnumeratedElementManager.Count);
                    foreach (UDXEnumeratedElement ue in aelement.EnumeratedElementManager.Elements())
                    {
                        ar.Add(ue.Name);
                        ar1.Add(ue.EnumerationValue);
                    }
                    string[] strs = (string[])ar.ToArray(typeof(string));
                    int[] ints = (int[])ar1.ToArray(typeof(int));

                    fieldType.SetEnumeratedTypeMembers(strs, ints);

                    // Now do labels...
                    IEnumeratedTypeMember[] etms = fieldType.GetEnumeratedTypeMembers();

                    // Labels are paired by index, so member i returned by GetEnumeratedTypeMembers
                    // receives the label of element i in the manager.
                    for (int i = 0; i < aelement.EnumeratedElementManager.Count; i++)
                    {
                        IEnumeratedTypeMember etm = etms[i];
                        UDXEnumeratedElement uee = (UDXEnumeratedElement) aelement.EnumeratedElementManager.Elements()[i];
                        etm.Label = uee.Label;
                    }
                    fieldType.NumericFormatterName = StandardNumericFormatters.General.ToString();
                    if (!(aelement.DefaultValue is Int32))
                    {
                        // A non-integer default becomes 0.
                        aelement.DefaultValue = 0;
                    }
                    break;
                case UDXFieldDataType.Integer:
                    // Integer fields get no default coercion, so whatever DefaultValue holds is
                    // written unchanged.
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.Integer);
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    fieldType = CheckField(fieldType, aelement.Name, FieldDataType.Integer, aalternativeType);
                    fieldType.NumericFormatterName = StandardNumericFormatters.General.ToString();
                    break;
                case UDXFieldDataType.Text:
                case UDXFieldDataType.LongText:
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        // Text and LongText share one case. The raw DataType value decides which
                        // schema type is created and which type CheckField uses as a fallback.
                        if (aelement.DataType == (int)UDXFieldDataType.LongText)
                        {
                            fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.LongText);
                        }
                        else
                        {
                            fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.Text);
                        }
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    if (aelement.DataType == (int)UDXFieldDataType.Text)
                    {
                        fieldType = CheckField(fieldType, aelement.Name, FieldDataType.Text, aalternativeType);
                    }
                    else
                    {
                        fieldType = CheckField(fieldType, aelement.Name, FieldDataType.LongText, aalternativeType);

                    }
                    fieldType.NumericFormatterName = StandardNumericFormatters.General.ToString();
                    if (!(aelement.DefaultValue is String))
                    {
                        // A non-string default becomes the empty string.
                        aelement.DefaultValue = String.Empty;
                    }
                    break;
                case UDXFieldDataType.Real:
                    
                    // Same get-or-register formatter step as for formula fields, done before the
                    // field is created so the formatter name below resolves.
                    bool bNum = false;
                    try
                    {
                        NumericFormatter num = DomainDataSet.DomainDataSetType().NumericFormatter(aelement.Formatter);
                        bNum = (num != null);
                    }
                    catch
                    {
                        bNum = false;
                    }
                    if (bNum == false)
                    {
                        DomainDataSet.DomainDataSetType().AddNumericFormatter(aelement.Formatter);
                    }
                    if ((aelement.IsNew) && (aalternativeType.FieldTypeExists(aelement.Name) == false))
                    {
                        fieldType = aalternativeType.AddFieldType(aelement.Name, FieldDataType.Real);
                    }
                    else
                    {
                        fieldType = aalternativeType.FieldType(aelement.Name);
                    }
                    fieldType = CheckField(fieldType, aelement.Name, FieldDataType.Real, aalternativeType);
                    // Only Real fields carry a storage unit and the element's own formatter; every
                    // other type uses the General formatter.
                    fieldType.StorageUnit(aelement.StorageUnitIndex);
                    fieldType.NumericFormatterName = aelement.Formatter;
                    if (!(aelement.DefaultValue is System.Double))
                    {
                        aelement.DefaultValue = 0.0;
                    }
                    break;
                default:
                    throw new NotSupportedException("FieldDataType detected as an unsupported type:  " + ((UDXFieldDataType)aelement.DataType).ToString());
            }
            if (fieldType == null)
            {
                throw new ApplicationException("IFieldType is not initialized.");
            }
            // These properties are written on every save, not only at creation, so edits to an
            // existing element overwrite the schema values.
            fieldType.Label = aelement.Label;
            fieldType.Category = aelement.Category;
            fieldType.OrderIndex = aelement.FieldOrder;
            fieldType.DefaultValue(aelement.DefaultValue);
            fieldType.Notes = aelement.Notes;
            // Cleared so later saves look the field up by name rather than trying to add it again.
            aelement.IsNew = false;
            return fieldType;
        }

        /// <summary>
        /// Fallback for a lookup that returned null, for example an element not marked new whose
        /// field was never created. In that case the field is added with the given name and type;
        /// otherwise the passed field is returned as is.
        /// </summary>
        private IDomainElementFieldType CheckField(IDomainElementFieldType afieldType,
            string astringName, FieldDataType atypeField, IAlternativeType aalternativeType)
        {
            if (afieldType == null)
            {
                return aalternativeType.AddFieldType(astringName, atypeField);
            }
            return afieldType;
        }

        /// <summary>
        /// Read-only view of the construction-time mode, used by the store and data source
        /// overrides.
        /// </summary>
        private UDXModeType UDXModeType
        {
            get { return m_typeMode; }
        }

        #endregion Private Methods 
    }
}
