/*
 * Static helpers that create or migrate a domain data set type from a binary schema file.
 * LoadSchema adds a new sub data set type under a parent type and fills it from the file;
 * UpdateSchema compares the file's header version with the existing type's schema version and
 * migrates only when the file is newer. Both run their work between BeginSchemaEdit and
 * EndSchemaEdit and between a permission Assert and RevertAssert, undone in a finally block, and
 * both call optional before and after callbacks with the data set type. The shorter overloads pass
 * null callbacks and take the data source from the domain data set's manager.
 */
using System;
using System.IO;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Contains methods that build schemas.
	/// </summary>
	public class SchemaLibrary
	{
		/// <summary>
		/// Private constructor: the class exposes only static members and cannot be instantiated.
		/// </summary>
		private SchemaLibrary()
		{
		}

		#region libHmSchema_Loader Builds

		public static void LoadSchema(IDomainDataSet domainDataSet, int parentDomainDataSetTypeId, string dataSetTypeName, string schemaBinPath)
		{
			LoadSchema(domainDataSet.DomainDataSetManager.DataSource, parentDomainDataSetTypeId, dataSetTypeName, schemaBinPath, null, null);
		}

		public static void LoadSchema(IDataSource dataSource, int parentDomainDataSetTypeId, string dataSetTypeName, string schemaBinPath, DomainDataSetTypeDelegate beforeLoadSchema, DomainDataSetTypeDelegate afterLoadSchema)
		{
			// Read schema from persistent storage
			using(FileStream fsSchema = new FileStream(schemaBinPath, FileMode.Open, FileAccess.Read))
			{
				// If the file cannot be opened, the exception is thrown before any schema edit
				// begins.
				using(BinaryReader brSchema = new BinaryReader(fsSchema))
				{
					SchemaVersion sv = new SchemaVersion();

					// load schema
					((IDataSourceConnection)dataSource).BeginSchemaEdit();

					StandardElementTypePermission.Assert();
					try
					{
						// The type is added before the file is read, so beforeLoadSchema receives
						// the new, still unfilled type and afterLoadSchema receives it loaded.
						IDomainDataSetType domainDataSetType = dataSource.AddSubDomainDataSetType(dataSetTypeName, parentDomainDataSetTypeId);

												if(beforeLoadSchema != null)
						{
							  beforeLoadSchema(domainDataSetType);                                    
						}

						// Header and body are read in one call here, whereas UpdateSchema reads
						// the header alone first to decide whether to go on.
						sv.ReadWithHumanReadableHeader(brSchema);
						DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(domainDataSetType, sv);

						if(afterLoadSchema != null)
						{
							afterLoadSchema(domainDataSetType);                                    
						}
					}
					finally
					{
						// Runs even when adding, loading or a callback throws, so the assert is
						// reverted and the data source leaves schema-edit mode.
						StandardElementTypePermission.RevertAssert();
						((IDataSourceConnection)dataSource).EndSchemaEdit();
					}
				}
			}
		}
		#endregion

		#region libHmSchema_Loader Updates

		public static void UpdateSchema(IDomainDataSet domainDataSet, int parentDomainDataSetTypeId, string dataSetTypeName, string schemaBinPath, IProgressIndicator progressIndicator)
		{
			UpdateSchema(domainDataSet, parentDomainDataSetTypeId, dataSetTypeName, schemaBinPath, progressIndicator, null, null, null);
		}

		public static void UpdateSchema(IDomainDataSet domainDataSet, int parentDomainDataSetTypeId, string dataSetTypeName, string schemaBinPath, IProgressIndicator progressIndicator, DataSetTypeSchemaMigrationLibrary.ElementTypeEventHandler shouldRemoveAlternativeTypeEventHandler, DataSetTypeSchemaMigrationLibrary.ElementTypeEventHandler shouldRemoveDomainElementTypeEventHandler, DataSetTypeSchemaMigrationLibrary.FieldTypeEventHandler shouldRemoveDomainFieldTypeEventHandler)
		{
			UpdateSchema(domainDataSet.DomainDataSetManager.DataSource, parentDomainDataSetTypeId, dataSetTypeName, schemaBinPath, progressIndicator, shouldRemoveAlternativeTypeEventHandler, shouldRemoveDomainElementTypeEventHandler, shouldRemoveDomainFieldTypeEventHandler, null, null);
		}

		public static void UpdateSchema(IDataSource dataSource, int parentDomainDataSetTypeId, string dataSetTypeName, string schemaBinPath, IProgressIndicator progressIndicator, DataSetTypeSchemaMigrationLibrary.ElementTypeEventHandler shouldRemoveAlternativeTypeEventHandler, DataSetTypeSchemaMigrationLibrary.ElementTypeEventHandler shouldRemoveDomainElementTypeEventHandler, DataSetTypeSchemaMigrationLibrary.FieldTypeEventHandler shouldRemoveDomainFieldTypeEventHandler, DomainDataSetTypeDelegate beforeUpdateSchema, DomainDataSetTypeDelegate afterUpdateSchema)
		{
			// Get current and new schema versions
			using(FileStream fsSchema = new FileStream(schemaBinPath, FileMode.Open, FileAccess.Read))
			{
				using(BinaryReader brSchema = new BinaryReader(fsSchema))
				{
					SchemaVersion sv = new SchemaVersion();

					// Resolves the existing data set type by name so its stored schema version can
					// be compared with the file.
					IDomainDataSetType infoDomainDataSetType = dataSource.DomainDataSetType(dataSource.GetDomainDataSetTypeID(dataSetTypeName));
					Version currentSchemaVersion = infoDomainDataSetType.GetSchemaVersion();
					// Only the header is read here; the reader stays positioned after it, so
					// sv.Read below continues with the body.
					Version newSchemaVersion = new Version(sv.ReadHumanReadableHeader(brSchema));

					// An equal or older file leaves everything untouched, with no edit mode and no
					// callbacks: stored 2.1 with file 2.0.5 is skipped, file 2.2 migrates.
					// System.Version ranks a missing component below zero, so a file 2.1.0 counts
					// as newer than a stored 2.1.
					if(newSchemaVersion > currentSchemaVersion)
					{
						// read schema version from binary file
						sv.Read(brSchema);

						((IDataSourceConnection)dataSource).BeginSchemaEdit();
						StandardElementTypePermission.Assert();

						// The previous verification flag is saved so finally restores it instead
						// of simply clearing it.
						bool previousSchemaVerificationExecuting = false;
						if(dataSource is DataSourceBase)
						{
							previousSchemaVerificationExecuting = ((DataSourceBase)dataSource).SchemaVerificationExecuting;
							((DataSourceBase)dataSource).SchemaVerificationExecuting = true;
						}

						try
						{
							// Makes the type being migrated the data source's active data set type
							// before the callback and migration run.
							dataSource.ActiveDataSetTypeID = infoDomainDataSetType.Id;

							if(beforeUpdateSchema != null)
							{
								  beforeUpdateSchema(infoDomainDataSetType);                                    
							}

							// The three shouldRemove handlers and the progress indicator are
							// passed through unchanged; from the shorter overloads the handlers
							// are null.
							DataSetTypeSchemaMigrationLibrary.Migrate(infoDomainDataSetType, sv, shouldRemoveAlternativeTypeEventHandler, shouldRemoveDomainElementTypeEventHandler, shouldRemoveDomainFieldTypeEventHandler, progressIndicator);

							// Stores the new schema only on DomainDataSetTypeBase instances and
							// only after Migrate returns; if migration throws, SetSchema is
							// skipped.
							if(infoDomainDataSetType is DomainDataSetTypeBase)
							{
                                ((DomainDataSetTypeBase)infoDomainDataSetType).SetSchema(sv);
							}

							if(afterUpdateSchema != null)
							{
								afterUpdateSchema(infoDomainDataSetType);                                    
							}
						}
						finally
						{
							// Restores the verification flag saved above, even when migration or a
							// callback fails.
							if(dataSource is DataSourceBase)
							{
								((DataSourceBase)dataSource).SchemaVerificationExecuting = previousSchemaVerificationExecuting;
							}

							StandardElementTypePermission.RevertAssert();
							((IDataSourceConnection)dataSource).EndSchemaEdit();
						}
					}
				}
			}
		}
		#endregion

		#region Type Declarations

		/// <summary>
		/// Callback type for the before and after hooks; receives the data set type being loaded or
		/// updated.
		/// </summary>
		public delegate void DomainDataSetTypeDelegate(IDomainDataSetType domainDataSetType);

		#endregion
	}
}
