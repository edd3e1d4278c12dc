using System;
using System.Globalization;
using System.IO;
using System.Reflection;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// The types of a new data set type, as a product's schema table (a text file embedded in the
	/// product's assembly) lists them, one a line:
	///   standard Name                  a standard alternative type (geometry and topology of the elements)
	///   element Name Id Shape [Parent] a domain element type, under its parent element type if one is named
	///   support Name Id                a support element type
	///   engine Name [assembly=A class=C] [subs=E,...]
	///                                  a numerical engine type, calculated by class C of assembly A if
	///                                  named; the first engine of the table is the main one (unless one
	///                                  is set already); with subs,
	///                                  a composite of the engines named (this one among them, or others
	///                                  added with it), the first of them active; an engine named again is reopened
	///   alternative Name Id            an alternative type
	///   result Name Engine             a result record type, whose fields the engine (named above) calculates
	///                                  (one there already, as the scenario results HmiScenarioResultRecord, is reopened)
	///                                  (a result field may be marked timevariant: one value per time step)
	///   dataset Name DataType [options] a field of the data set itself
	/// Each level of indent is four spaces. The lines indented under an alternative type are its fields:
	///   Name DataType [default=v] [unit=UnitIndex] [format=Formatter] [length=TextLength] [members=Name:value,...] [ref=ElementType] [engines=Engine,...] : ElementType ...
	///   (engines: the numerical engines whose runs show the field)
	///   system Name DataType [options]   (a field of the alternative itself)
	/// the lines indented under a result record type its result fields ("Name DataType [options] :
	/// ElementType ..."), those under a standard alternative type named again as "alternative Name"
	/// fields it gets beside its standard ones,
	/// the lines indented under a domain element type its own fields (in no alternative type, "Name DataType [options]"),
	/// the lines indented under a support element type its fields, and those under an engine its
	/// calculation options ("Name DataType [options]"). The lines indented one level deeper under a
	/// Collection field are the fields of each of its rows; a support type's or an engine's
	/// collection may hold collections of its own in the same way. Those under an Enumerated field ("Member notes...")
	/// give the notes of its members. A field without a default takes 0, false or "" (a
	/// reference or date none; a collection has no default).
	/// </summary>
	public static class DomainDataSetTypeSchema
	{
		/// <summary>
		/// Adds the types of the schema table embedded under resourceName in assembly to a new
		/// data set type. Must be called while the data source is in schema edit. A collection
		/// inside a support type's collection is added through supportElementFieldTypes (one inside
		/// an engine's collection through the calculation options' broker on its connection).
		/// </summary>
		public static void AddTypes(IDomainDataSetType domainDataSetType, Assembly assembly, string resourceName, ISupportElementFieldTypeDataBroker supportElementFieldTypes)
		{
			object owner = null;
			// The engine that calculates the fields of the result record type being read.
			INumericalEngineType resultEngine = null;
			// A table read after another (a product's engine, then the types) keeps the main engine it set.
			bool hasMainEngine = !string.IsNullOrEmpty(domainDataSetType.GetMainNumericalEngineTypeName());
			// The collection field that the lines of each indent level add their fields to (level 1
			// adds to the owner type).
			IFieldType[] collections = new IFieldType[4];
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			using (StreamReader reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					{
						continue;
					}

					string[] parts = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					int level = (line.Length - line.TrimStart().Length) / 4;
					if (level > 1 && collections[level - 1] != null && collections[level - 1].FieldDataType() == FieldDataType.Enumerated)
					{
						SetMemberNotes(collections[level - 1], parts[0], line.Trim().Substring(parts[0].Length).Trim());
						continue;
					}
					if (level > 0)
					{
						collections[level] = AddField(domainDataSetType, owner, level > 1 ? collections[level - 1] : null, supportElementFieldTypes, parts, resultEngine);
						continue;
					}

					switch (parts[0])
					{
						case "standard":
							domainDataSetType.AddStandardAlternativeType(parts[1]);
							break;
						case "element":
							IDomainElementType elementType = domainDataSetType.AddDomainElementType(parts[1],
								(DomainElementShapeType)Enum.Parse(typeof(DomainElementShapeType), parts[3]),
								parts.Length > 4 ? domainDataSetType.DomainElementType(parts[4]).Id : 0);
							((IElementTypeUpdatable)elementType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							// An element type's label (the name the load builder's layers go by) is its name too.
							elementType.Label = parts[1];
							owner = elementType;
							break;
						case "support":
							if (domainDataSetType.SupportElementTypeExists(parts[1]))
							{
								// A support element type named again (further down the table) is reopened, as an
								// engine is: the fields under it are added to it.
								owner = domainDataSetType.SupportElementType(parts[1]);
								break;
							}
							ISupportElementType supportElementType = domainDataSetType.AddSupportElementType(parts[1]);
							((IElementTypeUpdatable)supportElementType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							owner = domainDataSetType.SupportElementType(parts[1]);
							break;
						case "engine":
							// An engine named again (further down the table) is reopened, as a standard alternative type is:
							// its subs and the calculation options under it are added to it.
							INumericalEngineType engineType = domainDataSetType.NumericalEngineTypeExists(parts[1])
								? domainDataSetType.NumericalEngineType(parts[1]) : domainDataSetType.AddNumericalEngineType(parts[1]);
							engineType.Label = parts[1];
							for (int i = 2; i < parts.Length; i++)
							{
								if (parts[i].StartsWith("assembly="))
								{
									engineType.CalculationAssemblyName = parts[i].Substring("assembly=".Length);
								}
								else if (parts[i].StartsWith("class="))
								{
									engineType.CalculationClassName = parts[i].Substring("class=".Length);
								}
								else if (parts[i].StartsWith("subs="))
								{
									string[] names = parts[i].Substring("subs=".Length).Split(',');
									INumericalEngineType[] subs = new INumericalEngineType[names.Length];
									for (int n = 0; n < names.Length; n++)
									{
										// A sub engine that the table declares nowhere else is added here (it is not the main one).
										if (!domainDataSetType.NumericalEngineTypeExists(names[n]))
										{
											domainDataSetType.AddNumericalEngineType(names[n]).Label = names[n];
										}
										subs[n] = domainDataSetType.NumericalEngineType(names[n]);
									}
									engineType.MakeComposite(subs, subs[0]);
								}
							}
							if (!hasMainEngine)
							{
								domainDataSetType.SetMainNumericalEngineTypeName(parts[1]);
								hasMainEngine = true;
							}
							owner = engineType;
							break;
						case "dataset":
							// A field of the data set itself (one value per data set).
							AddField(domainDataSetType, domainDataSetType, null, supportElementFieldTypes, parts, null);
							break;
						case "alternative":
							if (domainDataSetType.AlternativeTypeExists(parts[1]))
							{
								// A standard alternative type, named again for the fields it gets beside its standard ones.
								owner = domainDataSetType.AlternativeType(parts[1]);
								break;
							}
							IAlternativeType alternativeType = domainDataSetType.AddAlternativeType(parts[1]);
							((IElementTypeUpdatable)alternativeType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							owner = domainDataSetType.AlternativeType(parts[1]);
							// Like a field's, an alternative type's and an engine's label (shown in the scenario comparison's tree) is its name.
							((IAlternativeType)owner).Label = parts[1];
							break;
						case "result":
							// A result record type there already (the data set's scenario results, HmiScenarioResultRecord)
							// is reopened, as an engine is: the fields under it are added to it.
							IResultRecordType resultRecordType = domainDataSetType.ResultRecordTypeExists(parts[1])
								? domainDataSetType.ResultRecordType(parts[1]) : domainDataSetType.AddResultRecordType(parts[1]);
							resultRecordType.Label = parts[1];
							resultEngine = domainDataSetType.NumericalEngineType(parts[2]);
							owner = resultRecordType;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Of an alternative type, "Name DataType [options] : ElementType ..." adds a field of the
		/// element types and "system Name DataType [options]" a field of the alternative type
		/// itself; of a support element type, an engine or (where collection is given) a
		/// collection field, "Name DataType [options]" adds its field.
		/// </summary>
		private static IFieldType AddField(IDomainDataSetType domainDataSetType, object owner, IFieldType collection,
			ISupportElementFieldTypeDataBroker supportElementFieldTypes, string[] parts, INumericalEngineType resultEngine)
		{
			bool isSystem = parts[0] == "system" || parts[0] == "dataset";
			int first = isSystem ? 1 : 0;
			FieldDataType dataType = (FieldDataType)Enum.Parse(typeof(FieldDataType), parts[first + 1]);

			IFieldType fieldType;
			if (collection != null)
			{
				// A field type adds no collection to its own collection; the support type's field
				// type broker stores one, and for an engine's calculation options the broker of
				// the calculation options' field types (on the same data connection).
				fieldType = dataType != FieldDataType.Collection
					? collection.AddCollectionFieldType(parts[first], dataType)
					: owner is INumericalEngineType
					? collection.CollectionFieldType(supportElementFieldTypes.Connection.ModelingElementFieldTypeDataBroker(ModelingElementType.CalculationOptions)
						.AddFieldTypeForCollection(parts[first], ModelingElementType.CalculationOptions, ((INumericalEngineType)owner).Id, dataType, collection.Id))
					: collection.CollectionFieldType(supportElementFieldTypes.AddFieldTypeForCollection(parts[first], ((ISupportElementType)owner).Id, dataType, collection.Id));
			}
			else if (owner is IAlternativeType)
			{
				fieldType = isSystem
					? ((IAlternativeType)owner).AddSystemRecordFieldType(parts[first], dataType)
					: ((IAlternativeType)owner).AddFieldType(parts[first], dataType);
			}
			else if (owner is IResultRecordType)
			{
				// A field the reopened record type holds already (given to another engine above) is given to this engine too.
				fieldType = ((IResultRecordType)owner).FieldTypeExists(parts[first])
					? ((IResultRecordType)owner).FieldType(parts[first]) : ((IResultRecordType)owner).AddFieldType(parts[first], dataType);
				resultEngine.AddResultFieldType(fieldType.Id);
			}
			else if (owner is IDomainDataSetType)
			{
				fieldType = ((IDomainDataSetType)owner).AddFieldType(parts[first], dataType);
			}
			else if (owner is ISupportElementType)
			{
				fieldType = ((ISupportElementType)owner).AddFieldType(parts[first], dataType);
			}
			else if (owner is IDomainElementType)
			{
				// A field of the element type itself, in no alternative (as an LID's parent catchment).
				fieldType = ((IDomainElementType)owner).AddFieldType(parts[first], dataType);
			}
			else
			{
				fieldType = ((INumericalEngineType)owner).AddCalculationOptionsFieldType(parts[first], dataType);
			}
			// A field's label (the text key that edits are logged and shown under) is its name.
			fieldType.Label = parts[first];

			// A Text field's values are cut to its length when set through a field definition: one
			// that names no length takes 255 characters.
			if (dataType == FieldDataType.Text)
			{
				fieldType.TextLength(255);
			}

			string defaultValue = null;
			int i = first + 2;
			for (; i < parts.Length && parts[i] != ":"; i++)
			{
				string option = parts[i];
				if (option == "timevariant")
				{
					// A result field with one value per time step (its engine's result field type).
					((IResultFieldType)fieldType).IsTimeVariant = true;
				}
				else if (option.StartsWith("default="))
				{
					defaultValue = option.Substring("default=".Length);
				}
				else if (option.StartsWith("length="))
				{
					// The length a Text field is cut to when edited.
					fieldType.TextLength(int.Parse(option.Substring("length=".Length), CultureInfo.InvariantCulture));
				}
				else if (option.StartsWith("unit="))
				{
					fieldType.StorageUnit((UnitConversionManager.UnitIndex)Enum.Parse(typeof(UnitConversionManager.UnitIndex), option.Substring("unit=".Length)));
				}
				else if (option.StartsWith("format="))
				{
					// The numeric formatter (by name) that a number is shown with, added to the
					// data set type when it is not there yet.
					string name = option.Substring("format=".Length);
					if (!domainDataSetType.NumericFormatters().Contains(name))
					{
						domainDataSetType.AddNumericFormatter(name);
					}
					fieldType.NumericFormatterName = name;
				}
				else if (option.StartsWith("ref="))
				{
					string name = option.Substring("ref=".Length);
					fieldType.SetReferenceElementType(domainDataSetType.DomainElementTypeExists(name)
						? domainDataSetType.DomainElementType(name)
						: domainDataSetType.SupportElementType(name));
				}
				else if (option.StartsWith("engines="))
				{
					((IFieldTypeUI)fieldType).SetFilteringByNumericalEngineType(option.Substring("engines=".Length).Split(','));
				}
				else if (option.StartsWith("members="))
				{
					string[] members = option.Substring("members=".Length).Split(',');
					string[] names = new string[members.Length];
					int[] values = new int[members.Length];
					for (int m = 0; m < members.Length; m++)
					{
						names[m] = members[m].Split(':')[0];
						values[m] = int.Parse(members[m].Split(':')[1], CultureInfo.InvariantCulture);
					}
					fieldType.SetEnumeratedTypeMembers(names, values);
				}
			}
			if (dataType != FieldDataType.Collection && !(owner is IResultRecordType))
			{
				fieldType.DefaultValue(DefaultValue(dataType, defaultValue));
			}

			for (i++; i < parts.Length; i++)
			{
				if (owner is IResultRecordType)
					domainDataSetType.DomainElementType(parts[i]).AddResultFieldType(fieldType.Id);
				else
					domainDataSetType.DomainElementType(parts[i]).AddFieldType(fieldType.Id);
			}
			return fieldType;
		}

		private static void SetMemberNotes(IFieldType enumeratedFieldType, string memberName, string notes)
		{
			foreach (IEnumeratedTypeMember member in enumeratedFieldType.GetEnumeratedTypeMembers())
			{
				if (member.Name == memberName)
				{
					member.Notes = notes;
				}
			}
		}

		private static object DefaultValue(FieldDataType dataType, string value)
		{
			switch (dataType)
			{
				case FieldDataType.Real:
					return value == null ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
				case FieldDataType.Integer:
				case FieldDataType.Enumerated:
					return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
				case FieldDataType.Boolean:
					return value == null ? false : bool.Parse(value);
				case FieldDataType.Referenced:
					return null;
				case FieldDataType.DateTime:
					// A date has none unless the table gives one (217's performance study reads its dates unguarded).
					return value == null ? null : DateTime.Parse(value, CultureInfo.InvariantCulture);
				default:
					return value == null ? string.Empty : value;
			}
		}
	}
}
