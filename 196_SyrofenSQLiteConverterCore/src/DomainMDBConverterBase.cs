/*
 * Converts a Jet database into a SQLite data source, as a base class whose subclasses supply the
 * result file extensions. ConvertFileImpl opens the Jet source, which runs any sub-schema
 * updaters, and keeps it in schema edit for the whole conversion. ConvertToSQLite then opens the
 * SQLite target and copies in two stages. First AddUDXFields adds to the SQLite schema any field,
 * engine, record, element or alternative types that the top-level Jet types have and SQLite lacks,
 * recording added modeling element field names in a shared list. Then CopyCoreTables copies the
 * shared HMI tables with SQL queries, reading that list, and CopyDomainDataSetTypes copies
 * per-type field data, loading sub-schemas into SQLite first. Errors during the SQLite stage
 * become user notifications, and both sources are closed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Subclasses must supply GetResultFileExtensions and may override OnJetDataSourceOpened;
    /// everything else in the Jet-to-SQLite conversion is fixed here.
    /// </summary>
    public abstract class DomainMDBConverterBase : FileConverterBase
    {
        /// <summary>
        /// Created lazily by the JetDataSource property, so it stays null until first used;
        /// CloseJetDataSource relies on that null to know nothing was ever opened.
        /// </summary>
        private IDataSource jetDataSource;
        /// <summary>
        /// Names of modeling element fields that AddUDXModelingElementFields added to the SQLite
        /// schema; CopyCoreTables appends them to the HMIModelingElement column list, so it must
        /// run after AddUDXFields has filled this list.
        /// </summary>
        private System.Collections.Generic.List<string> udxModelingElementFieldNames =
            new System.Collections.Generic.List<string>(1);

        /// <summary>
        /// The factory may be null; every use of SubSchemaUpdaterFactory below checks for that and
        /// then leaves sub-schemas unconverted.
        /// </summary>
        public DomainMDBConverterBase(ISubSchemaUpdaterFactory subSchemaUpdaterFactory)
            : base(subSchemaUpdaterFactory) { }

        /// <summary>
        /// Runs right after the Jet source is opened and before any sub-schema updater touches it,
        /// so an override sees the file as stored.
        /// </summary>
        protected virtual void OnJetDataSourceOpened()
        {
        }

        /// <summary>
        /// Runs the whole conversion: open Jet, convert inside a Jet schema edit, and close Jet
        /// whatever happens.
        /// </summary>
        protected override void ConvertFileImpl(FileConversionSettings settings)
        {
            try
            {
                // When the source is the original file itself, the library helper is asked to copy
                // it to a writable location before the Jet source is opened from
                // settings.SourceFileName.
                if (settings.OriginalFileName == settings.SourceFileName)
                    ConverterLibrary.CopySourceFileToWritableLocation(settings);

                // Opening also runs the sub-schema updaters, so the Jet schema may already be
                // changed when conversion starts.
                OpenJetDataSource(settings);

                ((IDataSourceConnection)JetDataSource).BeginSchemaEdit();
                // Because the Jet source is already in schema edit here, AddUDXFields sees
                // IsSchemaEditing as true and neither begins nor ends its own Jet schema edit.
                // ConvertToSQLite catches its own exceptions, so EndSchemaEdit is still reached
                // when the SQLite copy fails.
                ConvertToSQLite(settings);
                ((IDataSourceConnection)JetDataSource).EndSchemaEdit();
            }
            finally
            {
                // Also reached when opening fails; CloseJetDataSource copes with a source that was
                // never created or never opened.
                CloseJetDataSource();
            }
        }

        /// <summary>
        /// Opens the Jet file at settings.SourceFileName, then brings each sub-schema up to date in
        /// place.
        /// </summary>
        protected void OpenJetDataSource(FileConversionSettings settings)
        {
            // The Jet source is opened through the same base helper as the SQLite target,
            // differing only in connection type and file name.
            OpenDataSource(
                (IDataSourceConnection)JetDataSource,
                settings.SourceFileName,
                ConnectionType.Jet4pt0,
                settings.ProgressIndicator
            );

            // The hook runs before the loop below, so anything it changes is visible to the
            // updaters.
            OnJetDataSourceOpened();

            // Only sub-schemas, those with a non-zero ParentDomainDataSetTypeID, are updated, and
            // only when a factory was given; top-level types are left as they are.
            foreach (IDomainDataSetType dst in JetDataSource.SupportedDataSetTypes())
            {
                if (dst.ParentDomainDataSetTypeID != 0 && SubSchemaUpdaterFactory != null)
                {
                    bool shouldBeUpdated;
                    // The factory returns an updater or null; the out flag says whether a missing
                    // updater is worth reporting.
                    ISchemaUpdater updater = SubSchemaUpdaterFactory.NewSubSchemaUpdater(dst.Name, out shouldBeUpdated);
                    if (updater == null)
                    {
                        // A missing updater only produces an end-user warning when the factory
                        // says the sub-schema should have been updated; otherwise it is skipped
                        // silently. CopyDomainDataSetTypes makes the same null check and then
                        // skips that sub-schema's data.
                        if (shouldBeUpdated)
                        {
                            AddUserNotification(
                                NotificationLevel.Warning,
                                ReportingLevel.EndUser,
                                "hsc_warning_SubSchemaNotConverted",
                                dst.Name
                            );
                        }
                    }
                    else
                    {
                        // The updater changes the Jet sub-schema itself, so the later steps read
                        // the updated schema.
                        updater.UpdateSubSchema(JetDataSource, settings.ProgressIndicator);
                    }
                }
            }
        }
        /// <summary>
        /// Closes the Jet source if it was created and is either open or still holds a Default-mode
        /// connection.
        /// </summary>
        protected void CloseJetDataSource()
        {
            // Nothing to close when JetDataSource was never read, because reading it is what
            // creates the source.
            if (jetDataSource == null)
                return;

            IDataSourceConnection jetDataSourceConn = (IDataSourceConnection)JetDataSource;
            // Skips closing when the source is not open, unless its underlying connection is still
            // in its Default (read-write) mode; that connection is closed as well.
            if (!jetDataSourceConn.IsOpen() &&
                (((DataSourceBase)jetDataSourceConn).GetDataConnection() == null ||
                ((DataSourceBase)jetDataSourceConn).GetDataConnection().ConnectionMode != ConnectionMode.Default))
                return;

            // Reached when the source reports itself open, or when it is closed but its data
            // connection is still in Default mode.
            jetDataSourceConn.Close();
        }

        /// <summary>
        /// Each extension returned is matched by GetResultFileNames against files named after the
        /// original file.
        /// </summary>
        protected abstract string[] GetResultFileExtensions();

        /// <summary>
        /// Opens the SQLite target, adds missing schema parts, replaces its data with the Jet data,
        /// and always closes the target.
        /// </summary>
        protected void ConvertToSQLite(FileConversionSettings settings)
        {
            // The target file is opened at settings.TargetFileName; it must already have the
            // tables that ClearDb and CopyCoreTables write to.
            OpenDataSource(
                (IDataSourceConnection)SqliteDataSource,
                settings.TargetFileName,
                ConnectionType.Sqlite,
                settings.ProgressIndicator
            );

            // Any exception in this block is reported as an end-user Error notification instead of
            // being rethrown, so the caller goes on to end the Jet schema edit and close Jet.
            try
            {
                // Only top-level types are extended here. Sub-schemas get their extra fields in
                // CopyDomainDataSetTypes, after their sub-schema has been loaded into SQLite.
                foreach (IDomainDataSetType dsType in JetDataSource.SupportedDataSetTypes())
                {
                    if (dsType.ParentDomainDataSetTypeID == 0)
                        AddUDXFields(dsType);
                }

                // Assumes the SQLite source's data connection derives from
                // SqliteDataConnectionBase; the raw SQLiteConnection is taken from it for direct
                // commands.
                SqliteDataConnectionBase conn = (SqliteDataConnectionBase)((DataSourceBase)SqliteDataSource).GetDataConnection();
                // Auto flushing is turned off; CopyCoreTables flushes explicitly around its
                // foreign-key switch.
                conn.DisableAutoFlush();
                SQLiteConnection sqliteConn = conn.Connection;
                // Removes the target's existing data set rows before the Jet rows are copied into
                // the same table.
                ClearDb(sqliteConn);
                // The DAO database behind the Jet connection is what the copy queries run against.
                DaoDatabase jetDb = ((DaoDataConnectionBase)((DataSourceBase)JetDataSource).GetDataConnection()).Database;
                // Core tables are copied before per-type data, and the HMIModelingElement query
                // uses the UDX names gathered by AddUDXFields above.
                CopyCoreTables(jetDb, conn, settings.ProgressIndicator);
                // Per-type copying may replace the SQLite connection for sub-schemas, so it
                // receives the connection rather than the data connection object.
                CopyDomainDataSetTypes(JetDataSource.SupportedDataSetTypes(), jetDb, sqliteConn, settings.ProgressIndicator);

                ((IDataSourceConnection)SqliteDataSource).UpdateCaches(CompactOperationContext.BasicOperations);
            }
            catch (Exception exp)
            {
                // The exception is handed over whole, and the target is still closed in the
                // finally block.
                AddUserNotification(NotificationLevel.Error, ReportingLevel.EndUser, exp);
            }
            finally
            {
                ((IDataSourceConnection)SqliteDataSource).Close();
            }
        }

        /// <summary>
        /// Yields lazily, so the directory is only searched when the caller enumerates. For each
        /// extension, the pattern is the original file name followed by any text and then the
        /// extension. For example, an original of C:\data\model.mdb with extension sqlite searches
        /// C:\data for model.mdb*.sqlite, which matches model.mdb.sqlite.
        /// </summary>
        protected override IEnumerable<string> GetResultFileNames(FileConversionSettings settings)
        {
            string dir = Path.GetDirectoryName(settings.OriginalFileName);
            string origFilename = Path.GetFileName(settings.OriginalFileName);
            string[] extensions = GetResultFileExtensions();

            foreach (string extension in extensions)
            {
                string[] files = Directory.GetFiles(dir, origFilename + "*." + extension);
                foreach (string file in files)
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// The first read creates a Jet 4.0 data source through the base NewDataSource; later reads
        /// return the same instance until the object is discarded.
        /// </summary>
        protected IDataSource JetDataSource
        {
            get
            {
                if (jetDataSource == null)
                    jetDataSource = NewDataSource(ConnectionType.Jet4pt0);

                return jetDataSource;
            }
        }

        #region Adding Additional User-Defined Element Fields

        /// <summary>
        /// Adds to the SQLite "All" modeling element type every field the Jet one has that SQLite
        /// lacks, copying its properties and recording its name for CopyCoreTables.
        /// </summary>
        private void AddUDXModelingElementFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            IStandardModelingElementType sqliteModelingElementType =
                sqliteDomainDataSetType.ModelingElementType(ModelingElementType.All);
            foreach (IFieldType fieldType in
                jetDomainDataSetType.ModelingElementType(ModelingElementType.All).FieldTypes())
            {
                if (!sqliteModelingElementType.FieldTypeExists(fieldType.Name))
                {
                    // The SQLite schema edit is begun only on the first actual change, so a data
                    // set type with nothing missing never enters schema edit; AddUDXFields ends it
                    // afterwards.
                    if (!sqliteDataSourceConn.IsSchemaEditing)
                        sqliteDataSourceConn.BeginSchemaEdit();

                    // Standard types need StandardElementTypePermission asserted while they are
                    // created; the matching revert sits in finally so the assertion does not
                    // outlive the addition even when adding throws.
                    if (fieldType.IsStandardType)
                        StandardElementTypePermission.Assert();

                    try
                    {
                        IFieldType newFieldType = sqliteModelingElementType.AddModelingElementFieldType(
                            fieldType.Name,
                            fieldType.FieldDataType()
                        );
                        CopyFieldTypeProperties(fieldType, sqliteDomainDataSetType, newFieldType);

                        // Only fields created here are recorded; fields SQLite already had are
                        // assumed to be present in both schemas and copied with the base columns.
                        udxModelingElementFieldNames.Add(fieldType.Name);
                    }
                    finally
                    {
                        if (fieldType.IsStandardType)
                            StandardElementTypePermission.RevertAssert();
                    }
                }
            }
        }
        /// <summary>
        /// Adds data-set-level fields that exist on the Jet type but not on the SQLite type, using
        /// the same lazy schema-edit and permission pattern.
        /// </summary>
        private void AddUDXDomainDataSetFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            foreach (IFieldType fieldType in jetDomainDataSetType.FieldTypes())
            {
                if (!sqliteDomainDataSetType.FieldTypeExists(fieldType.Name))
                {
                    if (!sqliteDataSourceConn.IsSchemaEditing)
                        sqliteDataSourceConn.BeginSchemaEdit();

                    if (fieldType.IsStandardType)
                        StandardElementTypePermission.Assert();

                    try
                    {
                        IFieldType newFieldType = sqliteDomainDataSetType.AddFieldType(
                            fieldType.Name,
                            fieldType.FieldDataType()
                        );
                        CopyFieldTypeProperties(fieldType, sqliteDomainDataSetType, newFieldType);
                    }
                    finally
                    {
                        if (fieldType.IsStandardType)
                            StandardElementTypePermission.RevertAssert();
                    }
                }
            }
        }
        /// <summary>
        /// Adds missing fields to each support element type. The SQLite type of the same name must
        /// already exist, since none is created here, and every field must be an
        /// ISupportElementFieldType or the cast throws.
        /// </summary>
        private void AddUDXSupportElementFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            foreach (ISupportElementType stype in jetDomainDataSetType.SupportElementTypes())
            {
                ISupportElementType sqliteStype = sqliteDomainDataSetType.SupportElementType(stype.Name);
                foreach (IFieldType fType in stype.FieldTypes())
                {
                    ISupportElementFieldType sfType = (ISupportElementFieldType)fType;
                    if (!sqliteStype.FieldTypeExists(sfType.Name))
                    {
                        if (!sqliteDataSourceConn.IsSchemaEditing)
                            sqliteDataSourceConn.BeginSchemaEdit();

                        if (sfType.IsStandardType)
                            StandardElementTypePermission.Assert();

                        try
                        {
                            IFieldType newFieldType = sqliteStype.AddFieldType(
                                sfType.Name,
                                sfType.FieldDataType()
                            );
                            CopyFieldTypeProperties(sfType, sqliteDomainDataSetType, newFieldType);
                        }
                        finally
                        {
                            if (sfType.IsStandardType)
                                StandardElementTypePermission.RevertAssert();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates any numerical engine type SQLite lacks, copying its calculation assembly and
        /// class names, and then adds that engine's calculation options fields. Calculation options
        /// fields are only compared for engine types created here.
        /// </summary>
        private void AddUDXCalculationOptionsFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            foreach (INumericalEngineType jetNumEngineType in jetDomainDataSetType.NumericalEngineTypes())
            {
                if (!sqliteDomainDataSetType.NumericalEngineTypeExists(jetNumEngineType.Name))
                {
                    if (!sqliteDataSourceConn.IsSchemaEditing)
                        sqliteDataSourceConn.BeginSchemaEdit();

                    if (jetNumEngineType.IsStandardType)
                        StandardElementTypePermission.Assert();

                    // Assigned inside the try; if AddNumericalEngineType throws, the exception
                    // leaves the method, so the variable is never read unassigned.
                    INumericalEngineType sqliteNumEngineType;
                    try
                    {
                        sqliteNumEngineType = sqliteDomainDataSetType.AddNumericalEngineType(jetNumEngineType.Name);
                        sqliteNumEngineType.CalculationAssemblyName = jetNumEngineType.CalculationAssemblyName;
                        sqliteNumEngineType.CalculationClassName = jetNumEngineType.CalculationClassName;
                    }
                    finally
                    {
                        if (jetNumEngineType.IsStandardType)
                            StandardElementTypePermission.RevertAssert();
                    }

                    // The engine type's permission was already reverted, so each standard
                    // calculation options field asserts and reverts on its own.
                    foreach (IFieldType calculationOptionsFieldType in jetNumEngineType.CalculationOptionsFieldTypes())
                    {
                        if (!sqliteNumEngineType.CalculationOptionsFieldTypeExists(calculationOptionsFieldType.Name))
                        {
                            if (calculationOptionsFieldType.IsStandardType)
                                StandardElementTypePermission.Assert();

                            try
                            {
                                IFieldType newFieldType = sqliteNumEngineType.AddCalculationOptionsFieldType(
                                    calculationOptionsFieldType.Name,
                                    calculationOptionsFieldType.FieldDataType()
                                );
                                CopyFieldTypeProperties(calculationOptionsFieldType, sqliteDomainDataSetType, newFieldType);
                            }
                            finally
                            {
                                if (calculationOptionsFieldType.IsStandardType)
                                    StandardElementTypePermission.RevertAssert();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Ensures each Jet result record type exists in SQLite and adds its missing fields. It
        /// mirrors time variance and any expression, and links the new field to every numerical
        /// engine that supports the Jet field.
        /// </summary>
        private void AddUDXResultFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            foreach (IResultRecordType resultRecordType in jetDomainDataSetType.ResultRecordTypes())
            {
                // The permission asserted for a new standard record type stays in force while its
                // fields are added and is reverted once per record type in the finally block.
                try
                {
                    IResultRecordType sqliteResultRecordType;
                    // Existing record types are fetched by name instead of created, so their
                    // missing fields are still added.
                    if (!sqliteDomainDataSetType.ResultRecordTypeExists(resultRecordType.Name))
                    {
                        if (!sqliteDataSourceConn.IsSchemaEditing)
                            sqliteDataSourceConn.BeginSchemaEdit();

                        if (resultRecordType.IsStandardType)
                            StandardElementTypePermission.Assert();

                        sqliteResultRecordType = sqliteDomainDataSetType.AddResultRecordType(resultRecordType.Name);
                    }
                    else
                        sqliteResultRecordType = sqliteDomainDataSetType.ResultRecordType(resultRecordType.Name);

                    foreach (IFieldType resultFieldType in resultRecordType.FieldTypes())
                    {
                        if (!sqliteResultRecordType.FieldTypeExists(resultFieldType.Name))
                        {
                            if (!sqliteDataSourceConn.IsSchemaEditing)
                                sqliteDataSourceConn.BeginSchemaEdit();

                            IFieldType newFieldType = sqliteResultRecordType.AddFieldType(
                                resultFieldType.Name,
                                resultFieldType.FieldDataType()
                            );

                            CopyFieldTypeProperties(
                                resultFieldType,
                                sqliteDomainDataSetType,
                                newFieldType
                            );
                            // Result-specific settings are copied only when the source field is an
                            // IResultFieldType, and the new field is then assumed to be one too.
                            if (resultFieldType is IResultFieldType)
                            {
                                IResultFieldType resultFieldTypeAsResultFieldType = (IResultFieldType)resultFieldType;
                                IResultFieldType newFieldTypeAsResultFieldType = (IResultFieldType)newFieldType;
                                newFieldTypeAsResultFieldType.IsTimeVariant =
                                    resultFieldTypeAsResultFieldType.IsTimeVariant;
                                // An expression is copied only when the source has an expression
                                // type other than None, leaving the new field's own defaults
                                // otherwise.
                                if (resultFieldTypeAsResultFieldType.ExpressionType != ExpressionType.None)
                                {
                                    newFieldTypeAsResultFieldType.ExpressionType =
                                        resultFieldTypeAsResultFieldType.ExpressionType;
                                    newFieldTypeAsResultFieldType.Expression =
                                        resultFieldTypeAsResultFieldType.Expression;
                                }
                            }

                            // Engines are matched by name, and support is recorded by the new
                            // SQLite field id, because ids differ between the two schemas. This
                            // needs every Jet engine to exist in SQLite, which
                            // AddUDXCalculationOptionsFields ensures by running earlier in
                            // AddUDXFields.
                            foreach (INumericalEngineType numericalEngineType in jetDomainDataSetType.NumericalEngineTypes())
                            {
                                if (numericalEngineType.SupportsFieldType(resultFieldType.Id))
                                {
                                    INumericalEngineType sqliteNumericalEngineType = sqliteDomainDataSetType.NumericalEngineType(numericalEngineType.Name);
                                    if(!sqliteNumericalEngineType.SupportsFieldType(newFieldType.Id))
                                    {
                                        sqliteNumericalEngineType.AddResultFieldType(newFieldType.Id);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The revert is guarded by IsGranted because the assertion is made only when
                    // the record type had to be created.
                    if (resultRecordType.IsStandardType && StandardElementTypePermission.IsGranted())
                        StandardElementTypePermission.RevertAssert();
                }
            }
        }
        /// <summary>
        /// Creates missing domain element types, adds their missing fields, and copies which result
        /// fields each element type supports. It runs after AddUDXResultFields so the SQLite record
        /// types and fields it looks up by name already exist.
        /// </summary>
        private void AddUDXDomainElementFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            // Sub-schema element types cannot keep their Jet ids, so they are given ids derived
            // from their names below.
            bool isSubSchema = jetDomainDataSetType.ParentDomainDataSetTypeID != 0;
            foreach (IDomainElementType jetDomainElemType in jetDomainDataSetType.DomainElementTypes())
            {
                if (!sqliteDomainDataSetType.DomainElementTypeExists(jetDomainElemType.Name))
                {
                    if (!sqliteDataSourceConn.IsSchemaEditing)
                        sqliteDataSourceConn.BeginSchemaEdit();

                    if (jetDomainElemType.IsStandardType)
                        StandardElementTypePermission.Assert();

                    try
                    {
                        IDomainElementType newDomainElementType = sqliteDomainDataSetType.AddDomainElementType(
                            jetDomainElemType.Name,
                            jetDomainElemType.DomainElementShapeType()
                        );

                        // In a sub-schema the id is StringLibrary.GetHashCode of the type name, so
                        // the same name always yields the same id; top-level types keep the Jet id
                        // unchanged.
                        if (isSubSchema)
                            ((IElementTypeUpdatable)newDomainElementType).SetId(
                                StringLibrary.GetHashCode(jetDomainElemType.Name)
                            );
                        else
                            ((IElementTypeUpdatable)newDomainElementType).SetId(jetDomainElemType.Id);
                    }
                    finally
                    {
                        if (jetDomainElemType.IsStandardType)
                            StandardElementTypePermission.RevertAssert();
                    }
                }

                //all domain elements should pass the following line
                IDomainElementType sqliteDomainElemType = sqliteDomainDataSetType.DomainElementType(jetDomainElemType.Name);
                foreach (IFieldType fType in jetDomainElemType.FieldTypes(true))
                {
                    if (!sqliteDomainElemType.FieldTypeExists(fType.Name))
                    {
                        if (!sqliteDataSourceConn.IsSchemaEditing)
                            sqliteDataSourceConn.BeginSchemaEdit();

                        if (fType.IsStandardType)
                            StandardElementTypePermission.Assert();

                        try
                        {
                            IFieldType newFieldType = sqliteDomainElemType.AddFieldType(
                                fType.Name,
                                fType.FieldDataType()
                            );

                            CopyFieldTypeProperties(fType, sqliteDomainDataSetType, newFieldType);
                        }
                        finally
                        {
                            if (fType.IsStandardType)
                                StandardElementTypePermission.RevertAssert();
                        }
                    }
                }

                // Result field support is copied for every element type, including ones SQLite
                // already had, by matching record types and fields by name.
                foreach (string resultRecordTypeName in jetDomainElemType.SupportedResultRecordTypeNames())
                {
                    IResultRecordType jetResultRecordType =
                        jetDomainDataSetType.ResultRecordType(resultRecordTypeName);
                    IResultRecordType sqliteResultRecordType =
                        sqliteDomainDataSetType.ResultRecordType(resultRecordTypeName);

                    foreach (IFieldType resultFieldType in jetResultRecordType.FieldTypes())
                    {
                        // Only fields the Jet element type supports are considered; each is mapped
                        // to the SQLite field of the same name and added only if not yet
                        // supported, so running this again adds no duplicates.
                        if (jetDomainElemType.SupportsResultFieldType(resultFieldType.Id))
                        {
                            IFieldType newFieldType = sqliteResultRecordType.FieldType(resultFieldType.Name);
                            if (!sqliteDomainElemType.SupportsResultFieldType(newFieldType.Id))
                            {
                                IFieldType newFieldType2 = sqliteResultRecordType.FieldType(resultFieldType.Name);
                                if (!sqliteDomainElemType.SupportsResultFieldType(newFieldType2.Id))
                                {
                                    sqliteDomainElemType.AddResultFieldType(newFieldType2.Id);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates missing alternative types with their label, notes and hide-in-UI flag, then adds
        /// missing fields and attaches each new field to the SQLite domain element types that
        /// support it in Jet. This needs AddUDXDomainElementFields to have run first.
        /// </summary>
        private void AddUDXAlternativeFields(
            IDataSourceConnection sqliteDataSourceConn,
            IDomainDataSetType jetDomainDataSetType,
            IDomainDataSetType sqliteDomainDataSetType
        )
        {
            // As for domain element types, sub-schema alternatives get name-derived ids instead of
            // Jet ids.
            bool isSubSchema = jetDomainDataSetType.ParentDomainDataSetTypeID != 0;
            foreach (IAlternativeType jetAltType in jetDomainDataSetType.AlternativeTypes())
            {
                if (!sqliteDomainDataSetType.AlternativeTypeExists(jetAltType.Name))
                {
                    if (!sqliteDataSourceConn.IsSchemaEditing)
                        sqliteDataSourceConn.BeginSchemaEdit();

                    if (jetAltType.IsStandardType)
                        StandardElementTypePermission.Assert();

                    try
                    {
                        IAlternativeType newAltType = sqliteDomainDataSetType.AddAlternativeType(jetAltType.Name);

                        if (isSubSchema)
                            ((IElementTypeUpdatable)newAltType).SetId(StringLibrary.GetHashCode(jetAltType.Name));
                        else
                            ((IElementTypeUpdatable)newAltType).SetId(jetAltType.Id);

                        newAltType.Label = jetAltType.Label;
                        newAltType.Notes = jetAltType.Notes;

                        // The hide-in-UI flag is copied only when both the Jet and the SQLite
                        // alternative types implement IAlternativeTypeUI; otherwise it is left at
                        // the target's default.
                        if (jetAltType is IAlternativeTypeUI &&
                            newAltType is IAlternativeTypeUI)
                        {
                            ((IAlternativeTypeUI)newAltType).SetHideInUI(((IAlternativeTypeUI)jetAltType).GetHideInUI());
                        }
                    }
                    finally
                    {
                        if (jetAltType.IsStandardType)
                            StandardElementTypePermission.RevertAssert();
                    }
                }

                //all alternatives should pass the following line
                IAlternativeType sqliteAltType = sqliteDomainDataSetType.AlternativeType(jetAltType.Name);
                foreach (IFieldType fType in jetAltType.FieldTypes())
                {
                    // Every alternative field is assumed to be an IDomainElementFieldType, since
                    // its list of supported element type ids is read below.
                    IDomainElementFieldType deFType = (IDomainElementFieldType)fType;
                    if (!sqliteAltType.FieldTypeExists(deFType.Name))
                    {
                        if (!sqliteDataSourceConn.IsSchemaEditing)
                            sqliteDataSourceConn.BeginSchemaEdit();

                        if (deFType.IsStandardType)
                            StandardElementTypePermission.Assert();

                        try
                        {
                            IFieldType newFieldType = sqliteAltType.AddFieldType(
                                deFType.Name,
                                deFType.FieldDataType()
                            );

                            CopyFieldTypeProperties(deFType, sqliteDomainDataSetType, newFieldType);

                            // Jet element type ids are turned into names and then into SQLite
                            // element types, because the ids may differ; only fields created here
                            // are attached.
                            foreach (int elemTypeId in deFType.SupportedDomainElementTypeIDs())
                            {
                                IDomainElementType jetDomainElemType =
                                    jetDomainDataSetType.DomainElementType(elemTypeId);
                                IDomainElementType sqliteDomainElemType =
                                    sqliteDomainDataSetType.DomainElementType(jetDomainElemType.Name);

                                sqliteDomainElemType.AddFieldType(newFieldType.Id);
                            }
                        }
                        finally
                        {
                            if (deFType.IsStandardType)
                                StandardElementTypePermission.RevertAssert();
                        }
                    }
                }
            }
        }

        #endregion Adding Additional User-Defined Element Fields
        /// <summary>
        /// Adds one data set type's missing schema parts to SQLite. The seven steps run in a fixed
        /// order: engines before results, so result fields can be linked to engines; results before
        /// domain elements; and domain elements before alternatives. For a sub-schema both sources
        /// are switched to that type first.
        /// </summary>
        private void AddUDXFields(IDomainDataSetType jetDomainDataSetType)
        {
            bool isSubSchema = jetDomainDataSetType.ParentDomainDataSetTypeID != 0;
            // Remembered so that a Jet schema edit begun here is ended here, and one already open,
            // as in ConvertFileImpl, is left open.
            bool alreadyInSchemaEdit = ((IDataSourceConnection)JetDataSource).IsSchemaEditing;
            if (isSubSchema)
            {
                if (!alreadyInSchemaEdit)
                    ((IDataSourceConnection)JetDataSource).BeginSchemaEdit();

                // The Jet active data set type is switched to the sub-schema and is not switched
                // back afterwards.
                JetDataSource.ActiveDataSetTypeID = jetDomainDataSetType.Id;
            }

            IDataSourceConnection sqliteDataSourceConn = (IDataSourceConnection)SqliteDataSource;
            // SQLite must already hold a data set type with this name; for sub-schemas
            // CopyDomainDataSetTypes loads it with LoadSubSchema before calling here.
            IDomainDataSetType sqliteDomainDataSetType = SqliteDataSource.DomainDataSetType(jetDomainDataSetType.Name);

            // Saved so SQLite's active data set type can be restored once the sub-schema is done.
            int sqliteActiveDataSetTypeID = SqliteDataSource.ActiveDataSetTypeID;
            if (isSubSchema)
                SqliteDataSource.ActiveDataSetTypeID = sqliteDomainDataSetType.Id;

            AddUDXModelingElementFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXDomainDataSetFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXSupportElementFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXCalculationOptionsFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXResultFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXDomainElementFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);
            AddUDXAlternativeFields(sqliteDataSourceConn, jetDomainDataSetType, sqliteDomainDataSetType);

            // Ends the SQLite schema edit only if one of the steps opened it by making a change.
            if (sqliteDataSourceConn.IsSchemaEditing)
                sqliteDataSourceConn.EndSchemaEdit();

            if (isSubSchema)
            {
                SqliteDataSource.ActiveDataSetTypeID = sqliteActiveDataSetTypeID;

                if (!alreadyInSchemaEdit)
                    ((IDataSourceConnection)JetDataSource).EndSchemaEdit();
            }
        }

        /// <summary>
        /// Opens the connection and then turns on SQLite foreign key enforcement, which SQLite
        /// applies per connection, so it has to follow Open.
        /// </summary>
        private void OpenConnection(SQLiteConnection conn)
        {
            conn.Open();
            string xxx = "PRAGMA foreign_keys = ON;";
            using (SQLiteCommand foreignKeyCommand = new SQLiteCommand(xxx, conn))
            {
                foreignKeyCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes every row of HMIDomainDataSet in the target, whose rows CopyCoreTables then
        /// refills from Jet.
        /// </summary>
        private void ClearDb(SQLiteConnection conn)
        {
            using (SQLiteCommand deleteCommand = new SQLiteCommand("DELETE FROM HMIDomainDataSet;", conn))
            {
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Copies the shared tables from Jet to SQLite, one query per table. Rows of deleted
        /// modeling elements are left out, except that modeling elements, their GIS IDs and domain
        /// elements are kept when the element still has GIS IDs. Scenarios and alternatives are
        /// copied with foreign-key enforcement off.
        /// </summary>
        private void CopyCoreTables(DaoDatabase jetDb, SqliteDataConnectionBase dataConnection, IProgressIndicator progressIndicator)
        {
            SQLiteConnection toConn = dataConnection.Connection;
            //Copy All Data To SQLite
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "DomainDataSetID, DomainDataSetTypeID, Name, ActiveScenarioID, Notes, Guid " +
                "FROM HMIDomainDataSet ORDER BY DomainDataSetID",
                toConn,
                "HMIDomainDataSet",
                progressIndicator,
                this
            );

            // The column list is the fixed columns plus the UDX names joined by
            // StringLibrary.ToCsv after a comma; with no names only a space is added. Notes comes
            // through a LEFT JOIN, so elements without a notes row are still copied with a null
            // Notes.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "HMIModelingElement.ElementID, Label, SmartLabel, ElementType, DomainDataSetID, IsDeleted, HMIModelingElementGISIDsCount, Notes" + (udxModelingElementFieldNames.Count > 0 ? "," + StringLibrary.ToCsv(udxModelingElementFieldNames) : " ") +
                " FROM HMIModelingElement " +
                "LEFT JOIN HMIModelingElementNotes ON HMIModelingElement.ElementID = HMIModelingElementNotes.ElementID " +
                "WHERE IsDeleted = False OR HMIModelingElementGISIDsCount > 0 " +
                "ORDER BY HMIModelingElement.ElementID;",
                toConn,
                "HMIModelingElement",
                progressIndicator,
                this
            );

            // Each GIS ID row is copied only when its element passes the same
            // deleted-or-has-GIS-IDs filter as HMIModelingElement, so no row points at an element
            // that was left out.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT ItemID, HMIModelingElement.ElementID, GISID " +
                "FROM HMIModelingElement INNER JOIN HMIModelingElementGISIDs ON HMIModelingElement.ElementID = HMIModelingElementGISIDs.ElementID " +
                "WHERE IsDeleted = False OR HMIModelingElementGISIDsCount > 0 " +
                "ORDER BY ItemID, HMIModelingElement.ElementID;",
                toConn,
                "HMIModelingElementGISIDs",
                progressIndicator,
                this
            );

            dataConnection.Flush(false);
            //We need to turn off FK restrictions so we can delete by ParentId. This is ok because
            //the SQLite/JET DBs have the same tables and both have FK support.
            using (SQLiteCommand foreignKeyCommand = new SQLiteCommand("PRAGMA foreign_keys = OFF;", toConn))
            {
                foreignKeyCommand.ExecuteNonQuery();
            }
            // The try/finally makes sure enforcement is turned back on and the connection flushed
            // even if copying scenarios or alternatives fails.
            try
            {
                // ParentID refers to rows in the same table and rows go in by ScenarioID, so a
                // child may be inserted before its parent while enforcement is off.
                ConverterLibrary.CopyDataFromQuery(
                    jetDb,
                    "SELECT " +
                    "ScenarioID, ParentID, HMIModelingElement.DomainDataSetID " +
                    "FROM HMIScenario INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMIScenario.ScenarioID " +
                    "WHERE HMIModelingElement.IsDeleted = False " +
                    "ORDER BY ScenarioID;",
                    toConn,
                    "HMIScenario",
                    progressIndicator,
                    this
                );
                // Alternatives, like scenarios, carry a ParentID into their own table and are
                // inserted in id order while enforcement is off.
                ConverterLibrary.CopyDataFromQuery(
                    jetDb,
                    "SELECT " +
                    "AlternativeID, ParentID, AlternativeTypeID, HMIModelingElement.DomainDataSetID " +
                    "FROM HMIAlternative INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID " +
                    "WHERE HMIModelingElement.IsDeleted = False " +
                    "ORDER BY AlternativeID;",
                    toConn,
                    "HMIAlternative",
                    progressIndicator,
                    this
                );
            }
            finally
            {
                //Ensure Foreign Keys are reenabled!
                using (SQLiteCommand foreignKeyCommand = new SQLiteCommand("PRAGMA foreign_keys = ON;", toConn))
                {
                    foreignKeyCommand.ExecuteNonQuery();
                }
                // Flushed again only after enforcement is back on, whether or not the copies above
                // succeeded.
                dataConnection.Flush(true);
            }
            // A scenario-alternative link is copied only when both the scenario and the
            // alternative are not deleted; two aliases of HMIModelingElement check each side.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "ScenarioID, AlternativeID, AlternativeTypeID, IsLocal " +
                "FROM (HMIScenarioAlternative INNER JOIN HMIModelingElement H1 ON HMIScenarioAlternative.ScenarioID = H1.ElementID) " +
                "INNER JOIN HMIModelingElement H2 ON HMIScenarioAlternative.AlternativeID = H2.ElementID " +
                "WHERE H1.IsDeleted = False AND H2.IsDeleted = False " +
                "ORDER BY ScenarioID, AlternativeID;",
                toConn,
                "HMIScenarioAlternative",
                progressIndicator,
                this
            );

            // Calculation options rows take their DomainDataSetID from the matching modeling
            // element row, and deleted ones are skipped.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "CalculationOptionsID, NumericalEngineTypeID, HMIModelingElement.DomainDataSetID " +
                "FROM HMICalculationOptions INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID " +
                "WHERE HMIModelingElement.IsDeleted = False " +
                "ORDER BY CalculationOptionsID;",
                toConn,
                "HMICalculationOptions",
                progressIndicator,
                this
            );

            // As with scenario alternatives, both the scenario and its calculation options element
            // must be live for the link to be copied.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "ScenarioID, NumericalEngineTypeID, CalculationOptionsID, IsLocal " +
                "FROM (HMIScenarioCalculationOptions INNER JOIN HMIModelingElement H1 ON HMIScenarioCalculationOptions.ScenarioID = H1.ElementID) " +
                "INNER JOIN HMIModelingElement H2 ON H2.ElementID = HMIScenarioCalculationOptions.CalculationOptionsID " +
                "WHERE H1.IsDeleted = False AND H2.IsDeleted = False " +
                "ORDER BY ScenarioID, CalculationOptionsID;",
                toConn,
                "HMIScenarioCalculationOptions",
                progressIndicator,
                this
            );

            // Support elements keep the same columns and are filtered only on the deleted flag,
            // without the GIS ID exception.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "SupportElementID, SupportElementTypeID, IsPrototype, EngineeringReferenceGuid, EngineeringLibraryGuid, DateModified, HMIModelingElement.DomainDataSetID " +
                "FROM HMISupportElement INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
                "WHERE HMIModelingElement.IsDeleted = False " +
                "ORDER BY SupportElementID;",
                toConn,
                "HMISupportElement",
                progressIndicator,
                this
            );

            // Domain elements use the same deleted-or-has-GIS-IDs filter as HMIModelingElement and
            // carry IsDeleted across, so kept deleted elements stay marked as deleted.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "DomainElementID, DomainElementTypeID, IsPrototype, HMIModelingElement.DomainDataSetID, HMIModelingElement.IsDeleted " +
                "FROM HMIDomainElement INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID " +
                "WHERE HMIModelingElement.IsDeleted = False OR HMIModelingElementGISIDsCount > 0 " +
                "ORDER BY DomainElementID;",
                toConn,
                "HMIDomainElement",
                progressIndicator,
                this
            );

            // The extra delegate chooses a value converter per column: SelectionSetElementIDs gets
            // a SelectionSetIDsConverter bound to the target connection, and every other column
            // gets the library's converter for its DbType.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "SelectionSetID, SelectionSetType, SelectionSetCount, SelectionSetElementIDs, HMIModelingElement.DomainDataSetID " +
                "FROM HMISelectionSet INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMISelectionSet.SelectionSetID " +
                "WHERE HMIModelingElement.IsDeleted = False " +
                "ORDER BY SelectionSetID;",
                toConn,
                "HMISelectionSet",
                progressIndicator,
                this,
                delegate(string name, DbType type)
                {
                    if (name == "SelectionSetElementIDs")
                        return new SelectionSetIDsConverter(toConn);

                    return ConverterLibrary.GetValueConverter(type);
                }
            );

            // The BLOB table is LEFT JOINed, so sticky objects without stored file data are still
            // copied with null size, time and data.
            ConverterLibrary.CopyDataFromQuery(
                jetDb,
                "SELECT " +
                "HMIEmbeddedStickyObject.EmbeddedStickyObjectID, HMIEmbeddedStickyDomainElementID, HMIEmbeddedStickyObjectRelativePath, HMIEmbeddedStickyObjectFullPath, HMIEmbeddedStickyObjectFileName, HMIEmbeddedStickyObjectConnectionString, " +
                "HMIModelingElement.DomainDataSetID, " +
                "HMIEmbeddedStickyObjectBLOB.HMIEmbeddedStickyObjectFileSize, HMIEmbeddedStickyObjectBLOB.HMIEmbeddedStickyObjectFileDateTime, HMIEmbeddedStickyObjectBLOB.HMIEmbeddedStickyObjectFileData " +
                "FROM (HMIEmbeddedStickyObject LEFT JOIN HMIEmbeddedStickyObjectBLOB ON HMIEmbeddedStickyObject.EmbeddedStickyObjectID = HMIEmbeddedStickyObjectBLOB.EmbeddedStickyObjectID) " +
                "INNER JOIN HMIModelingElement ON HMIModelingElement.ElementID = HMIEmbeddedStickyObject.EmbeddedStickyObjectID " +
                "WHERE HMIModelingElement.IsDeleted = False " +
                "ORDER BY HMIEmbeddedStickyObject.EmbeddedStickyObjectID;",
                toConn,
                "HMIEmbeddedStickyObject",
                progressIndicator,
                this
            );
        }

        /// <summary>
        /// Copies field data for each data set type. A sub-schema is copied only when the factory
        /// supplies an updater for it; it is first loaded into SQLite, given its UDX fields and
        /// made active in Jet. Each type's support element, domain element, engine and alternative
        /// fields are then converted, and top-level types also get Query and SelectionSet fields.
        /// </summary>
        private void CopyDomainDataSetTypes(DomainDataSetTypeCollection dataSetTypes,
          DaoDatabase jetDb, SQLiteConnection toConn, IProgressIndicator progressIndicator)
        {
            DomainDataSetTypeConverter dataSetTypeConverter = new DomainDataSetTypeConverter(this);
            foreach (IDomainDataSetType dataSetType in dataSetTypes)
            {
                bool isSubSchema = dataSetType.ParentDomainDataSetTypeID != 0;
                if (isSubSchema)
                {
                    // With no factory, or no updater for this name, the sub-schema's data is
                    // skipped entirely, matching how OpenJetDataSource skips it.
                    if (SubSchemaUpdaterFactory == null)
                        continue;

                    bool shouldBeUpdated;
                    ISchemaUpdater subSchemaUpdater = SubSchemaUpdaterFactory.NewSubSchemaUpdater(dataSetType.Name, out shouldBeUpdated);
                    if (subSchemaUpdater == null)
                        continue;

                    IDataConnectionEvents dataConnectionEvents = (IDataConnectionEvents)((DataSourceBase)SqliteDataSource).GetDataConnection();
                    //We need to know if the SubDomainDataSetType names match and the types are both KnownVersion
                    //but the objects are not the same type (say Enum with Label vs Enum without Label).
                    //This can "hide" the new type IF Hide = true.  It's what we want for collection streams
                    //but NOT forsubschemas. So here we make sure that if the type is "hidden" but it has the
                    //same name as the type we're updating then we set Hide = false.
                    SubDomainDataSetTypeMergeEventHandler handler = (sender, args) =>
                    {
                        // Only merges that could hide a type are touched, and only the one whose
                        // name equals the sub-schema being loaded is forced visible.
                        if (!args.CanBeHidden)
                            return;

                        if (args.SubDomainDataSetTypeName == dataSetType.Name)
                            args.Hide = false;
                    };
                    // The handler is removed in finally so it does not affect later sub-schema
                    // loads or other merges on this connection.
                    dataConnectionEvents.BeforeSubDomainDataSetTypeMerge += handler;
                    try
                    {
                        subSchemaUpdater.LoadSubSchema(SqliteDataSource, progressIndicator);
                        // UDX fields for a sub-schema are added only after LoadSubSchema, because
                        // AddUDXFields looks up the SQLite data set type by name.
                        AddUDXFields(dataSetType);
                    }
                    finally
                    {
                        dataConnectionEvents.BeforeSubDomainDataSetTypeMerge -= handler;
                    }

                    // After a sub-schema load the given connection may no longer be open; the
                    // current connection is then taken from the SQLite data source and used for
                    // the rest of the copying.
                    if (toConn.State != System.Data.ConnectionState.Open)
                        toConn = ((SqliteDataConnectionBase)((DataSourceBase)SqliteDataSource).GetDataConnection()).Connection;

                    // The Jet active type is set to the sub-schema so the reads below resolve
                    // against it.
                    JetDataSource.ActiveDataSetTypeID = dataSetType.Id;
                }

                // Looked up by name, because ids can differ between the Jet and SQLite data set
                // types.
                IDomainDataSetType toDataSetType = SqliteDataSource.DomainDataSetType(dataSetType.Name);

                dataSetTypeConverter.ProcessFieldTypes(dataSetType.FieldTypes(), dataSetType, toDataSetType, jetDb, toConn, isSubSchema, progressIndicator);
                CopySupportElementTypes(dataSetType.SupportElementTypes(), toDataSetType, jetDb, toConn, isSubSchema, progressIndicator);
                CopyDomainElementTypes(dataSetType.DomainElementTypes(true), dataSetType, toDataSetType, jetDb, toConn, isSubSchema, progressIndicator);
                CopyNumericalEngineCalcOptions(dataSetType.NumericalEngineTypes(), toDataSetType, jetDb, toConn, isSubSchema, progressIndicator);
                CopyAlternativeTypes(dataSetType.AlternativeTypes(), toDataSetType, jetDb, toConn, progressIndicator, isSubSchema);
                // Query and SelectionSet modeling element fields are converted only for top-level
                // types.
                if (!isSubSchema)
                {
                    CopyUDXModelingElementFieldTypes(
                        ModelingElementType.Query,
                        dataSetType.ModelingElementType(ModelingElementType.Query).FieldTypes(),
                        dataSetType, toDataSetType, jetDb, toConn, progressIndicator
                    );
                    CopyUDXModelingElementFieldTypes(
                        ModelingElementType.SelectionSet,
                        dataSetType.ModelingElementType(ModelingElementType.SelectionSet).FieldTypes(),
                        dataSetType, toDataSetType, jetDb, toConn, progressIndicator
                    );
                }
            }
        }

        /// <summary>
        /// Converts Query or SelectionSet modeling element fields. SelectionSetElementIDs is
        /// dropped because CopyCoreTables already copied it with its own converter; any other
        /// modeling element type throws NotSupportedException.
        /// </summary>
        private void CopyUDXModelingElementFieldTypes(
            ModelingElementType modelingElementType,
            FieldTypeCollection fieldTypes,
            IDomainDataSetType jetDataSetType,
            IDomainDataSetType sqliteDataSetType,
            DaoDatabase jetDb,
            SQLiteConnection toConn,
            IProgressIndicator progressIndicator
        )
        {
            //Remove Fields That We've Already Converted, No Need To Convert Again.
            for (int i = fieldTypes.Count - 1; i >= 0; i--)
            {
                // The loop runs from the end so RemoveAt does not shift entries not yet checked;
                // for [X, SelectionSetElementIDs], i = 1 removes the second and i = 0 keeps X.
                if (fieldTypes[i].Name == "SelectionSetElementIDs")
                {
                    fieldTypes.RemoveAt(i);
                }
            }
            // Returns before a converter is built when nothing is left to copy.
            if (fieldTypes.Count == 0)
                return;

            DomainTypeConverterBase<IModelingElementType> converter;
            if (modelingElementType == ModelingElementType.Query ||
                modelingElementType == ModelingElementType.SelectionSet)
            {
                converter = new DomainSelectionSetTypeConverter(this, modelingElementType);
            }
            else
                throw new NotSupportedException();

            converter.ProcessFieldTypes(
                fieldTypes,
                jetDataSetType.ModelingElementType(modelingElementType),
                sqliteDataSetType.ModelingElementType(modelingElementType),
                jetDb, toConn, false, progressIndicator
            );
        }
        /// <summary>
        /// Each engine type's calculation options fields are converted into the SQLite engine type
        /// of the same name, so that engine must exist there.
        /// </summary>
        private void CopyNumericalEngineCalcOptions(NumericalEngineTypeCollection engineTypes,
          IDomainDataSetType sqliteDataSetType, DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
        {
            DomainCalcOptionsTypeConverter converter = new DomainCalcOptionsTypeConverter(this);
            foreach (INumericalEngineType engineType in engineTypes)
            {
                converter.ProcessFieldTypes(engineType.CalculationOptionsFieldTypes(),
                  engineType, sqliteDataSetType.NumericalEngineType(engineType.Name), jetDb,
                  toConn, isSubSchema, progressIndicator);
            }
        }
        /// <summary>
        /// Only the system record field types of each alternative are converted here; per-element
        /// alternative fields are handled in CopyDomainElementTypes.
        /// </summary>
        private void CopyAlternativeTypes(AlternativeTypeCollection alternativeTypes,
          IDomainDataSetType sqliteDataSetType, DaoDatabase jetDb, SQLiteConnection toConn, IProgressIndicator progressIndicator, bool isSubSchema)
        {
            DomainAlternativeTypeConverter converter = new DomainAlternativeTypeConverter(this);
            foreach (IAlternativeType altType in alternativeTypes)
            {
                converter.ProcessFieldTypes(altType.SystemRecordFieldTypes(),
                  altType, sqliteDataSetType.AlternativeType(altType.Name), jetDb,
                  toConn, isSubSchema, progressIndicator);
            }
        }

        /// <summary>
        /// Converts each domain element type's own fields and then its fields under every supported
        /// alternative, checking the written rows after each step. Types are visited parents first.
        /// </summary>
        private void CopyDomainElementTypes(DomainElementTypeCollection domainElementTypes,
          IDomainDataSetType jetDataSetType, IDomainDataSetType sqliteDataSetType,
          DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
        {
            DomainElementTypeConverter converter = new DomainElementTypeConverter(this);
            //Because of the way Alternative Result Fields are dealt with,
            //HMIDomainElementType needs to be sorted by its parentID to ensure
            //that all parent data types are available.
            foreach (IDomainElementType domainElementType in Sorted(jetDataSetType, domainElementTypes))
            {
                IDomainElementType sqliteDomainElementType = sqliteDataSetType.DomainElementType(domainElementType.Name);

                converter.ProcessFieldTypes(domainElementType.FieldTypes(true),
                    new GenericPair<IDomainElementType, IAlternativeType>(domainElementType, null),
                    new GenericPair<IDomainElementType, IAlternativeType>(sqliteDomainElementType, null),
                    jetDb, toConn, isSubSchema, progressIndicator);

                // Rows for the element type's base fields are checked before any alternative
                // fields are copied for it.
                converter.VerifyNonAlternativeRows(toConn, sqliteDomainElementType);

                foreach (int alternativeTypeID in domainElementType.SupportedAlternativeTypeIDs())
                {
                    IAlternativeType jetAlternativeType = jetDataSetType.AlternativeType(alternativeTypeID);
                    IAlternativeType sqliteAlternativeType = sqliteDataSetType.AlternativeType(jetAlternativeType.Name);

                    // Only fields of this alternative that apply to this element type are copied.
                    FieldTypeCollection fieldsToBecopied = jetAlternativeType.FieldTypes(domainElementType.Id, true);
                    converter.ProcessFieldTypes(fieldsToBecopied,
                        new GenericPair<IDomainElementType, IAlternativeType>(domainElementType, jetAlternativeType),
                        new GenericPair<IDomainElementType, IAlternativeType>(sqliteDomainElementType, sqliteAlternativeType),
                        jetDb, toConn, isSubSchema, progressIndicator);

                    //If we didn't copy any fields, we can skip this
                    if (fieldsToBecopied.Count > 0)
                        converter.VerifyAlternativeRows(toConn, sqliteDomainElementType, sqliteAlternativeType);
                }
            }
        }
        /// <summary>
        /// Each support element type is converted into the SQLite type with the same name, using
        /// one converter for all of them.
        /// </summary>
        private void CopySupportElementTypes(SupportElementTypeCollection supportElementTypes, IDomainDataSetType sqliteDataSetType,
          DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
        {
            DomainSupportTypeConverter converter = new DomainSupportTypeConverter(this);
            foreach (ISupportElementType supportElementType in supportElementTypes)
            {
                converter.ProcessFieldTypes(supportElementType.FieldTypes(),
                  supportElementType, sqliteDataSetType.SupportElementType(supportElementType.Name), jetDb,
                  toConn, isSubSchema, progressIndicator);
            }
        }

        /// <summary>
        /// Orders element types by depth, meaning the number of ParentID steps to a root, so
        /// shallower types come first. For example, with A as a root, B as a child of A and C as a
        /// child of B, the depths are 0, 1 and 2 and the order is A, B, C. Array.Sort is not
        /// stable, so types of equal depth may change order. Every ParentID must resolve in
        /// dataSetType.
        /// </summary>
        private static IEnumerable<IDomainElementType> Sorted(IDomainDataSetType dataSetType, DomainElementTypeCollection domainElementTypes)
        {
            IDomainElementType[] list = new IDomainElementType[domainElementTypes.Count];
            int[] counts = new int[list.Length];
            for (int i = 0; i < domainElementTypes.Count; i++)
            {
                int count = 0;
                IDomainElementType type = domainElementTypes[i];
                list[i] = type;
                while (type.ParentID != 0)
                {
                    type = dataSetType.DomainElementType(type.ParentID);
                    count++;
                }
                counts[i] = count;
            }
            // The depth array is the sort key, and the element types move with their depths.
            Array.Sort(counts, list);

            foreach (IDomainElementType domainElementType in list)
            {
                yield return domainElementType;
            }
        }

        /// <summary>
        /// Copies field metadata onto a newly added field: label, notes, category, order, unique id
        /// and default value, then type-specific details. Real fields get their storage unit and
        /// numeric formatter, adding the formatter by name if missing. Enumerated fields get their
        /// members and labels. Referenced fields get their referenced element type.
        /// </summary>
        private static void CopyFieldTypeProperties(IFieldType fromFieldType, IDomainDataSetType toDataSetType, IFieldType toFieldType)
        {
            // Sub-schema status comes from the target data set type and only changes how
            // references are resolved.
            bool isSubSchema = toDataSetType.ParentDomainDataSetTypeID != 0;

            toFieldType.Label = fromFieldType.Label;
            toFieldType.Notes = fromFieldType.Notes;
            toFieldType.Category = fromFieldType.Category;
            toFieldType.OrderIndex = fromFieldType.OrderIndex;
            toFieldType.SetUniqueId(fromFieldType.GetUniqueId());
            toFieldType.DefaultValue(fromFieldType.DefaultValue());

            FieldDataType fromFieldDataType = fromFieldType.FieldDataType();
            switch (fromFieldDataType)
            {
                case FieldDataType.Real:
                    toFieldType.StorageUnit(fromFieldType.StorageUnit());
                    if (toDataSetType.NumericFormatter(fromFieldType.NumericFormatterName) == null)
                        toDataSetType.AddNumericFormatter(fromFieldType.NumericFormatterName);

                    toFieldType.NumericFormatterName = fromFieldType.NumericFormatterName;
                    break;
                case FieldDataType.Enumerated:
                    IEnumeratedTypeMember[] members = fromFieldType.GetEnumeratedTypeMembers();
                    string[] names = new string[members.Length];
                    int[] values = new int[members.Length];

                    for (int i = 0; i < members.Length; i++)
                    {
                        names[i] = members[i].Name;
                        values[i] = members[i].EnumerationValue;
                    }

                    // Names and values go in as parallel arrays; labels are then set by index,
                    // assuming the returned members are in the same order as the names passed in.
                    IEnumeratedTypeMember[] converterMembers = toFieldType.SetEnumeratedTypeMembers(names, values);
                    for (int i = 0; i < members.Length; i++)
                    {
                        converterMembers[i].Label = members[i].Label;
                    }
                    break;
                case FieldDataType.Referenced:
                    // A top-level field keeps the Jet element type as its reference. A sub-schema
                    // field is pointed at the target type with the same name, or at null if the
                    // reference is neither a support nor a domain element type.
                    if (!isSubSchema)
                        toFieldType.SetReferenceElementType(fromFieldType.GetReferenceElementType());
                    else
                    {
                        IElementType refType = fromFieldType.GetReferenceElementType();
                        IElementType newRefType = null;
                        if (refType is ISupportElementType)
                            newRefType = toDataSetType.SupportElementType(refType.Name);
                        else if (refType is IDomainElementType)
                            newRefType = toDataSetType.DomainElementType(refType.Name);
                        toFieldType.SetReferenceElementType(newRefType);
                    }
                    break;
            }
        }
    }
}
