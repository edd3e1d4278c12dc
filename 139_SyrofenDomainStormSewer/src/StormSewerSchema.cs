using System;
using System.Globalization;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The types of a storm-sewer data set, as the table StormSewerSchema.txt (embedded beside this
	/// class) lists them: the standard geometry and topology types, the element, support, engine
	/// and alternative types with their ids, and the fields of each alternative type.
	/// </summary>
	internal static class StormSewerSchema
	{
		private const string ResourceName = "Syrofen.Domain.StormSewer.StormSewerSchema.txt";

		/// <summary>
		/// Adds the types to a new data set type. Must be called while the data source is in
		/// schema edit.
		/// </summary>
		public static void AddTypes(IDomainDataSetType domainDataSetType)
		{
			IAlternativeType alternativeType = null;
			using (Stream stream = typeof(StormSewerSchema).Assembly.GetManifestResourceStream(ResourceName))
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
						AddField(domainDataSetType, alternativeType, parts);
						continue;
					}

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
							ISupportElementType supportElementType = domainDataSetType.AddSupportElementType(parts[1]);
							((IElementTypeUpdatable)supportElementType).SetId(int.Parse(parts[2], CultureInfo.InvariantCulture));
							break;
						case "engine":
							domainDataSetType.AddNumericalEngineType(parts[1]);
							domainDataSetType.SetMainNumericalEngineTypeName(parts[1]);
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
		/// "system Name DataType [options]" a field of the alternative type itself.
		/// </summary>
		private static void AddField(IDomainDataSetType domainDataSetType, IAlternativeType alternativeType, string[] parts)
		{
			bool isSystem = parts[0] == "system";
			int first = isSystem ? 1 : 0;
			FieldDataType dataType = (FieldDataType)Enum.Parse(typeof(FieldDataType), parts[first + 1]);

			IFieldType fieldType = isSystem
				? (IFieldType)alternativeType.AddSystemRecordFieldType(parts[first], dataType)
				: alternativeType.AddFieldType(parts[first], dataType);
			// A field's label (the text key that edits are logged and shown under) is its name.
			fieldType.Label = parts[first];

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
			fieldType.DefaultValue(DefaultValue(dataType, defaultValue));

			for (i++; i < parts.Length; i++)
			{
				domainDataSetType.DomainElementType(parts[i]).AddFieldType(fieldType.Id);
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
				default:
					return value == null ? string.Empty : value;
			}
		}
	}
}
