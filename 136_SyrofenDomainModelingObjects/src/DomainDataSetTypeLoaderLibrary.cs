/*
 * Fills an IDomainDataSetType from the tables of a SchemaVersion's MetaDataCache: products,
 * numeric formatters, support element types, alternative types, domain element types, numerical
 * engine types with their calculation options and result records, and finally schema properties.
 * Nearly every add is guarded by a name or id existence check, so loading over a partly filled
 * target only adds what is missing. Later steps look up objects that earlier steps created, so the
 * call order in LoadDomainDataSetType matters. Every field type passes through
 * SetFieldTypeDataBasic for its shared attributes, and through AddCollectionFieldsBasic and
 * AddEnumeratedTypeMembersBasic for nested fields and enumeration members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Holds only static methods and no state; every loader takes the target and the cache as
	/// arguments.
	/// </summary>
	public sealed class DomainDataSetTypeLoaderLibrary
	{
		/// <summary>
		/// Copies the four version parts into a System.Version, then runs the loaders in sequence.
		/// Alternative types must exist before domain element types because
		/// AddDomainElementTypeFieldsBasic resolves alternative field types by name. Numerical
		/// engine loading comes after both because LoadDomainResultFieldTypesBasic resolves domain
		/// element types.
		/// </summary>
		public static void LoadDomainDataSetType(IDomainDataSetType domainDataSetType, SchemaVersion schemaVersion)
		{
			domainDataSetType.SetSchemaVersion(new Version(schemaVersion.Major, schemaVersion.Minor, schemaVersion.Build, schemaVersion.Revision));

			MetaDataCache metaDataCache = schemaVersion.MetaDataCache;

			LoadProducts(domainDataSetType, metaDataCache);
			LoadNumericFormatters(domainDataSetType, metaDataCache);
			LoadSupportElementTypes(domainDataSetType, metaDataCache);
			LoadAlternativeTypes(domainDataSetType, metaDataCache);
			LoadDomainElementTypes(domainDataSetType, metaDataCache);
			LoadNumericalEngineTypes(domainDataSetType, metaDataCache);
			LoadSchemaProperties(domainDataSetType, metaDataCache);
		}

		#region Support Element Type



		private static void LoadSupportElementTypes(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			AddSupportElementTypesBasic(domainDataSetType, expectedSchema);
			AddSupportElementTypeFieldsBasic(domainDataSetType, expectedSchema);
		}

		/// <summary>
		/// New support element types get an id from StringLibrary.GetHashCode of their name.
		/// SetFieldTypeDataBasic later rebuilds the same id from a cache row's name to resolve
		/// referenced support elements, so the two must hash the same string.
		/// </summary>
		private static void AddSupportElementTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.SupportElementTypeRow supportElementTypeRow in expectedSchema.SupportElementType.Rows)
			{
				if (! domainDataSetType.SupportElementTypeExists(supportElementTypeRow.Name))
				{
					ISupportElementType supportElementType = domainDataSetType.AddSupportElementType(supportElementTypeRow.Name);
					((IElementTypeUpdatable)supportElementType).SetId(StringLibrary.GetHashCode(supportElementTypeRow.Name));
					supportElementType.Label = supportElementTypeRow.Label;
					supportElementType.Notes = supportElementTypeRow.Notes;
                    
                    // A null column and an empty string are treated alike: no associated action is
                    // set.
                    if ((!supportElementTypeRow.IsActionFactoryClassMethodNull())
                       && (!String.IsNullOrEmpty(supportElementTypeRow.ActionFactoryClassMethod)))
                    {
                        // The CSV value is read positionally: token 0 and token 1 are passed as
                        // the first two arguments of SetAssociatedAction, and the remaining tokens
                        // form key/value pairs. For example "F,M,mode,fast" gives parameters
                        // {mode: fast}.
                        string[] actionElements = StringLibrary.TokenizeCsv(supportElementTypeRow.ActionFactoryClassMethod);

                        // The loop reads element i + 1, so the tokens after the first two must
                        // come in pairs. A repeated key keeps the later value, because assignment
                        // goes through the indexer.
                        Dictionary<string,string> parameters = new Dictionary<string,string>(actionElements.Length - 2);

                        for (int i = 2; i < actionElements.Length; i += 2)
                        {
                            parameters[actionElements[i]] = actionElements[i + 1];
                        }
                        
                        supportElementType.SetAssociatedAction(
                            actionElements[ 0 ],
                            actionElements[ 1 ],
                            parameters );
                    }
				}
			}
		}

		/// <summary>
		/// Walks every support element field row, creating only fields the owning type lacks. The
		/// two maps live only for this one call, so enumeration links resolve only within this
		/// table's rows and in row order.
		/// </summary>
		private static void AddSupportElementTypeFieldsBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			// Keys are cache FieldTypeID values and values are the Id of the field type created
			// for them. Shared-enumeration fields look up their owner here.
			IDictionary newEnumerationFieldTypeIdToOldMap = new Hashtable();
			// Keys are cache EnumeratedTypeMemberID values and values are the
			// IEnumeratedTypeMember objects that AddEnumeratedTypeMembersBasic created for them.
			IDictionary oldEnumFieldTypeIDToIEnumTypeMap = new Hashtable();

			foreach (MetaDataCache.SupportElementFieldTypeRow supportElementFieldTypeRow in expectedSchema.SupportElementFieldType.Rows)
			{
				// The owning support element type must already exist; AddSupportElementTypesBasic
				// runs first to guarantee that.
				ISupportElementType supportElementType = domainDataSetType.SupportElementType(supportElementFieldTypeRow.SupportElementTypeRow.Name);

				if (! supportElementType.FieldTypeExists(supportElementFieldTypeRow.Name))
				{
					MetaDataCache.FieldTypeRow fieldTypeRow = supportElementFieldTypeRow.FieldTypeRow;
					MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumeratedMemberFieldTypeRowArray = fieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();

					IFieldType newFieldType;
					// A nonzero parent id means the field hangs under an enumeration member rather
					// than under the element type. That member must have been created by an
					// earlier row of this same loop.
					if (fieldTypeRow.EnumeratedTypeMemberParentID != 0)
					{
						newFieldType = ((IEnumeratedTypeMember) oldEnumFieldTypeIDToIEnumTypeMap[fieldTypeRow.EnumeratedTypeMemberParentID])
										.AddFieldType(supportElementFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType);
					}
					else if (sharedEnumeratedMemberFieldTypeRowArray.Length > 0)
					{
						// A field that reuses another field's enumeration gets the member names
						// collected here. The owner id is overwritten on each pass, so the value
						// from the last shared row is the one used.
						string[] sharedEnumValues = new string[sharedEnumeratedMemberFieldTypeRowArray.Length];
						int oldEnumeratedTypeMemberId = 0;

						for (int i = 0; i < sharedEnumeratedMemberFieldTypeRowArray.Length; i++)
						{
							oldEnumeratedTypeMemberId = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.FieldTypeID;
							sharedEnumValues[i] = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.Name;
						}

						// The map value is unboxed to int, so the owning enumerated field must
						// have been added earlier in this loop. Otherwise the lookup yields null
						// and the cast throws.
						newFieldType = supportElementType.AddFieldType(
							supportElementFieldTypeRow.Name,
							(FieldDataType) fieldTypeRow.FieldDataType,
							(int) newEnumerationFieldTypeIdToOldMap[oldEnumeratedTypeMemberId],
							sharedEnumValues);
					}
					else
					{
						newFieldType = supportElementType.AddFieldType(supportElementFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType);
					}

					SetFieldTypeDataBasic(newFieldType, fieldTypeRow, domainDataSetType);
					// This mapping is recorded for every new field, not just enumerated ones, so a
					// later shared-enumeration row can find its owner whatever its type.
					newEnumerationFieldTypeIdToOldMap[fieldTypeRow.FieldTypeID] = newFieldType.Id;

					switch (newFieldType.FieldDataType())
					{
						case FieldDataType.Collection:
							// Child rows are those whose CollectionFieldTypeID equals this row's
							// FieldTypeID. The filter is formatted with the invariant culture so
							// the number is written the same on every locale.
							AddCollectionFieldsBasic(newFieldType, (MetaDataCache.FieldTypeRow[]) expectedSchema.FieldType.Select(string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", supportElementFieldTypeRow.FieldTypeID)), domainDataSetType);
							break;

						case FieldDataType.Enumerated:
							AddEnumeratedTypeMembersBasic(fieldTypeRow.GetEnumeratedTypeMemberRows(), newFieldType, oldEnumFieldTypeIDToIEnumTypeMap);
							break;
					}
				}
				else
				{
					// For a field that already exists, only names ending in "Count" get their
					// attributes re-applied from the cache. All other existing fields are left as
					// they are.
					if (supportElementFieldTypeRow.Name.EndsWith( "Count" ))
					{
						SetFieldTypeDataBasic(supportElementType.FieldType(supportElementFieldTypeRow.Name), supportElementFieldTypeRow.FieldTypeRow, domainDataSetType);
					}
				}
			}
		}


		#endregion

		#region Alternative Type



		/// <summary>
		/// Creates the alternative types first, then their ordinary fields, then their system
		/// record fields. The two field steps look the type up by name and need it present.
		/// </summary>
		private static void LoadAlternativeTypes(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			AddAlternativeTypesBasic(domainDataSetType, expectedSchema);
			AddAlternativeTypeFieldsBasic(domainDataSetType, expectedSchema);
			AddAlternativeTypeSystemRecordFieldsBasic(domainDataSetType, expectedSchema);
		}

		/// <summary>
		/// Ids come from hashing the name, as for support element types.
		/// </summary>
		private static void AddAlternativeTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach ( MetaDataCache.AlternativeTypeRow alternativeTypeRow in expectedSchema.AlternativeType.Rows )
			{
				if ( !domainDataSetType.AlternativeTypeExists( alternativeTypeRow.Name ) )
				{
					IAlternativeType alternativeType = domainDataSetType.AddAlternativeType( alternativeTypeRow.Name );
					((IElementTypeUpdatable)alternativeType).SetId( StringLibrary.GetHashCode( alternativeTypeRow.Name ) );
					alternativeType.Label = alternativeTypeRow.Label;
					alternativeType.Notes = alternativeTypeRow.Notes;
				}
			}
		}

		/// <summary>
		/// Follows the same steps as AddSupportElementTypeFieldsBasic, including its own pair of
		/// per-call maps and the "Count" re-apply. The rows come from DomainElementFieldType, and
		/// each row names its owner through AlternativeTypeRow.
		/// </summary>
		private static void AddAlternativeTypeFieldsBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			IDictionary newEnumerationFieldTypeIdToOldMap = new Hashtable();
			IDictionary oldEnumFieldTypeIDToIEnumTypeMap = new Hashtable();

			foreach ( MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow in expectedSchema.DomainElementFieldType.Rows )
			{
				IAlternativeType alternativeType = domainDataSetType.AlternativeType( domainElementFieldTypeRow.AlternativeTypeRow.Name );

				if ( !alternativeType.FieldTypeExists( domainElementFieldTypeRow.Name ) )
				{
					MetaDataCache.FieldTypeRow fieldTypeRow = domainElementFieldTypeRow.FieldTypeRow;

					IFieldType newFieldType;
					MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumeratedMemberFieldTypeRowArray = fieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();

					if ( fieldTypeRow.EnumeratedTypeMemberParentID != 0 )
					{
						newFieldType = ( (IEnumeratedTypeMember) oldEnumFieldTypeIDToIEnumTypeMap[fieldTypeRow.EnumeratedTypeMemberParentID] )
										.AddFieldType( domainElementFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType );
					}
					else if ( sharedEnumeratedMemberFieldTypeRowArray.Length > 0 )
					{
						string[] sharedEnumValues = new string[sharedEnumeratedMemberFieldTypeRowArray.Length];
						int oldEnumeratedTypeMemberId = 0;

						for ( int i = 0 ; i < sharedEnumeratedMemberFieldTypeRowArray.Length ; i++ )
						{
							oldEnumeratedTypeMemberId = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.FieldTypeID;
							sharedEnumValues[i] = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.Name;
						}

						newFieldType = alternativeType.AddFieldType(
							domainElementFieldTypeRow.Name,
							(FieldDataType) fieldTypeRow.FieldDataType,
							(int) newEnumerationFieldTypeIdToOldMap[oldEnumeratedTypeMemberId],
							sharedEnumValues );
					}
					else
					{
						newFieldType = alternativeType.AddFieldType( domainElementFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType );
					}

					SetFieldTypeDataBasic( newFieldType, fieldTypeRow, domainDataSetType );
					newEnumerationFieldTypeIdToOldMap[fieldTypeRow.FieldTypeID] = newFieldType.Id;

					switch ( newFieldType.FieldDataType() )
					{
						case FieldDataType.Collection:
							AddCollectionFieldsBasic( newFieldType, (MetaDataCache.FieldTypeRow[]) expectedSchema.FieldType.Select( string.Format( CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", domainElementFieldTypeRow.FieldTypeID ) ), domainDataSetType );
							break;

						case FieldDataType.Enumerated:
							AddEnumeratedTypeMembersBasic( fieldTypeRow.GetEnumeratedTypeMemberRows(), newFieldType, oldEnumFieldTypeIDToIEnumTypeMap );
							break;
					}
				}
				else
				{
					if ( domainElementFieldTypeRow.Name.EndsWith( "Count" ) )
					{
						SetFieldTypeDataBasic( alternativeType.FieldType( domainElementFieldTypeRow.Name ), domainElementFieldTypeRow.FieldTypeRow, domainDataSetType );
					}
				}
			}
		}

		/// <summary>
		/// System record fields get only the shared attributes; no collection children or
		/// enumeration members are created for them.
		/// </summary>
		private static void AddAlternativeTypeSystemRecordFieldsBasic( IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema )
		{
			foreach ( MetaDataCache.SystemRecordFieldTypeRow systemRecordFieldTypeRow in expectedSchema.SystemRecordFieldType.Rows )
			{
				IAlternativeType alternativeType = domainDataSetType.AlternativeType( systemRecordFieldTypeRow.AlternativeTypeRow.Name );

				if ( !alternativeType.SystemRecordFieldTypeExists( systemRecordFieldTypeRow.Name ) )
				{
					MetaDataCache.FieldTypeRow fieldTypeRow = systemRecordFieldTypeRow.FieldTypeRow;
					IFieldType newFieldType = alternativeType.AddSystemRecordFieldType( systemRecordFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType );
					SetFieldTypeDataBasic( newFieldType, fieldTypeRow, domainDataSetType );
				}
			}
		}


		#endregion

		#region Domain Element Type



		private static void LoadDomainElementTypes(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			AddDomainElementTypesBasic(domainDataSetType, expectedSchema);
			AddDomainElementTypeFieldsBasic(domainDataSetType, expectedSchema);
		}

		/// <summary>
		/// A ParentID of 0 or less makes a root type with parent id 0. A positive ParentID is
		/// resolved to the parent's name in the cache, then to the Id the target already holds for
		/// it.
		/// </summary>
		private static void AddDomainElementTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.DomainElementTypeRow domainElementTypeRow in expectedSchema.DomainElementType.Rows)
			{
				if (! domainDataSetType.DomainElementTypeExists(domainElementTypeRow.Name))
				{
					int parentDomainId = 0;
					IDomainElementType newDomainElementType;

					if (domainElementTypeRow.ParentID > 0)
					{
						MetaDataCache.DomainElementTypeRow parentDomainElementTypeRow = expectedSchema.DomainElementType.FindByDomainElementTypeID(domainElementTypeRow.ParentID);
						parentDomainId = domainDataSetType.DomainElementType(parentDomainElementTypeRow.Name).Id; // Assumes that the parent is always loaded prior to the child
					}

					// Enum.Parse with this overload is case-sensitive and throws if the stored
					// shape text names no DomainElementShapeType member.
					newDomainElementType = domainDataSetType.AddDomainElementType(domainElementTypeRow.Name, (DomainElementShapeType) Enum.Parse(typeof(DomainElementShapeType), domainElementTypeRow.DomainElementShapeType), parentDomainId);

					((IElementTypeUpdatable)newDomainElementType).SetId(StringLibrary.GetHashCode(domainElementTypeRow.Name));
					newDomainElementType.Label = domainElementTypeRow.Label;
					newDomainElementType.Notes = domainElementTypeRow.Notes;
				}
			}
		}

		/// <summary>
		/// Each link row attaches an existing alternative field type, found by alternative name and
		/// field name, to a domain element type by field Id. The support check prevents adding the
		/// same Id twice.
		/// </summary>
		private static void AddDomainElementTypeFieldsBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.SupportedDomainElementTypeRow supportedDomainElementTypeRow in expectedSchema.SupportedDomainElementType.Rows)
			{
				IDomainElementType domainType		= domainDataSetType.DomainElementType(supportedDomainElementTypeRow.DomainElementTypeRow.Name);
				IAlternativeType alternativeType	= domainDataSetType.AlternativeType(supportedDomainElementTypeRow.DomainElementFieldTypeRow.AlternativeTypeRow.Name);
				IFieldType fieldType				= alternativeType.FieldType(supportedDomainElementTypeRow.DomainElementFieldTypeRow.Name);

				if (!domainType.SupportsFieldType(fieldType.Id))
				{
					domainType.AddFieldType(fieldType.Id);
				}
			}
		}


		#endregion

		#region Schema Properties



		/// <summary>
		/// Rows with a null value are skipped. Any non-null row whose name is not one of the two
		/// handled properties stops the whole load with an ArgumentException.
		/// </summary>
		private static void LoadSchemaProperties(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.SchemaPropertiesRow schemaPropertiesRow in expectedSchema.SchemaProperties.Rows)
			{
				if (false == schemaPropertiesRow.IsValueNull())
				{
					switch (schemaPropertiesRow.Name)
					{
						case "HMIMainNumericalEngineTypeName":
							domainDataSetType.SetMainNumericalEngineTypeName(schemaPropertiesRow.Value);
							break;

						case "HMIMainTextResourceAssemblyName":
							domainDataSetType.SetMainTextResourceAssemblyName(schemaPropertiesRow.Value);
							break;

						default:
							throw new ArgumentException();
					}
				}
			}
		}


		#endregion

		#region Numerical Engine and Result Record Types



		private static void LoadNumericalEngineTypes(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			LoadNumericalEngineTypesBasic(domainDataSetType, expectedSchema);
			LoadCalcOptionFieldTypesBasic(domainDataSetType, expectedSchema);
			LoadResultRecordTypesBasic(domainDataSetType, expectedSchema);
			LoadResultRecordFieldTypesBasic(domainDataSetType, expectedSchema);
			LoadNumericalEngineResultFieldTypesBasic(domainDataSetType, expectedSchema);
			LoadDomainResultFieldTypesBasic(domainDataSetType, expectedSchema);
		}

		/// <summary>
		/// Unlike the element types, no SetId call is made here, so engine types keep whatever id
		/// AddNumericalEngineType assigns.
		/// </summary>
		private static void LoadNumericalEngineTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow in expectedSchema.NumericalEngineType.Rows)
			{
				if (! domainDataSetType.NumericalEngineTypeExists(numericalEngineTypeRow.Name))
				{
					INumericalEngineType numericalEngineType = domainDataSetType.AddNumericalEngineType(numericalEngineTypeRow.Name);
					numericalEngineType.Label = numericalEngineTypeRow.Label;
					numericalEngineType.Notes = numericalEngineTypeRow.Notes;
					numericalEngineType.CalculationAssemblyName = numericalEngineTypeRow.CalculationAssemblyName;
					numericalEngineType.CalculationClassName = numericalEngineTypeRow.CalculationClassName;
				}
			}
		}

		/// <summary>
		/// Calculation options share the ModelingElementFieldType table with other kinds of rows
		/// and are told apart by the type's text. They otherwise follow the same enumeration and
		/// collection handling as the element type field loaders.
		/// </summary>
		private static void LoadCalcOptionFieldTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			// ToString on an enum value yields the member name, which is compared with the row's
			// ModelingElementType string.
			string calcOptionsType = ModelingElementType.CalculationOptions.ToString();
			IDictionary newEnumerationFieldTypeIdToOldMap = new Hashtable();
			IDictionary oldEnumFieldTypeIDToIEnumTypeMap = new Hashtable();

			foreach (MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow in expectedSchema.ModelingElementFieldType.Rows)
			{
				// Run this code only for calculation options
				if (modelingElementFieldTypeRow.ModelingElementType == calcOptionsType)
				{
					// For calculation option rows, ElementTypeID holds a numerical engine type id.
					// It is mapped to the engine's name and then to the engine already present in
					// the target.
					MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow = expectedSchema.NumericalEngineType.FindByNumericalEngineTypeID(modelingElementFieldTypeRow.ElementTypeID);
					INumericalEngineType numericalEngineType = domainDataSetType.NumericalEngineType(numericalEngineTypeRow.Name);

					if (! numericalEngineType.CalculationOptionsFieldTypeExists(modelingElementFieldTypeRow.Name))
					{
						MetaDataCache.FieldTypeRow fieldTypeRow = modelingElementFieldTypeRow.FieldTypeRow;
						MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumeratedMemberFieldTypeRowArray = fieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();

						IFieldType newFieldType;
						if (fieldTypeRow.EnumeratedTypeMemberParentID != 0)
						{
							newFieldType = ((IEnumeratedTypeMember)oldEnumFieldTypeIDToIEnumTypeMap[fieldTypeRow.EnumeratedTypeMemberParentID])
										.AddFieldType(modelingElementFieldTypeRow.Name, (FieldDataType)fieldTypeRow.FieldDataType);
						}
						else if (sharedEnumeratedMemberFieldTypeRowArray.Length > 0)
						{
							string[] sharedEnumValues = new string[sharedEnumeratedMemberFieldTypeRowArray.Length];
							int oldEnumeratedTypeMemberId = 0;

							for (int i = 0; i < sharedEnumeratedMemberFieldTypeRowArray.Length; i++)
							{
								// The owner id is read from the shared row's member row, as in the
								// other loaders.
								oldEnumeratedTypeMemberId = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.FieldTypeID;
								sharedEnumValues[i] = sharedEnumeratedMemberFieldTypeRowArray[i].EnumeratedTypeMemberRow.Name;
							}

							newFieldType = numericalEngineType.AddCalculationOptionsFieldType(
								modelingElementFieldTypeRow.Name,
								(FieldDataType)fieldTypeRow.FieldDataType,
								(int)newEnumerationFieldTypeIdToOldMap[oldEnumeratedTypeMemberId],
								sharedEnumValues);
						}
						else
						{
							newFieldType = numericalEngineType.AddCalculationOptionsFieldType(modelingElementFieldTypeRow.Name, (FieldDataType)fieldTypeRow.FieldDataType);
						}

						SetFieldTypeDataBasic(newFieldType, fieldTypeRow, domainDataSetType);
						newEnumerationFieldTypeIdToOldMap[fieldTypeRow.FieldTypeID] = newFieldType.Id;

						switch (newFieldType.FieldDataType())
						{
							case FieldDataType.Collection:
								AddCollectionFieldsBasic(newFieldType, (MetaDataCache.FieldTypeRow[]) expectedSchema.FieldType.Select(string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", modelingElementFieldTypeRow.FieldTypeID)), domainDataSetType);
								break;

							case FieldDataType.Enumerated:
								AddEnumeratedTypeMembersBasic(fieldTypeRow.GetEnumeratedTypeMemberRows(), newFieldType, oldEnumFieldTypeIDToIEnumTypeMap);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only names are taken from the cache; result record types carry no label or notes here.
		/// </summary>
		private static void LoadResultRecordTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.ResultRecordTypeRow resultRecordTypeRow in expectedSchema.ResultRecordType.Rows)
			{
				if (!domainDataSetType.ResultRecordTypeExists(resultRecordTypeRow.Name))
				{
					domainDataSetType.AddResultRecordType(resultRecordTypeRow.Name);
				}
			}
		}

		/// <summary>
		/// Only the enumerated-member map is kept here, because result fields have no
		/// shared-enumeration branch.
		/// </summary>
		private static void LoadResultRecordFieldTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			IDictionary oldEnumFieldTypeIDToIEnumTypeMap = new Hashtable();

			foreach (MetaDataCache.ResultRecordFieldTypeRow resultRecordFieldTypeRow in expectedSchema.ResultRecordFieldType.Rows)
			{
				MetaDataCache.FieldTypeRow fieldTypeRow = resultRecordFieldTypeRow.FieldTypeRow;
				// Only top-level fields are processed; rows with a nonzero CollectionFieldTypeID
				// are reached through AddCollectionFieldsBasic from their parent collection
				// instead.
				if (fieldTypeRow.CollectionFieldTypeID == 0)
				{
					IResultRecordType resultRecordType = domainDataSetType.ResultRecordType(resultRecordFieldTypeRow.ResultRecordTypeRow.Name);

					if (!resultRecordType.FieldTypeExists(resultRecordFieldTypeRow.Name))
					{
						IFieldType newFieldType;

						if (fieldTypeRow.EnumeratedTypeMemberParentID != 0)
						{
							newFieldType = ((IEnumeratedTypeMember) oldEnumFieldTypeIDToIEnumTypeMap[fieldTypeRow.EnumeratedTypeMemberParentID])
											.AddFieldType(resultRecordFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType);
						}
						else
						{
							newFieldType = resultRecordType.AddFieldType(resultRecordFieldTypeRow.Name, (FieldDataType) fieldTypeRow.FieldDataType);
						}

						SetFieldTypeDataBasic(newFieldType, fieldTypeRow, domainDataSetType);
						((IResultFieldType)newFieldType).IsTimeVariant = resultRecordFieldTypeRow.IsTimeVariant;

						switch (newFieldType.FieldDataType())
						{
							case FieldDataType.Collection:
								// Child fields are selected by matching CollectionFieldTypeID
								// against this row's ResultFieldTypeID.
								AddCollectionFieldsBasic(newFieldType, (MetaDataCache.FieldTypeRow[]) expectedSchema.FieldType.Select(string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", resultRecordFieldTypeRow.ResultFieldTypeID)), domainDataSetType);
								break;

							case FieldDataType.Enumerated:
								AddEnumeratedTypeMembersBasic(fieldTypeRow.GetEnumeratedTypeMemberRows(), newFieldType, oldEnumFieldTypeIDToIEnumTypeMap);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Links result fields to engines by field Id. It needs both the engine types and the
		/// result record fields loaded by the earlier steps of LoadNumericalEngineTypes.
		/// </summary>
		private static void LoadNumericalEngineResultFieldTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.SupportedNumericalEngineTypeRow supportedNumericalEngineTypeRow in expectedSchema.SupportedNumericalEngineType.Rows)
			{
				INumericalEngineType numericalEngineType = domainDataSetType.NumericalEngineType(supportedNumericalEngineTypeRow.NumericalEngineTypeRow.Name);
				IResultRecordType resultRecordType = domainDataSetType.ResultRecordType(supportedNumericalEngineTypeRow.ResultRecordFieldTypeRow.ResultRecordTypeRow.Name);
				IFieldType fieldType = resultRecordType.FieldType(supportedNumericalEngineTypeRow.ResultRecordFieldTypeRow.Name);

				if (!numericalEngineType.SupportsFieldType(fieldType.Id))
				{
					numericalEngineType.AddResultFieldType(fieldType.Id);
				}
			}
		}

		/// <summary>
		/// Domain element types get result fields in the same way. This runs last because it needs
		/// both the domain element types and the result record fields.
		/// </summary>
		private static void LoadDomainResultFieldTypesBasic(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
		{
			foreach (MetaDataCache.DomainElementResultFieldTypeRow domainElementResultFieldTypeRow in expectedSchema.DomainElementResultFieldType.Rows)
			{
				IDomainElementType domainType = domainDataSetType.DomainElementType(domainElementResultFieldTypeRow.DomainElementTypeRow.Name);
				IResultRecordType resultRecordType = domainDataSetType.ResultRecordType(domainElementResultFieldTypeRow.ResultRecordFieldTypeRow.ResultRecordTypeRow.Name);
				IFieldType fieldType = resultRecordType.FieldType(domainElementResultFieldTypeRow.ResultRecordFieldTypeRow.Name);

				if (!domainType.SupportsResultFieldType(fieldType.Id))
				{
					domainType.AddResultFieldType(fieldType.Id);
				}
			}
		}


		#endregion
		#region Shared Loaders



		/// <summary>
		/// Builds parallel name and value arrays from the member rows and hands them to
		/// SetEnumeratedTypeMembers. The returned members are then paired with the rows by
		/// position, so both must be in the same order.
		/// </summary>
		private static void AddEnumeratedTypeMembersBasic( MetaDataCache.EnumeratedTypeMemberRow[] enumRows, IFieldType newFieldType, IDictionary oldEnumFieldTypeIDToIEnumTypeMap )
		{
			string[] enumerationNameArray = new string[enumRows.Length];
			int[] enumerationValueArray = new int[enumRows.Length];

			for ( int i = 0 ; i < enumRows.Length ; i++ )
			{
				enumerationNameArray[i] = enumRows[i].Name;
				enumerationValueArray[i] = enumRows[i].MemberValue;
			}

			IEnumeratedTypeMember[] newEnumTypeMemberTypes = newFieldType.SetEnumeratedTypeMembers( enumerationNameArray, enumerationValueArray );

			for ( int i = 0 ; i < newEnumTypeMemberTypes.Length ; i++ )
			{
				newEnumTypeMemberTypes[i].Label = enumRows[i].Label;
				// Registers each new member under its cache id. A later row whose
				// EnumeratedTypeMemberParentID equals that id adds its field under this member.
				oldEnumFieldTypeIDToIEnumTypeMap[ enumRows[i].EnumeratedTypeMemberID ] = newEnumTypeMemberTypes[i];
			}
		}

		/// <summary>
		/// Products are added by name only, skipping names that already exist.
		/// </summary>
		private static void LoadProducts(IDomainDataSetType domainDataSetType, MetaDataCache metaDataCache)
		{
			foreach (MetaDataCache.ProductRow productRow in metaDataCache.Product)
			{
				if (! domainDataSetType.ProductExists(productRow.Name))
				{
					domainDataSetType.AddProduct(productRow.Name);
				}
			}
		}

		/// <summary>
		/// A null result from NumericFormatter is taken to mean no formatter of that name exists
		/// yet.
		/// </summary>
		private static void LoadNumericFormatters(IDomainDataSetType domainDataSetType, MetaDataCache metaDataCache)
		{
			foreach (MetaDataCache.NumericFormatterRow numericFormatterRow in metaDataCache.NumericFormatter)
			{
				if (domainDataSetType.NumericFormatter(numericFormatterRow.Name) == null)
				{
					domainDataSetType.AddNumericFormatter(numericFormatterRow.Name);
				}
			}
		}

		/// <summary>
		/// Adds each child row under the parent collection, or under an enumeration member created
		/// earlier in the same call. It recurses into nested collections. Every call, including
		/// each recursive one, starts with an empty member map.
		/// </summary>
		private static void AddCollectionFieldsBasic(IFieldType parentCollectionFieldType, MetaDataCache.FieldTypeRow[] rows, IDomainDataSetType domainDataSetType)
		{
			IDictionary oldEnumFieldTypeIDToIEnumTypeMap = new Hashtable();

			foreach (MetaDataCache.FieldTypeRow childFieldTypeRow in rows)
			{
				IFieldType newFieldType;
				// The child's name is read from the first row of its CollectionFieldTypeRows
				// relation, so at least one such row must exist.
				string name = childFieldTypeRow.GetCollectionFieldTypeRows()[0].Name;

				if (childFieldTypeRow.EnumeratedTypeMemberParentID == 0)
				{
					newFieldType = parentCollectionFieldType.AddCollectionFieldType(name, (FieldDataType) childFieldTypeRow.FieldDataType);
				}
				else
				{
					newFieldType = ((IEnumeratedTypeMember) oldEnumFieldTypeIDToIEnumTypeMap[childFieldTypeRow.EnumeratedTypeMemberParentID])
									.AddFieldType(name, (FieldDataType) childFieldTypeRow.FieldDataType);
				}

				SetFieldTypeDataBasic(newFieldType, childFieldTypeRow, domainDataSetType);

				switch (newFieldType.FieldDataType())
				{
					case FieldDataType.Collection:
						// Nested children are selected from the child row's own table by its
						// FieldTypeID, one level per recursive call.
						AddCollectionFieldsBasic(newFieldType, (MetaDataCache.FieldTypeRow[]) childFieldTypeRow.Table.Select(string.Format( CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", childFieldTypeRow.FieldTypeID)), domainDataSetType);
						break;

					case FieldDataType.Enumerated:
						AddEnumeratedTypeMembersBasic(childFieldTypeRow.GetEnumeratedTypeMemberRows(), newFieldType, oldEnumFieldTypeIDToIEnumTypeMap);
						break;
				}
			}
		}

		/// <summary>
		/// Applies the attributes common to every field kind, then the ones that depend on its data
		/// type. It is called right after a field is created and before any of its children or
		/// members are added.
		/// </summary>
		private static void SetFieldTypeDataBasic(IFieldType newFieldType, MetaDataCache.FieldTypeRow fieldTypeRow, IDomainDataSetType domainDataSetType)
		{
			newFieldType.Label = fieldTypeRow.Label;
			newFieldType.Notes = fieldTypeRow.Notes;
			newFieldType.Category = fieldTypeRow.Category;

            // The action string is split the same way as for support element types: two leading
            // tokens, then key/value pairs.
            if ( (! fieldTypeRow.IsActionFactoryClassMethodNull())
               && (! String.IsNullOrEmpty(fieldTypeRow.ActionFactoryClassMethod)))
            {
                string[] actionElements = StringLibrary.TokenizeCsv(fieldTypeRow.ActionFactoryClassMethod);

                Dictionary<string, string> parameters = new Dictionary<string, string>(actionElements.Length - 2);

                for ( int i = 2 ; i < actionElements.Length ; i += 2 )
                {
                    parameters[ actionElements[ i ] ] = actionElements[ i + 1 ];
                }
                
                newFieldType.SetAssociatedAction(
                    actionElements[ 0 ],
                    actionElements[ 1 ],
                    parameters );
            }

            // Product filtering takes the whole token list unchanged, so a value of "A,B" gives
            // two product names.
            if ((! fieldTypeRow.IsProductFilteringNull())
               && (! String.IsNullOrEmpty(fieldTypeRow.ProductFiltering)))
            {
                string[] productFilterElements = StringLibrary.TokenizeCsv(fieldTypeRow.ProductFiltering);
                
                newFieldType.SetFilteringByProduct( productFilterElements );
            }

			// Collections get no default value; for other types the stored text is converted
			// according to the field's data type.
			if (newFieldType.FieldDataType() != FieldDataType.Collection)
			{
				newFieldType.DefaultValue(TypeLibrary.DeserializeFromString(newFieldType.FieldDataType(), fieldTypeRow.DefaultValue));
			}
			newFieldType.SetReferenceCardinality((ReferenceCardinality) fieldTypeRow.ReferenceCardinality);
			newFieldType.SetIsReadOnly(fieldTypeRow.IsReadOnly);

			ReferencedElementType referencedType = ReferencedElementType.None;
			int referencedTypeId = 0;
			IElementType referencedElementType = null;

			switch (newFieldType.FieldDataType())
			{
				case FieldDataType.Text:
				case FieldDataType.LongText:
					newFieldType.TextLength(fieldTypeRow.TextLength);
					break;

				case FieldDataType.Referenced:
					// An empty ReferencedElementType string leaves the reference kind as None, so
					// no element type is looked up.
					if (! fieldTypeRow.ReferencedElementType.Equals( string.Empty ) )
					{
						// The parse ignores case, so "domainelement" matches
						// ReferencedElementType.DomainElement.
						referencedType = (ReferencedElementType) Enum.Parse(typeof(ReferencedElementType), fieldTypeRow.ReferencedElementType, true);
						referencedTypeId = fieldTypeRow.ReferencedTypeId;
					}

					switch (referencedType)
					{
						case ReferencedElementType.DomainElement:
							// The cache stores the referenced type's table id, while the target
							// keys types by the hash of the name. The id is therefore rewritten by
							// finding the row and hashing its name, matching the SetId calls made
							// when the types were created.
							referencedTypeId = StringLibrary.GetHashCode(((MetaDataCache) fieldTypeRow.Table.DataSet).DomainElementType.FindByDomainElementTypeID(referencedTypeId).Name);
							referencedElementType = domainDataSetType.DomainElementType(referencedTypeId);
							break;

						case ReferencedElementType.SupportElement:
							referencedTypeId = StringLibrary.GetHashCode(((MetaDataCache) fieldTypeRow.Table.DataSet).SupportElementType.FindBySupportElementTypeID(referencedTypeId).Name);
							referencedElementType = domainDataSetType.SupportElementType(referencedTypeId);
							break;
					}

					// The reference is set only when a lookup produced an element type; None and
					// other kinds leave it unset.
					if (referencedElementType != null)
					{
						newFieldType.SetReferenceElementType(referencedElementType);
					}
					break;

				case FieldDataType.Real:
					// The stored integer is cast straight to a unit index, and the range minimum
					// and maximum are copied without checks.
					newFieldType.StorageUnit((UnitConversionManager.UnitIndex) fieldTypeRow.StorageUnit);
					newFieldType.SetNumericalRange(fieldTypeRow.NumericalRangeMinValue, fieldTypeRow.NumericalRangeMaxValue);
					// The formatter is linked by name through the row relation and only when the
					// foreign key is present.
					if (! fieldTypeRow.IsNumericFormatterIDNull())
					{
						newFieldType.NumericFormatterName = fieldTypeRow.NumericFormatterRow.Name;
					}
					break;
			}

			// The order index is applied to every field kind.
			newFieldType.OrderIndex = fieldTypeRow.OrderIndex;
		}


		#endregion
	}
}
