using System;
using System.Globalization;
using System.IO;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The types of a storm-sewer data set, as the table StormSewerSchema.txt (embedded beside this
	/// class) lists them: the standard geometry and topology types, the element, support, engine
	/// and alternative types with their ids, and the fields of each alternative, support and
	/// engine type. The pond data set (133) is read from a table of the same form.
	/// </summary>
	public static class StormSewerSchema
	{
		private const string ResourceName = "Syrofen.Domain.StormSewer.StormSewerSchema.txt";

		/// <summary>
		/// Adds the types to a new data set type. Must be called while the data source is in
		/// schema edit.
		/// </summary>
		public static void AddTypes(IDomainDataSetType domainDataSetType)
		{
			AddTypes(domainDataSetType, typeof(StormSewerSchema).Assembly.GetManifestResourceStream(ResourceName), null);
		}

		/// <summary>
		/// Adds the types that a table of this form lists to a new data set type; a collection
		/// inside a support type's collection is added through the support field type broker.
		/// </summary>
		public static void AddTypes(IDomainDataSetType domainDataSetType, Stream schema, ISupportElementFieldTypeDataBroker supportElementFieldTypes)
		{
			IAlternativeType alternativeType = null;
			ISupportElementType supportElementType = null;
			INumericalEngineType engineType = null;
			bool hasMainEngine = false;
			// The collection field that each indent level adds its fields to (level 1 adds to the type).
			IFieldType[] collections = new IFieldType[4];
			using (Stream stream = schema)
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
					if (char.IsWhiteSpace(line[0]))
					{
						int level = (line.Length - line.TrimStart().Length) / 4;
						collections[level] = AddField(domainDataSetType, alternativeType, supportElementType, engineType,
							level > 1 ? collections[level - 1] : null, supportElementFieldTypes, parts);
						continue;
					}

					alternativeType = null;
					supportElementType = null;
					engineType = null;

					switch (parts[0])
					{
						case "standard":
							domainDataSetType.AddStandardAlternativeType(parts[1]);
							break;
						case "element":
							IDomainElementType elementType = domainDataSetType.AddDomainElementType(parts[1],
								(DomainElementShapeType)Enum.Parse(typeof(DomainElementShapeType), parts[3]));
							((IElementTypeUpdatable)elementType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							break;
						case "support":
							supportElementType = domainDataSetType.AddSupportElementType(parts[1]);
							((IElementTypeUpdatable)supportElementType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							supportElementType = domainDataSetType.SupportElementType(parts[1]);
							break;
						case "engine":
							engineType = domainDataSetType.AddNumericalEngineType(parts[1]);
							for (int i = 2; i < parts.Length; i++)
							{
								if (parts[i].StartsWith("assembly="))
									engineType.CalculationAssemblyName = parts[i].Substring("assembly=".Length);
								else if (parts[i].StartsWith("class="))
									engineType.CalculationClassName = parts[i].Substring("class=".Length);
							}
							if (!hasMainEngine)
							{
								domainDataSetType.SetMainNumericalEngineTypeName(parts[1]);
								hasMainEngine = true;
							}
							break;
						case "alternative":
							alternativeType = domainDataSetType.AddAlternativeType(parts[1]);
							((IElementTypeUpdatable)alternativeType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							alternativeType = domainDataSetType.AlternativeType(parts[1]);
							break;
					}
				}
			}
		}

		/// <summary>
		/// "Name DataType [options] : ElementType ..." adds a field of the element types;
		/// "system Name DataType [options]" a field of the alternative type itself. Under a support
		/// or engine type, "Name DataType [options]" adds a field of that type (an engine's are its
		/// calculation options), and under a Collection field, a field of the collection.
		/// </summary>
		private static IFieldType AddField(IDomainDataSetType domainDataSetType, IAlternativeType alternativeType,
			ISupportElementType supportElementType, INumericalEngineType engineType, IFieldType collection,
			ISupportElementFieldTypeDataBroker supportElementFieldTypes, string[] parts)
		{
			bool isSystem = parts[0] == "system";
			int first = isSystem ? 1 : 0;
			FieldDataType dataType = (FieldDataType)Enum.Parse(typeof(FieldDataType), parts[first + 1]);
			bool isCollection = dataType == FieldDataType.Collection;

			IFieldType fieldType;
			if (collection != null)
				// A field type adds no collection to its own collection; the broker stores one.
				fieldType = isCollection
					? collection.CollectionFieldType(supportElementFieldTypes.AddFieldTypeForCollection(parts[first], supportElementType.Id, dataType, collection.Id))
					: collection.AddCollectionFieldType(parts[first], dataType);
			else if (engineType != null)
				fieldType = engineType.AddCalculationOptionsFieldType(parts[first], dataType);
			else if (supportElementType != null)
				fieldType = isCollection
					? supportElementType.AddCollectionFieldType(parts[first], false)
					: supportElementType.AddFieldType(parts[first], dataType);
			else
				fieldType = isSystem
					? (IFieldType)alternativeType.AddSystemRecordFieldType(parts[first], dataType)
					: alternativeType.AddFieldType(parts[first], dataType);

			string defaultValue = null;
			int i = first + 2;
			for (; i < parts.Length && parts[i] != ":"; i++)
			{
				string option = parts[i];
				if (option.StartsWith("default="))
				{
					defaultValue = option.Substring("default=".Length);
				}
				else if (option.StartsWith("unit="))
				{
					fieldType.StorageUnit((UnitConversionManager.UnitIndex)Enum.Parse(typeof(UnitConversionManager.UnitIndex), option.Substring("unit=".Length)));
				}
				else if (option.StartsWith("ref="))
				{
					string name = option.Substring("ref=".Length);
					fieldType.SetReferenceElementType(domainDataSetType.DomainElementTypeExists(name)
						? (IElementType)domainDataSetType.DomainElementType(name)
						: domainDataSetType.SupportElementType(name));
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
			if (!isCollection)
			{
				fieldType.DefaultValue(DefaultValue(dataType, defaultValue));
			}

			for (i++; i < parts.Length; i++)
			{
				domainDataSetType.DomainElementType(parts[i]).AddFieldType(fieldType.Id);
			}
			return fieldType;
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
				default:
					return value == null ? string.Empty : value;
			}
		}
	}
}
