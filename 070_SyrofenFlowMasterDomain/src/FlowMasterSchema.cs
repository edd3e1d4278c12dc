using System;
using System.Collections;
using System.Globalization;
using System.IO;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// The support element types of a FlowMaster data set, the folders and one type for each kind
	/// of worksheet, as the table FlowMasterSchema.txt (embedded beside this class) lists them. The
	/// id of each type is its FlowMasterSupportElementTypes value, which
	/// FlowMasterDomainDataSet.NewSupportElementManager switches on.
	/// </summary>
	internal static class FlowMasterSchema
	{
		private const string ResourceName = "Syrofen.FlowMaster.Domain.FlowMasterSchema.txt";
		private const string SharedWorksheetBlock = "Worksheet";

		/// <summary>
		/// Adds the folder and worksheet types with their fields to a new data set type. Must be
		/// called while the data source is in schema edit.
		/// </summary>
		public static void AddSupportElementTypes(IDomainDataSetType domainDataSetType)
		{
			IDictionary blocks = ReadBlocks();

			foreach (FlowMasterSupportElementTypes typeID in Enum.GetValues(typeof(FlowMasterSupportElementTypes)))
			{
				ISupportElementType supportElementType = domainDataSetType.AddSupportElementType(typeID.ToString());
				((IElementTypeUpdatable)supportElementType).SetId((int)typeID);
				supportElementType = domainDataSetType.SupportElementType((int)typeID);
				supportElementType.Label = EnumStringReference.Instance.GetReference(typeID);

				if (typeID != FlowMasterSupportElementTypes.Folder)
				{
					AddFields(supportElementType, (IList)blocks[SharedWorksheetBlock]);
				}
				AddFields(supportElementType, (IList)blocks[typeID.ToString()]);
			}
		}

		/// <summary>
		/// The field lines of each block of the table, by the block's name (the unindented line
		/// above them).
		/// </summary>
		private static IDictionary ReadBlocks()
		{
			IDictionary blocks = new Hashtable();
			IList current = null;
			using (Stream stream = typeof(FlowMasterSchema).Assembly.GetManifestResourceStream(ResourceName))
			using (StreamReader reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					{
						continue;
					}
					if (!char.IsWhiteSpace(line[0]))
					{
						current = new ArrayList();
						blocks[line.Trim()] = current;
					}
					else
					{
						current.Add(line);
					}
				}
			}
			return blocks;
		}

		/// <summary>
		/// A line indented by four is a field of the type, one indented by eight a column of the
		/// collection field above it: "Name DataType [default=value] [unit=UnitIndex]".
		/// </summary>
		private static void AddFields(ISupportElementType supportElementType, IList lines)
		{
			IFieldType collectionFieldType = null;
			foreach (string line in lines)
			{
				string[] parts = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				FieldDataType dataType = (FieldDataType)Enum.Parse(typeof(FieldDataType), parts[1]);
				bool isColumn = line.Length - line.TrimStart().Length > 4;

				IFieldType fieldType;
				if (isColumn)
				{
					fieldType = collectionFieldType.AddCollectionFieldType(parts[0], dataType);
				}
				else if (dataType == FieldDataType.Collection)
				{
					collectionFieldType = supportElementType.AddCollectionFieldType(parts[0], false);
					continue;
				}
				else
				{
					fieldType = supportElementType.AddFieldType(parts[0], dataType);
				}

				string defaultValue = null;
				for (int i = 2; i < parts.Length; i++)
				{
					if (parts[i].StartsWith("default="))
					{
						defaultValue = parts[i].Substring("default=".Length);
					}
					else if (parts[i].StartsWith("unit="))
					{
						fieldType.StorageUnit((UnitConversionManager.UnitIndex)Enum.Parse(typeof(UnitConversionManager.UnitIndex), parts[i].Substring("unit=".Length)));
					}
				}
				fieldType.DefaultValue(DefaultValue(dataType, defaultValue));
			}
		}

		private static object DefaultValue(FieldDataType dataType, string value)
		{
			switch (dataType)
			{
				case FieldDataType.Real:
					return value == null ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
				case FieldDataType.Integer:
					return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
				case FieldDataType.Boolean:
					return value == null ? false : bool.Parse(value);
				default:
					return value == null ? string.Empty : value;
			}
		}
	}
}
