#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion

// An hmi engineering library contains 
// 1. Access to a table of the schema stored within the engineering library
// 2. Access to a table of the libraries that exist within this database
// 3. Access to a table that tracks the guids of all libraries and links them to the appropriate library.
// 4. Functions to allow the addition, location, and removal of engineering libraries


namespace Syrofen.Domain.LibraryObjects
{
	#if EXCLUDEFROMCODECOVERAGE
	using System.Diagnostics.CodeAnalysis;

	[ExcludeFromCodeCoverage]
	#endif //EXCLUDEFROMCODECOVERAGE
	internal class JetAppSettings : IEngineeringLibraryCacheDataBroker, IEngineeringLibraryServiceDataBroker, IDisposable
	{
		internal JetAppSettings(string filename)
		{
			this.filename = filename;

			OpenRegistryDatabase(filename);
		}
		
		~JetAppSettings()
		{
			Dispose(false);
		}
		
		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		private void Dispose(bool disposing)
		{
			if (engineeringLibrariesQueryDef != null)
			{
				engineeringLibrariesQueryDef.Close();
				engineeringLibrariesQueryDef = null;
			}
			
			if (engineeringLibraryTypesQueryDef != null)
			{
				engineeringLibraryTypesQueryDef.Close();
				engineeringLibraryTypesQueryDef = null;
			}
			
			if (engineeringLibraryTypeQueryDef != null)
			{
				engineeringLibraryTypeQueryDef.Close();
				engineeringLibraryTypeQueryDef = null;
			}
			
			if (engineeringLibraryTable != null)
			{
				engineeringLibraryTable.Close();
				engineeringLibraryTable = null;
			}
			
			if (engineeringLibraryTypeTable != null)
			{
				engineeringLibraryTypeTable.Close();
				engineeringLibraryTypeTable = null;
			}
			
			if (engineeringLibraryEngineeringLibraryTypeTable != null)
			{
				engineeringLibraryEngineeringLibraryTypeTable.Close();
				engineeringLibraryEngineeringLibraryTypeTable = null;
			}
			
			if (productTable != null)
			{
				productTable.Close();
				productTable = null;
			}
			
			if (database != null)
			{
				string dbFileName = database.FileName;
				database.Close();
				database = null;

				if (RegistryModified && DaoDatabase.CanOpenExclusively(dbFileName))
				{
					// We've just updated the file, then, let's try to run maintenance on the file to compact and 
					// repair it, if possible.	
					RunMaintenance(dbFileName);
				}  
			}

			RegistryModified = false;
		}
		#endregion

		#region Public Methods
		#region Common Properties
		public string GetLabel(Guid guid)
		{
			EngineeringLibraryTable.Seek(guid);

			return (string) EngineeringLibraryTable.GetFieldValue("Label");
		}

		public void SetLabel(Guid guid, string label)
		{
			EngineeringLibraryTable.Seek(guid);

			EngineeringLibraryTable.Edit();
			EngineeringLibraryTable.SetFieldValue("Label", label);
			EngineeringLibraryTable.Update();
		}

		public string GetSource(Guid guid)
		{
			EngineeringLibraryTable.Seek(guid);

			return (string) EngineeringLibraryTable.GetFieldValue("Source");
		}

		public void SetSource(Guid guid, string source)
		{
			EngineeringLibraryTable.Seek(guid);

			EngineeringLibraryTable.Edit();
			EngineeringLibraryTable.SetFieldValue("Source", source);
			EngineeringLibraryTable.Update();
		}

		public string GetNotes(Guid guid)
		{
			EngineeringLibraryTable.Seek(guid);

			return (string) EngineeringLibraryTable.GetFieldValue("Notes");
		}

		public void SetNotes(Guid guid, string notes)
		{
			EngineeringLibraryTable.Seek(guid);
			EngineeringLibraryTable.Edit();
			EngineeringLibraryTable.SetFieldValue("Notes", notes);
			EngineeringLibraryTable.Update();
		}

		public string GetAdditionalInfo(Guid guid)
		{
			EngineeringLibraryTable.Seek(guid);

			return (string) EngineeringLibraryTable.GetFieldValue("AdditionalInfo");
		}

		public void SetAdditionalInfo(Guid guid, string addinfo)
		{
			EngineeringLibraryTable.Seek(guid);

			EngineeringLibraryTable.Edit();
			EngineeringLibraryTable.SetFieldValue("AdditionalInfo", addinfo);
			EngineeringLibraryTable.Update();
		}
		#endregion

		public SchemaVersion GetSchemaInfo(string engineeringLibraryTypeName, HmiProductBeta product)
		{
			return GetSchemaInfo(engineeringLibraryTypeName, product, CurrentSchemaVersion);
		}


		public SchemaVersion GetSchemaInfo(string engineeringLibraryTypeName, HmiProductBeta product, Version requestedVersion)
		{
			EngineeringLibraryTypeTable.Seek(product, engineeringLibraryTypeName, requestedVersion.ToString());

			SchemaVersion si = new SchemaVersion();
			if (!EngineeringLibraryTypeTable.NoMatch)
			{
				using (MemoryStream ms = new MemoryStream((byte[]) EngineeringLibraryTypeTable.GetFieldValue("SchemaInfo")))
				{
					using (BinaryReader br = new BinaryReader(ms))
					{
						si.Read(br);
					}
				}
			}
			return si;
		}


		public Version[] GetVersionsInRegistrySorted(string engineeringLibraryTypeName, HmiProductBeta product)
		{
			using (DaoQueryDef engineeringLibraryTypesQueryDef = Database.CreateQueryDef(
				"PARAMETERS [@ProductName] Text, [@EngineeringLibraryTypeName] Text; SELECT SchemaVersion FROM HMIEngineeringLibraryType INNER JOIN HMIProduct ON HMIEngineeringLibraryType.ProductID = HMIProduct.ProductID WHERE Name = [@ProductName] AND EngineeringLibraryTypeName = [@EngineeringLibraryTypeName];"))
			{
				engineeringLibraryTypesQueryDef.SetParameterValue("[@ProductName]", product.ToString());
				engineeringLibraryTypesQueryDef.SetParameterValue("[@EngineeringLibraryTypeName]", engineeringLibraryTypeName);

				using (DaoRecordset rs = engineeringLibraryTypesQueryDef.OpenRecordset())
				{
					List<Version> versions = new List<Version>();
					while (!rs.EOF)
					{
						object o = rs.GetFieldValue(0);
						if (o is string)
						{
							versions.Add(new Version((string) o));
						}

						rs.MoveNext();
					}
					versions.Sort();
                    return versions.ToArray();
				}
			}
		}

		public HmiProductBeta[] GetRegisteredProducts()
		{
			using (DaoQueryDef rs1 = Database.CreateQueryDef("SELECT ProductID FROM HMIProduct"))
			{
				using (DaoRecordset rs = rs1.OpenRecordset())
				{
					var list = new List<HmiProductBeta>();
					while (!rs.EOF)
					{
						list.Add((HmiProductBeta)rs.GetInt32FieldValue(0));
						rs.MoveNext();
					}
					return list.ToArray();
				}
			}
		}

		public Version CurrentSchemaVersion
		{
			get
			{
				if (currentSchemaVersion == null)
				{
					currentSchemaVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
				}
				return currentSchemaVersion;
			}
            set
            {
                currentSchemaVersion = value;
            }
		}
		#endregion

		#region Private Data
		private DaoRecordset productTable = null;
		private DaoRecordset engineeringLibraryTable = null;
		private DaoRecordset engineeringLibraryTypeTable = null;
		private DaoRecordset engineeringLibraryEngineeringLibraryTypeTable = null;
		private DaoDatabase database = null;
		private string filename;
		private bool registryModified = false;
		private DaoQueryDef engineeringLibraryTypeQueryDef = null;
		private DaoQueryDef engineeringLibrariesQueryDef = null;
		private DaoQueryDef engineeringLibraryTypesQueryDef = null;
		private Version currentSchemaVersion = null;
		private readonly string EngineeringLibrariesQueryText =
			"PARAMETERS [@EngineeringLibraryTypeName] Text, [@ProductID] LONG, [@SchemaVersion] Text; SELECT [Guid] FROM HMIEngineeringLibraryEngineeringLibraryType INNER JOIN HMIEngineeringLibraryType ON HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID WHERE HMIEngineeringLibraryType.EngineeringLibraryTypeName = [@EngineeringLibraryTypeName] AND HMIEngineeringLibraryType.ProductID = [@ProductID] AND HMIEngineeringLibraryType.SchemaVersion = [@SchemaVersion];";
		private readonly string EngineeringLibraryTypesQueryText =
			"PARAMETERS [@ProductID] LONG, [@SchemaVersion] Text; SELECT EngineeringLibraryTypeName FROM HMIEngineeringLibraryType WHERE HMIEngineeringLibraryType.ProductID = [@ProductID] AND HMIEngineeringLibraryType.SchemaVersion = [@SchemaVersion];";
		private readonly string UnRegisterLibraryQueryText =
			"PARAMETERS [@ProductID] LONG, [@Guid] Text, [@SchemaVersion] Text; DELETE HMIEngineeringLibraryEngineeringLibraryType.* FROM HMIEngineeringLibraryEngineeringLibraryType INNER JOIN HMIEngineeringLibraryType ON HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID WHERE HMIEngineeringLibraryType.ProductID = [@ProductID] AND HMIEngineeringLibraryEngineeringLibraryType.Guid = [@Guid] AND HMIEngineeringLibraryType.SchemaVersion = [@SchemaVersion];";
		private readonly string LibraryTypesForGuidQueryText =
			"PARAMETERS [@Guid] Text, [@SchemaVersion] Text; SELECT COUNT(*) FROM HMIEngineeringLibraryEngineeringLibraryType INNER JOIN HMIEngineeringLibraryType ON HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID WHERE HMIEngineeringLibraryEngineeringLibraryType.Guid = [@Guid] AND HMIEngineeringLibraryType.SchemaVersion = [@SchemaVersion];";
		private readonly string EngineeringLibraryTypeQueryText =
			"PARAMETERS [@ProductID] LONG, [@Guid] Text, [@SchemaVersion] Text; SELECT EngineeringLibraryTypeName FROM HMIEngineeringLibraryType INNER JOIN HMIEngineeringLibraryEngineeringLibraryType ON HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID WHERE HMIEngineeringLibraryType.ProductID = [@ProductID] AND HMIEngineeringLibraryEngineeringLibraryType.Guid = [@Guid] AND HMIEngineeringLibraryType.SchemaVersion = [@SchemaVersion];";
		private Version RegistryDBSchemaVersion = new Version(10, 0, 0, 0);
		#endregion


		/// <summary>
		/// Returns the name of the schema type if it exists with the specified guid.
		/// </summary>
		/// <param name="guid">The guid of the matching object</param>
		/// <param name="product">The HMI product</param>
		/// <param name="version">The schema version</param>
		/// <returns>The engineering library type name, or null if the type name doesn't exist in the registry for this object.</returns>
		public string GetEngineeringLibraryTypeName(Guid guid, HmiProductBeta product, Version version)
		{
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@ProductID]", product);
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@Guid]", DaoLibrary.GetPersistableGuid(guid));
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@SchemaVersion]", version.ToString());

			using (DaoRecordset rs = EngineeringLibraryTypeQueryDef.OpenRecordset())
			{
				if (rs.EOF)
				{
					return null;
				}

				return (string) rs.GetFieldValue(0);
			}
		}

		#region Registration

		/// <summary>
		/// Removes an engineering library type from the registry of the given products
		/// </summary>
		/// <param name="engineeringLibraryTypeName">The name of the engineering library type.</param>
		/// <param name="products">The engineering products for which to remove this name.</param>
		/// <param name="version">The version to remove from the registry</param>
		public void DropEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products, Version version)
		{
			Database.Flush();

			// Delete any corresponding entries in HMIEngineeringLibraryType 
			// that match the provided name.
			string qText = version.ToString();
			foreach (HmiProductBeta product in products)
			{
				EngineeringLibraryTypeTable.Seek((int) product, engineeringLibraryTypeName, qText);
				
				if (!EngineeringLibraryTypeTable.NoMatch)
				{
					EngineeringLibraryTypeTable.Delete();
				}
			}

			Database.Flush();
		}

		/// <summary>
		/// Creates or updates the schema information for a schema type and registers if it it not registered
		/// </summary>
		/// <param name="engineeringLibraryTypeName">The name of the engineering library type.</param>
		/// <param name="products">The products for which to add this name.</param>
		/// <param name="schemaBuffer">The schema buffer</param>
		public void SetEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products, byte[] schemaBuffer)
		{
			CheckProductsInDB(products);

			int product;
			for (product = 0; product < products.Length; product++)
			{
				EngineeringLibraryTypeTable.Seek((int) products[product], engineeringLibraryTypeName, CurrentSchemaVersion.ToString());
				
				if (EngineeringLibraryTypeTable.NoMatch)
				{
					// A match doesn't exist yet, so we'll need to create a new record
					Database.Flush();
					EngineeringLibraryTypeTable.AddNew();
					
					EngineeringLibraryTypeTable.SetFieldValue("ProductID", (int) products[product]);
					EngineeringLibraryTypeTable.SetFieldValue("EngineeringLibraryTypeName", engineeringLibraryTypeName);
					EngineeringLibraryTypeTable.SetFieldValue("SchemaVersion", CurrentSchemaVersion.ToString());
					EngineeringLibraryTypeTable.SetFieldValue("SchemaInfo", schemaBuffer);
					
					EngineeringLibraryTypeTable.Update();
					Database.Flush();
				}
				else
				{
					// Already exists, so let's update.
					Database.Flush();
					EngineeringLibraryTypeTable.Edit();

					bool successfullyUpdated = false;
					for (int ntries = 0; ntries < 10 && !successfullyUpdated; ntries++)
					{
						try
						{
							EngineeringLibraryTypeTable.SetFieldValue("SchemaInfo", schemaBuffer);
							successfullyUpdated = true;
						}
							// ReSharper disable RedundantCatchClause
						catch
							// ReSharper restore RedundantCatchClause
						{
							Thread.Sleep(100);
							Database.Flush();
						}
					}
					
					EngineeringLibraryTypeTable.Update();
					Database.Flush();
				}
			}

			// This indicates that the registry was modified
			RegistryModified = true;
		}

		// The purpose of this method is to link the engineering libraries registered under older schema versions
		// of a library type to the current schema version of that type.

		public void UpgradeExistingLibraries(string engineeringLibraryTypeName, HmiProductBeta product)
		{
			EngineeringLibraryTypeTable.Seek((int) product, engineeringLibraryTypeName, CurrentSchemaVersion.ToString());
			int currentId = EngineeringLibraryTypeTable.GetInt32FieldValue(0);

			using (
				DaoQueryDef qdef =
					Database.CreateQueryDef("PARAMETERS [@ProductID] LONG, [@EngineeringLibraryTypeName] Text; SELECT EngineeringLibraryTypeID, SchemaVersion FROM HMIEngineeringLibraryType WHERE ProductID = [@ProductID] AND EngineeringLibraryTypeName = [@EngineeringLibraryTypeName]"))
			{
				qdef.SetParameterValue("[@ProductID]", (int) product);
				qdef.SetParameterValue("[@EngineeringLibraryTypeName]", engineeringLibraryTypeName);

				using (DaoRecordset elTypes = qdef.OpenRecordset())
				{
					while (!elTypes.EOF)
					{
						int elTypeID = elTypes.GetInt32FieldValue(0);
						string version = (string) elTypes.GetFieldValue("SchemaVersion");
						Version v = new Version(version);
						if (v < CurrentSchemaVersion)
						{
							// We have the EngineeringLibraryTypeID, now we need to enumerate the EngineeringLibraries that belong to it, and assign
							// them to the current version type.
							using (DaoQueryDef qdef2 = Database.CreateQueryDef(string.Format(CultureInfo.InvariantCulture,
							                                                                 "SELECT Guid FROM HMIEngineeringLibraryEngineeringLibraryType WHERE EngineeringLibraryTypeID = {0};",
							                                                                 elTypeID)))
							{
								using (DaoRecordset elTypeMaps = qdef2.OpenRecordset())
								{
									while (!elTypeMaps.EOF)
									{
										object guid = elTypeMaps.GetFieldValue("Guid");
										EngineeringLibraryEngineeringLibraryTypeTable.Seek(guid,
										                                                   currentId);
										if (EngineeringLibraryEngineeringLibraryTypeTable.NoMatch)
										{
											EngineeringLibraryEngineeringLibraryTypeTable.AddNew();
											EngineeringLibraryEngineeringLibraryTypeTable.SetFieldValue("Guid", guid);
											EngineeringLibraryEngineeringLibraryTypeTable.SetFieldValue(
												"EngineeringLibraryTypeID", currentId);
											EngineeringLibraryEngineeringLibraryTypeTable.Update();
										}
										elTypeMaps.MoveNext();
									}
								}
							}
						}

						elTypes.MoveNext();
					}
				}
			}
		}

		internal Guid[] EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product)
		{
			return EngineeringLibraries(engineeringLibraryTypeName, product, CurrentSchemaVersion);
		}

		/// <summary>
		/// Returns all engineering libraries in the registry
		/// </summary>
		/// <param name="engineeringLibraryTypeName">The name of the engineering library type</param>
		/// <param name="product">The product to be looked up in the registry</param>
		/// <param name="version">The schema version</param>
		/// <returns>An array of guids for all engineering libraries with a given type for the given product</returns>
		public Guid[] EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product, Version version)
		{
			// Open the type query
			EngineeringLibrariesQueryDef.SetParameterValue("[@EngineeringLibraryTypeName]",
			                                                           engineeringLibraryTypeName);
			EngineeringLibrariesQueryDef.SetParameterValue("[@ProductID]", product);
			EngineeringLibrariesQueryDef.SetParameterValue("[@SchemaVersion]", version.ToString());

			IList libraryTypeList = new ArrayList();

			using (DaoRecordset rs = EngineeringLibrariesQueryDef.OpenRecordset())
			{
				while (!rs.EOF)
				{
					libraryTypeList.Add(DaoLibrary.GetGuid((string) rs.GetFieldValue("Guid")));
					rs.MoveNext();
				}
			}

			var arrayOfGuids = new Guid[libraryTypeList.Count];
			libraryTypeList.CopyTo(arrayOfGuids, 0);

			return arrayOfGuids;
		}

		/// <summary>
		/// Returns the number of engineering libraries stored in the registry.
		/// </summary>
		/// <param name="product">The product to be looked up in the registry</param>
		/// <returns>The count of engineering libraries.</returns>
		public int GetEngineeringLibraryCount(HmiProductBeta product)
		{
			using (DaoQueryDef qdef = Database.CreateQueryDef(
				"SELECT COUNT(*) FROM HMIEngineeringLibraryEngineeringLibraryType INNER JOIN HMIEngineeringLibraryType ON HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID WHERE HMIEngineeringLibraryType.ProductID = " +
				(int) product))
			{
				using (DaoRecordset rs = qdef.OpenRecordset())
				{
					return rs.GetInt32FieldValue(0);
				}
			}
		}

		/// <summary>
		/// Determines whther a given guid exists within a product.
		/// </summary>
		/// <param name="aguid">The guid to check.</param>
		/// <param name="product">The product</param>
		/// <returns>True if the guid exists for the specified product</returns>
		public bool Exists(Guid aguid, HmiProductBeta product)
		{
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@ProductID]", (int) product);
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@Guid]", DaoLibrary.GetPersistableGuid(aguid));
			EngineeringLibraryTypeQueryDef.SetParameterValue("[@SchemaVersion]", CurrentSchemaVersion.ToString());

			using (DaoRecordset rs = EngineeringLibraryTypeQueryDef.OpenRecordset())
			{
				return !rs.EOF;
			}
		}

		/// <summary>
		/// Registers an engineering library
		/// </summary>
		/// <param name="aguid">The guid of hte engineering library</param>
		/// <param name="source">The description of where the file is located</param>
		/// <param name="engineeringLibraryTypeName">The type of the engineering library type, like 'Scs'</param>
		/// <param name="products">The engineering products to which to add this library</param>
		public void RegisterEngineeringLibrary(Guid aguid, string source, string engineeringLibraryTypeName,
		                           HmiProductBeta[] products)
		{
			CheckProductsInDB(products);

			for (int product = 0; product < products.Length; product++)
			{
				Database.Flush();
				
				EngineeringLibraryTypeTable.Seek((int) products[product], engineeringLibraryTypeName, CurrentSchemaVersion.ToString());
				
				// Transactions are used just for speed
				Database.BeginTrans();
				
				try
				{
					int engineeringLibraryTypeID =
						(int) EngineeringLibraryTypeTable.GetFieldValue("EngineeringLibraryTypeID");
					
					// Check whether aguid exists in library
					string pguid = DaoLibrary.GetPersistableGuid(aguid);
					
					EngineeringLibraryTable.Seek(pguid);
					
					if (EngineeringLibraryTable.NoMatch)
					{
						EngineeringLibraryTable.AddNew();
						
						EngineeringLibraryTable.SetFieldValue("Guid", pguid);
						EngineeringLibraryTable.SetFieldValue("Source", source);
						
						EngineeringLibraryTable.Update();
					}
					else
					{
						// We need to make sure we refer to the correct source!
						if (((string) EngineeringLibraryTable.GetFieldValue("Source")) != source)
						{
							EngineeringLibraryTable.Edit();
							EngineeringLibraryTable.SetFieldValue("Source", source);
							EngineeringLibraryTable.Update();
						}
					}
					
					// Now we are absolutely sure that we have a unique link between an engineering library 
					// and an engineering library type in our databse.
					EngineeringLibraryEngineeringLibraryTypeTable.Seek(pguid, engineeringLibraryTypeID);
					if (EngineeringLibraryEngineeringLibraryTypeTable.NoMatch)
					{
						EngineeringLibraryEngineeringLibraryTypeTable.AddNew();
						
						EngineeringLibraryEngineeringLibraryTypeTable.SetFieldValue("Guid", pguid);
						EngineeringLibraryEngineeringLibraryTypeTable.SetFieldValue("EngineeringLibraryTypeID", engineeringLibraryTypeID);
						
						EngineeringLibraryEngineeringLibraryTypeTable.Update();
					}
					
					Database.CommitTrans();
				}
				catch (Exception ex)
				{
					Database.RollbackTrans();
					throw ex;
				}
				finally
				{
					Database.Flush();
				}
			}

			RegistryModified = true;
		}

		#region UnRegistration methods

		/// <summary>
		/// Removes an engineering library from the registry.
		/// </summary>
		/// <remarks>This only removes it from the registry that contains it, but leaves the engineering library itself alone.</remarks>
		/// <param name="aguid">The guid to remove.</param>
		/// <param name="product">The product from which to remove the engineering library.</param>
		/// <param name="version">The version</param>
		public void UnRegisterLibrary(Guid aguid, HmiProductBeta product, Version version)
		{
			Database.BeginTrans();
			try
			{
				using (DaoQueryDef qdef = Database.CreateQueryDef(UnRegisterLibraryQueryText))
				{
					qdef.SetParameterValue("[@ProductID]", product);
					qdef.SetParameterValue("[@Guid]", DaoLibrary.GetPersistableGuid(aguid));
					qdef.SetParameterValue("[@SchemaVersion]", version.ToString()) ;
					qdef.Execute();
				}

				using (DaoQueryDef qdef = Database.CreateQueryDef(LibraryTypesForGuidQueryText))
				{
					qdef.SetParameterValue("[@Guid]", DaoLibrary.GetPersistableGuid(aguid));
					qdef.SetParameterValue("[@SchemaVersion]", version.ToString());
					using (DaoRecordset rs = qdef.OpenRecordset())
					{
						if ((int) rs.GetFieldValue(0) == 0)
						{
							EngineeringLibraryTable.Seek(aguid);
							EngineeringLibraryTable.Delete();
						}
					}
				}
				Database.CommitTrans();
			}
			catch (Exception ex)
			{
				Database.RollbackTrans();
				throw ex;
			}

			// This signals that the registry was modified
			RegistryModified = true;
		}
		#endregion

		/// <summary>
		/// Returns a list of the engineering library type names registered in the database 
		/// </summary>
		/// <param name="product">The product to check.</param>
		/// <returns>A string array of engineering library type names.</returns>
		public string[] GetEngineeringLibraryTypes(HmiProductBeta product)
		{
			IList nameList = new ArrayList();

			EngineeringLibraryTypesQueryDef.SetParameterValue("[@ProductID]", product);
			EngineeringLibraryTypesQueryDef.SetParameterValue("[@SchemaVersion]", CurrentSchemaVersion.ToString());
			using (DaoRecordset rs = EngineeringLibraryTypesQueryDef.OpenRecordset())
			{
				while (!rs.EOF)
				{
					nameList.Add(rs.GetFieldValue("EngineeringLibraryTypeName"));
					rs.MoveNext();
				}
			}

			var arrayOfNames = new string[nameList.Count];
			nameList.CopyTo(arrayOfNames, 0);

			return arrayOfNames;
		}
		#endregion

		#region Data Accessors
		/// <summary>
		/// Returns the engineering library table
		/// </summary>
		private DaoRecordset EngineeringLibraryTable
		{
			get
			{
				if (engineeringLibraryTable == null)
				{
					engineeringLibraryTable = Database.OpenTable("HMIEngineeringLibrary");

					engineeringLibraryTable.LockEdits = false;
				}

				return engineeringLibraryTable;
			}
		}

		/// <summary>
		/// Returns the database object.
		/// </summary>
		private DaoDatabase Database
		{
			get
			{
				if (database == null)
				{
					database = new DaoDatabase();

					database.OpenDatabase(filename, false);
				}

				return database;
			}
		}

		/// <summary>
		/// The query to check the type name of an engineering library based on the guid.
		/// </summary>
		private DaoQueryDef EngineeringLibraryTypeQueryDef
		{
			get
			{
				if (engineeringLibraryTypeQueryDef == null)
				{
					engineeringLibraryTypeQueryDef =
						Database.CreateQueryDef(EngineeringLibraryTypeQueryText);
				}
				return engineeringLibraryTypeQueryDef;
			}
		}

		/// <summary>
		/// Returns the guids of engineering libraries that match the type, product and schema version.
		/// </summary>
		private DaoQueryDef EngineeringLibrariesQueryDef
		{
			get
			{
				if (engineeringLibrariesQueryDef == null)
				{
					engineeringLibrariesQueryDef = Database.CreateQueryDef(EngineeringLibrariesQueryText);
				}
				return engineeringLibrariesQueryDef;
			}
		}

		/// <summary>
		/// Offers up the library types.
		/// </summary>
		private DaoQueryDef EngineeringLibraryTypesQueryDef
		{
			get
			{
				if (engineeringLibraryTypesQueryDef == null)
				{
					engineeringLibraryTypesQueryDef = Database.CreateQueryDef(EngineeringLibraryTypesQueryText);
				}
				return engineeringLibraryTypesQueryDef;
			}
		}

		private DaoRecordset EngineeringLibraryTypeTable
		{
			get
			{
				if (engineeringLibraryTypeTable == null)
				{
					engineeringLibraryTypeTable = Database.OpenTable("HMIEngineeringLibraryType");
					engineeringLibraryTypeTable.LockEdits = false;
				}
				return engineeringLibraryTypeTable;
			}
		}

		private DaoRecordset EngineeringLibraryEngineeringLibraryTypeTable
		{
			get
			{
				if (engineeringLibraryEngineeringLibraryTypeTable == null)
				{
					engineeringLibraryEngineeringLibraryTypeTable = Database.OpenTable("HMIEngineeringLibraryEngineeringLibraryType");
					engineeringLibraryEngineeringLibraryTypeTable.LockEdits = false;
				}
				return engineeringLibraryEngineeringLibraryTypeTable;
			}
		}

		private DaoRecordset ProductTable
		{
			get
			{
				if (productTable == null)
				{
					productTable = Database.OpenTable("HMIProduct");

					productTable.LockEdits = false;
				}

				return productTable;
			}
		}

		/// <summary>
		/// True if we've just written the database.
		/// </summary>
		private bool RegistryModified
		{
			get { return registryModified; }
			set { registryModified = value; }
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Determines whether the product ID exists in the registry.
		/// </summary>
		/// <param name="products">The list of product IDs.</param>
		private void CheckProductsInDB(HmiProductBeta[] products)
		{
			// See if we need to create a new product entry
			for (int i = 0; i < products.Length; i++)
			{
				ProductTable.Seek((int) products[i]);
				
				if (ProductTable.NoMatch)
				{
					ProductTable.AddNew();
					ProductTable.SetFieldValue("ProductID", (int) products[i]);
					ProductTable.SetFieldValue("Name", products[i].ToString());
					ProductTable.Update();
				}
			}

			Database.Flush();
		}

		private void OpenRegistryDatabase(string fileName)
		{
			// Database doesn't yet exist
			if (!File.Exists(fileName))
			{
				database = new DaoDatabase();

				Database.CreateDatabase(fileName, CultureInfo.CurrentCulture);

				UpdateSchema();
			}
			else
			{
				// Sometimes we have damaged file from earlier versions
				// so we'll have to delete the file and start over.
				try
				{
					// Check for the HMI_Schema_Version info table
					if (!DaoDataBrokerBase.TableExists(Database, "HMISchemaVersionInfo"))
					{
						// Destroy the file and start over.  This shouldn't happen under normal circumstances.
						if (database != null)
						{
							database.Close();
							database = null;
						}

						string backupFileName = fileName + ".tmp";

						if (File.Exists(backupFileName))
						{
							File.Delete(backupFileName);
						}

						File.Move(fileName, backupFileName);
						OpenRegistryDatabase(fileName);
					}
					else
					{
						// The database exists, so we'll open it and verify the schema
						VerifySchema();
					}
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenRegistryDatabase", ex);

					// NOTE:  If the file could not be opened, delete it and create it again.
					try
					{
						System.IO.File.Delete(fileName);
						OpenRegistryDatabase(fileName);
					}
					catch (Exception biggerTribbleInExcelScript)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenRegistryDatabase", biggerTribbleInExcelScript);
					}
				}
			}
		}

		private void VerifySchema()
		{
			Version schemaVersion = new Version(int.MaxValue, int.MaxValue);	// If we get an exception reading this, something went poorly
			using (DaoRecordset rs = Database.OpenTable("HMISchemaVersionInfo"))
			{
				rs.Seek(1);
				if (!rs.NoMatch)
				{
					object obj = rs.GetFieldValue(4);
					if (obj is byte[])
					{
						byte[] buffer = (byte[]) obj;
						using (MemoryStream ms = new MemoryStream(buffer))
						{
							BinaryReader br = new BinaryReader(ms);
							int major = br.ReadInt32();
							int minor = br.ReadInt32();
							int build = br.ReadInt32();
							int revision = br.ReadInt32();
							schemaVersion = new Version(major, minor, build, revision);
						}
					}
				}
			}

			// Prior to R2 7.5 it was possible to save longer path names;
			// therefore the Source field must be converted to LONGTEXT.
			if (schemaVersion < new Version(10,0,0,0))
			{
			   try
			   {
			      Database.Execute("ALTER TABLE HMIEngineeringLibrary ALTER COLUMN `Source` LONGTEXT");
			   }
			   catch (Exception ex)
			   {
			      TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
			      return;
			   }
			}

			// If new, update with the new schema version
			if (schemaVersion != RegistryDBSchemaVersion)
			{
				schemaVersion = RegistryDBSchemaVersion;

				using (DaoRecordset rs = Database.OpenTable("HMISchemaVersionInfo"))
				{
					rs.Seek(1);
					if (!rs.NoMatch)
					{
						using (MemoryStream ms = new MemoryStream())
						{
							BinaryWriter bw = new BinaryWriter(ms);
							bw.Write(schemaVersion.Major);
							bw.Write(schemaVersion.Minor);
							bw.Write(schemaVersion.Build);
							bw.Write(schemaVersion.Revision);
							rs.Edit();
							rs.SetFieldValue(0, 1);
							rs.SetFieldValue(1, schemaVersion.Major);
							rs.SetFieldValue(2, schemaVersion.Minor);
							rs.SetFieldValue(3, DateTime.Now);
							rs.SetFieldValue(4, ms.GetBuffer());
							rs.Update();
						}
					}
				}
			}
		}

		private void UpdateSchema()
		{
			var createCommands = new ArrayList();
			var fks = new ArrayList();
			var issues = new ArrayList();
			string scriptResource = "Syrofen.Domain.LibraryObjects.EngineeringLibrary.ddl";

			OleDbLibrary.ParseDdlScriptResource(scriptResource, System.Reflection.Assembly.GetExecutingAssembly(),
			                                    createCommands, fks, issues);

			if (issues.Count > 0)
			{
				throw new ApplicationException(TextManager.Current["hdl.error.ApplicationExceptionErrorsParsingDDLScriptResourcePath", scriptResource]);
			}

			foreach (string cmd in createCommands)
			{
				Database.Execute(cmd);
			}

			foreach (ForeignKeyDefinition fk in fks)
			{
				Database.CreateForeignKey(fk.Name, fk.PrimaryTable, fk.PrimaryField, fk.ForeignTable, fk.ForeignField);
			}

			// We'll keep this to a minimal size and not worry about persisting further version information.
			Version schemaVersion = RegistryDBSchemaVersion;

			using (DaoRecordset rs = Database.OpenTable("HMISchemaVersionInfo"))
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryWriter bw = new BinaryWriter(ms);
					
					bw.Write(schemaVersion.Major);
					bw.Write(schemaVersion.Minor);
					bw.Write(schemaVersion.Build);
					bw.Write(schemaVersion.Revision);

					rs.AddNew();
					rs.SetFieldValue(0, 1);
					rs.SetFieldValue(1, schemaVersion.Major);
					rs.SetFieldValue(2, schemaVersion.Minor);
					rs.SetFieldValue(3, DateTime.Now);
					rs.SetFieldValue(4, ms.GetBuffer());
					rs.Update();
				}
			}

			Database.Close();
			database = null;
		}

		private void RunMaintenance(string fileName)
		{
			// Preserve the file as a backup before we work with it.
			string backupFileName = string.Format(CultureInfo.InvariantCulture, "{0}01.bak", fileName);
			string secondBackupFileName = string.Format(CultureInfo.InvariantCulture, "{0}02.bak", fileName);

			if (File.Exists(backupFileName))
			{
				if (File.Exists(secondBackupFileName))
				{
					File.Delete(secondBackupFileName);
				}
				File.Move(backupFileName, secondBackupFileName);
			}

			File.Move(fileName, backupFileName);

			DaoDatabase.CompactDatabase(backupFileName, fileName);
		}
		#endregion
	}
}
