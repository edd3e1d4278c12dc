/*
 * Imports engineering library records from a data source. It reads each field's value from the
 * source or from a constant, transforms it, and writes it to the element's assigned ID. It also
 * picks a numbered file name for a new library that does not clash with an existing file.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Support.Support;
using HE = Syrofen.Support.Support.Hmi2dReturnCode;
using Syrofen.Framework;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Guid = System.Guid;

namespace Syrofen.Domain.DataExchange
{
	public partial class EngineeringLibraryImporter : DataExchangeBase
	{
		private HmiProductBeta m_product;
		private string m_targetPath;
		private IEngineeringLibrary m_currentEngineeringLibrary = null;

		public EngineeringLibraryImporter(IImporterDataSource importerDataSource, NumericPresentationManager numericPresentationManager, HmiProductBeta product, string targetPath)
			: base(importerDataSource, null, numericPresentationManager)
		{
			m_product = product;
			m_targetPath = targetPath;
			SetReflectionAssembly(importerDataSource.GetType().Assembly);
		}

		public IEngineeringLibrary CurrentEngineeringLibrary
		{
			get { return m_currentEngineeringLibrary; }
		}

		protected IEngineeringLibraryDataSource EngineeringLibraryDataSource
		{
			get { return (IEngineeringLibraryDataSource) ImporterDataSource; }
		}

		/// <summary>
		/// The value is parsed from the "sourceconstantvalue" attribute into the field's data type
		/// when that attribute is present; otherwise it is read from the data source. It is always
		/// transformed but written only when "readonly" is absent. Enum fields, and double fields
		/// with "enummembers", then import their sub-fields keyed by the source value, or by the
		/// transformed value when "usetargetvalueinenummap" is set.
		/// </summary>
		private void ImportValue(int engineeringLibraryId, int elementId, int assignedId, IEditField field, FieldCollection fields, IDictionary fieldAttributes, IDataTransformation trans)
		{
			object value;

			if (fieldAttributes.Contains("sourceconstantvalue")) {
				value = TypeLibrary.NewFromString(field.FieldDataType, (string) fieldAttributes["sourceconstantvalue"]);
			} else {
				value = ((IEngineeringLibraryDataSource) ImporterDataSource).GetEngineeringLibraryFieldValueFor(engineeringLibraryId, elementId, fieldAttributes);
			}

			object transformedValue = trans.TransformValue(new DataTransformationContext(elementId, assignedId), value);

			if (!fieldAttributes.Contains("readonly")) {
				field.SetValue(assignedId, transformedValue);
			}

			if (field.FieldDataType == FieldDataType.HeEnum || (field.FieldDataType == FieldDataType.HeDouble && fieldAttributes.Contains("enummembers"))) {
				if (fieldAttributes.Contains("usetargetvalueinenummap")) {
					value = transformedValue;
				}
				ImportSubEnumeratedFields(engineeringLibraryId, elementId, assignedId, value, fieldAttributes, fields);
			}
		}
	
		/// <summary>
		/// Appends 1, 2 and so on, plus ".xml", to a base name until no file with that name exists.
		/// With no template, the base is the library type in the target path (Type1.xml,
		/// Type2.xml). With a template, the base is the template's path without its extension, so
		/// lib.xml gives lib1.xml.
		/// </summary>
		private string ComputeNewLibraryFileName(string engineeringLibraryType, string templateFileName)
		{
			string newFileName;

			int assignedIndex = 0;
			do {
				// templateFileName may be null when there will be no template
				if (templateFileName == null) {
					++assignedIndex;
					newFileName = Path.Combine(m_targetPath, engineeringLibraryType + assignedIndex);
				} else {
					newFileName = Path.Combine(Path.GetDirectoryName(templateFileName), Path.GetFileNameWithoutExtension(templateFileName));
					++assignedIndex;
					newFileName += assignedIndex;
				}

				newFileName += ".xml";
			} while (File.Exists(newFileName));

			return newFileName;
		}
	}
}
