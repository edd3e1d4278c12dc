using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This class manages the ECE expression behavior for domain fields.
	/// </summary>
	public static class ECEObjectsLibrary
	{
		#region ECEFieldDescriptor Class

		public class ECEFieldDescriptor
		{
			private string _name;
			private FieldDataType _dataType;
			private UnitConversionManager.UnitIndex _unit;

			public ECEFieldDescriptor(string name, FieldDataType dataType, UnitConversionManager.UnitIndex unit)
			{
				_name = name;
				_dataType = dataType;
				_unit = unit;
			}

			public string Name
			{
				get { return _name; }
			}

			public FieldDataType DataType
			{
				get { return _dataType; }
			}

			public UnitConversionManager.UnitIndex Unit
			{
				get { return _unit; }
			}
		}

		#endregion

		#region Public Members

		public readonly static string ECPropertyResultName = "HMIECEResult";
		public readonly static string ECExtendedKeyName = "HMIField";

		public delegate IField GetFieldFromECEDescriptorDelegate(string descriptor, object context);

		public static IECInstance ParseExpression(string expression, GetFieldFromECEDescriptorDelegate fieldDelegate, object fieldContext, ref IDictionary<string, IField> ecPropertyNameToFieldMap)
		{
			// This method converts an expression such as:
			//		[Pond Volume] + [Outlet Structure;Rise ii]
			// into a valid ECE expression.

			ECClass ecClass = new ECClass("ECClass");

			StringBuilder eceExpression = new StringBuilder(expression.Length);

			// Parse the string iteratively
			int lastIndex = 0;
			int unitIndex = 0;

			/// Stores the field name referenced in the local scope by it's field descriptor 
			Dictionary<string, IField> localFields = new Dictionary<string, IField>(1);

			/// Stores the descriptor it's corresponding ECProperty. Use localFieldNameMap[descriptor] == ecProperty
			/// to lookup a descriptor's ECProperty name for a particular context.
			Dictionary<string, string> localFieldToECPropertyMap = new Dictionary<string, string>(1);

			while (true)
			{
				int currentIndex = expression.IndexOf(FieldNamePrefix, lastIndex);

				// IndexOf returns -1 when no prefix remains, and -1 is always below lastIndex,
				// which is never negative. When a prefix is found it is always at or after
				// lastIndex.
				if (currentIndex < lastIndex)
				{
					if (lastIndex >= expression.Length)
					{
						// We're done looking for field descriptors
						break;
					}

					// No more field names left to convert
					eceExpression.Append(expression.Substring(lastIndex));
					break;
				}
				else if (currentIndex > lastIndex)
				{
					// Add the range of characters before the field name (can't have a field name starting at zero, but this still works because lastIndex is initially zero and we've run this check
					eceExpression.Append(expression.Substring(lastIndex, currentIndex - lastIndex));
				}

				// Can't be == because we could have two adjacent field names
				int closingBracketIndex = expression.IndexOf(FieldNameSuffix, currentIndex + FieldNamePrefix.Length);
				if (closingBracketIndex == -1)
				{
					throw new ApplicationException(TextManager.Current["hdm.error.ECESyntaxError", expression]);
				}

				// Scanning resumes just past the closing bracket, so two adjacent references such
				// as "[A][B]" are both found.
				lastIndex = closingBracketIndex + FieldNameSuffix.Length;

				string fullFieldDescriptor = expression.Substring(currentIndex + FieldNamePrefix.Length, closingBracketIndex - currentIndex - FieldNamePrefix.Length);

				// Now that we have the field descriptor, we need to get the field's name (and units if appropriate)
				IField thisField = fieldDelegate.Invoke(fullFieldDescriptor, fieldContext);

				IField existingLocalField;
				// Fields are keyed by name, so each field gets one property no matter how often it
				// is referenced. Every reference to it must then use the same working unit.
				if (localFields.TryGetValue(thisField.Name, out existingLocalField))
				{
					// Make sure the conversion unit is the same, if we're referencing an IUnitizedField
					if (thisField is IUnitizedField && ((IUnitizedField)thisField).WorkingUnitIndex != ((IUnitizedField)existingLocalField).WorkingUnitIndex)
					{
						throw new ApplicationException(TextManager.Current["hdm.error.ECEDifferentUnitsForSameField", thisField.Name]);
					}

					eceExpression.Append(localFieldToECPropertyMap[thisField.Name]);
				}
				else
				{
					localFields.Add(thisField.Name, thisField);

					// Property names follow the order in which fields first appear: "[A] + [B] -
					// [A]" becomes "P0 + P1 - P0". The caller's map gets one entry per new
					// property, so a map that already holds "P0" makes Add throw.
					string ecPropertyName = "P" + unitIndex.ToString(CultureInfo.InvariantCulture);
					++unitIndex;

					IECProperty ecProperty = new ECProperty(ecPropertyName, GetECTypeFor(thisField.FieldDataType));
					ecClass.Add(ecProperty);
					ecPropertyNameToFieldMap.Add(ecPropertyName, thisField);

					eceExpression.Append(ecPropertyName);

					localFieldToECPropertyMap.Add(thisField.Name, ecPropertyName);
				}
			}

			// The result is declared as a string; GetResultValue parses its text back into the
			// result field's type.
			IECProperty ecProp = new ECProperty(ECPropertyResultName, ECObjects.StringType);
			ecClass.Add(ecProp);

			CalculatedECPropertySpecification calcSpec = new CalculatedECPropertySpecification(eceExpression.ToString(), null, null, GetDefaultECESymbolSet());
			calcSpec.ApplyTo(ecProp);

			IECInstance ecInstance = ecClass.CreateInstance();
			// Each call builds a new class and instance, so every parsed expression gets its own
			// instance id.
			ecInstance.InstanceId = Guid.NewGuid().ToString();
			return ecInstance;
		}
		#endregion

		#region Utility Methods

		/// <summary>
		/// Store a value for a field in an IECInstance.
		/// </summary>
		/// <param name="ecInstance">the IECInstance to modify.</param>
		/// <param name="propertyName">the name of the property to modify.</param>
		/// <param name="field">the field that the IECInstance represents</param>
		/// <param name="value">the value to assign to the property.</param>
		public static void AssignECProperty(IECInstance ecInstance, string propertyName, IField field, object value)
		{
			// Even though doubles and ints are 'string' types in ECE, they should be assigned as the
			// appropriate native type to avoid complications in ECE conversion.
			switch (field.FieldDataType)
			{
				case FieldDataType.Real:
					// Any value that is not a boxed double, null included, is stored as NaN.
					double doubleValue = value is double ? (double)value : double.NaN;
					ecInstance[propertyName].DoubleValue = doubleValue;
					break;
				case FieldDataType.Enumerated:
				case FieldDataType.Integer:
					// An ECE enum is just an int
					int intValue = value is int ? (int)value : (int)((IDomainField)field).FieldType.DefaultValue();
					ecInstance[propertyName].IntValue = intValue;
					break;
				default:
					string stringValue = null;
					if (value != null)
						stringValue = value.ToString();
					ecInstance[propertyName].StringValue = stringValue;
					break;
			}
		}

		/// <summary>
		/// Retrieve a value for a field from an IECInstance.
		/// </summary>
		/// <param name="ecInstance">the IECInstance to read.</param>
		/// <param name="resultField">the field that the IECInstance represents.</param>
		/// <returns>the result value.</returns>
		public static object GetResultValue(IECInstance ecInstance, IField resultField)
		{
			// Get the propertyn value from the ECInstance
			IECPropertyValue prop = ecInstance[ECPropertyResultName];

			// Format it based on the field type
			switch (resultField.FieldDataType)
			{
				case FieldDataType.Real:
					double doubleValue;
					// The text is parsed using the current culture, so the decimal separator
					// follows the user's locale. A null or unparseable result becomes NaN.
					return prop.IsNull || !double.TryParse(prop.StringValue, NumberStyles.Any, CultureInfo.CurrentCulture, out doubleValue) ? double.NaN : doubleValue;
				case FieldDataType.Enumerated:
				case FieldDataType.Integer:
				case FieldDataType.Referenced:
					return prop.IntValue;
                case FieldDataType.Boolean:
                    bool boolValue;
                    if (!bool.TryParse(prop.StringValue, out boolValue))
                    {
                        // Text that is not "True" or "False" (case-insensitive) gives the field
                        // type's default rather than false.
                        return ((IDomainField)resultField).FieldType.DefaultValue();
                    }
			        return boolValue;
				case FieldDataType.DateTime:
                    DateTime dateTimeValue;
                    if (!DateTime.TryParse(prop.StringValue, out dateTimeValue))
                    {
                        return ((IDomainField)resultField).FieldType.DefaultValue();
                    }
					return dateTimeValue;
				case FieldDataType.Text:
				case FieldDataType.LongText:
					return prop.StringValue;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// String array of expected symbol sets that the IECEvaluator will recognize.
		/// </summary>
		public static string[] GetDefaultECESymbolSet()
		{
			return new string[] { "System.Math", "System.String", "System.Environment", "System.Path" };
		}

		/// <summary>
		/// Returns the ECType corresponding to a particular field data type.
		/// </summary>
		/// <param name="fieldDataType"></param>
		/// <returns></returns>
		public static IECType GetECTypeFor(FieldDataType fieldDataType)
		{
			switch (fieldDataType)
			{
				case FieldDataType.Real:
					return ECObjects.DoubleType;
				case FieldDataType.DateTime:
					return ECObjects.DateTimeType;
                case FieldDataType.Boolean:
                    return ECObjects.BooleanType;
				case FieldDataType.Enumerated:
				case FieldDataType.Integer:
				case FieldDataType.Referenced:
					return ECObjects.IntegerType;
				case FieldDataType.Text:
				case FieldDataType.LongText:
					return ECObjects.StringType;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Factory-method to build a unit from a unit name using reflection
		/// </summary>
		public static Unit ParseUnitInfo(string unitName)
		{
			Type unitType = typeof(Unit);
			PropertyInfo pi = unitType.GetProperty(unitName, BindingFlags.Public | BindingFlags.Static);
			if (pi == null)
			{
                throw new ApplicationException(TextManager.Current["hdm.error.ECEUnknownUnit", unitName]);
			}

			// Only public static properties of Unit are found, and the name must match exactly,
			// since no IgnoreCase flag is passed.
			return ((Unit)pi.GetGetMethod().Invoke(null, null));
		}

		#endregion

        #region Expression Validation

        public static FieldCollection GetDependencyFields(string expression, IDomainDataSet domainDataSet, int domainElementTypeID)
        {
            string tmpErrorMessage;
            // An invalid expression throws here, so the loop below can assume every bracket pair
            // closes and every name exists in the data set.
            if (!ValidateExpression(expression, domainDataSet, domainElementTypeID, new List<ECEFieldDescriptor>(0), out tmpErrorMessage))
            {
                throw new ApplicationException(TextManager.Current["hdm.error.InvalidExpression", tmpErrorMessage]);
            }

            int lastIndex = 0;
            IDomainElementManager manager = domainDataSet.DomainElementManager(domainElementTypeID);
            FieldCollection dataSetFields = manager.SupportedFields();
            dataSetFields.AddRange(manager.SupportedResultFields());

            Dictionary<string, List<IField>> fieldNameToDataSetField = new Dictionary<string, List<IField>>(dataSetFields.Count);

            // Build a quick lookup table
            foreach (IField field in dataSetFields)
            {
                List<IField> fieldsWithName;
                if (!fieldNameToDataSetField.TryGetValue(field.Name, out fieldsWithName))
                {
                    fieldsWithName = new List<IField>(1);
                    fieldNameToDataSetField.Add(field.Name, fieldsWithName);
                }
                fieldsWithName.Add(field);
            }

            FieldCollection dependencyFields = new FieldCollection(0);

            while (true)
            {
                // Find field names with syntax [field_name]
                int currentIndex = expression.IndexOf(FieldNamePrefix, lastIndex);
                if (currentIndex < lastIndex)
                {
                    break;
                }
                // Can't be == because we could have two adjacent field names
                int closingBracketIndex = expression.IndexOf(FieldNameSuffix, currentIndex + FieldNamePrefix.Length);
                // Validation above has already rejected an unclosed bracket, so
                // closingBracketIndex is never -1 here.
                lastIndex = closingBracketIndex + FieldNameSuffix.Length;

                string fullFieldDescriptor = expression.Substring(currentIndex + FieldNamePrefix.Length, closingBracketIndex - currentIndex - FieldNamePrefix.Length);

                // Strip units out of it temporarily, if they're there
                int semicolonIndex = fullFieldDescriptor.IndexOf(";");
                string fieldName = semicolonIndex > -1 ? fullFieldDescriptor.Substring(0, semicolonIndex) : fullFieldDescriptor;

                // Just grab the first matching field -- they should all be the same unit and data type, given the
                // logic in ValidateExpression().
                List<IField> fieldsWithMatchingName = fieldNameToDataSetField[fieldName];
                IField matchedField = fieldsWithMatchingName[0];

                // A field referenced more than once is added once per reference.
                dependencyFields.Add(matchedField);
            }

            return dependencyFields;
        }

        /// <summary>
        /// Tests to see if the expression can be parsed by the ECE Engine, returning a validation
        /// message.
        /// </summary>
		public static bool ValidateExpression(string expression, IDomainDataSet domainDataSet, int domainElementTypeID, IList<ECEFieldDescriptor> additionalFields, out string validationErrorMessage)
        {
	        return ValidateExpression(null, expression, domainDataSet, domainElementTypeID, additionalFields,
	                                  out validationErrorMessage);
        }

        public static bool ValidateExpression(ECEFieldDescriptor ownerField, string expression, IDomainDataSet domainDataSet, int domainElementTypeID, IList<ECEFieldDescriptor> additionalFields, out string validationErrorMessage)
        {
			validationErrorMessage = string.Empty;

			try
			{
                ECClass ecClass = new ECClass("ECClass");

                StringBuilder eceExpression = new StringBuilder(expression.Length);

                int lastIndex = 0;
                IDomainElementManager manager = domainDataSet.DomainElementManager(domainElementTypeID);
                FieldCollection dataSetFields = manager.SupportedFields();
                dataSetFields.AddRange(manager.SupportedResultFields());

                Dictionary<string, List<IField>> fieldNameToDataSetField = new Dictionary<string, List<IField>>(dataSetFields.Count);

                // Build a quick lookup table
                foreach (IField field in dataSetFields)
                {
                    List<IField> fieldsWithName;
                    if (!fieldNameToDataSetField.TryGetValue(field.Name, out fieldsWithName))
                    {
                        fieldsWithName = new List<IField>(1);
                        fieldNameToDataSetField.Add(field.Name, fieldsWithName);
                    }
                    fieldsWithName.Add(field);
                }

                int ecPropertyID = 0;

                Dictionary<string, UnitConversionManager.UnitIndex> dynamicFieldNameToUnitIndex = new Dictionary<string, UnitConversionManager.UnitIndex>(1);
                Dictionary<string, string> dynamicFieldToECPropertyMap = new Dictionary<string, string>(1);

                Dictionary<string, FieldDataType> ecPropertyNameToFieldDataType = new Dictionary<string, FieldDataType>(1);
                
                while (true)
                {
					int currentIndex = expression.IndexOf(FieldNamePrefix, lastIndex);

					if (currentIndex < lastIndex)
					{
						if (lastIndex >= expression.Length)
						{
							// We're done looking for field descriptors
							break;
						}

						// No more field names left to convert
						eceExpression.Append(expression.Substring(lastIndex));
						break;
					}
					else if (currentIndex > lastIndex)
					{
						// Add the range of characters before the field name (can't have a field name starting at zero, but this still works because lastIndex is initially zero and we've run this check
						eceExpression.Append(expression.Substring(lastIndex, currentIndex - lastIndex));
					}

					// Can't be == because we could have two adjacent field names
					int closingBracketIndex = expression.IndexOf(FieldNameSuffix, currentIndex + FieldNameSuffix.Length);
					if (closingBracketIndex == -1)
					{
						throw new ApplicationException(TextManager.Current["hdm.error.ECESyntaxError", expression]);
					}

					lastIndex = closingBracketIndex + FieldNameSuffix.Length;

					string fullFieldDescriptor = expression.Substring(currentIndex + FieldNamePrefix.Length, closingBracketIndex - currentIndex - FieldNamePrefix.Length);

					// Strip units out of it temporarily, if they're there
					int semicolonIndex = fullFieldDescriptor.IndexOf(";");
					string fieldName = semicolonIndex > -1 ? fullFieldDescriptor.Substring(0, semicolonIndex) : fullFieldDescriptor;

					// A unit after the semicolon is resolved by name through ParseUnitInfo, so an
					// unknown unit name throws and is reported as a validation message; with no
					// semicolon the reference carries NoUnitIndex.
					UnitConversionManager.UnitIndex conversionUnitIndex = semicolonIndex > -1 ? UnitConversionManager.Current.UnitIndexFor(ParseUnitInfo(fullFieldDescriptor.Substring(semicolonIndex+1).Trim())) : UnitConversionManager.UnitIndex.None;

                    FieldDataType fieldDataType = FieldDataType.LongText;

                    // Try to obtain the field
					List<IField> fieldsWithMatchingName;
					if (!fieldNameToDataSetField.TryGetValue(fieldName, out fieldsWithMatchingName))
					{
						bool bFound = false;
						// Hard-coded field may be added, so check the explicitly passed field name and unit
						foreach (ECEFieldDescriptor field in additionalFields)
						{
							// Additional fields are matched on the full descriptor, unit text
							// included, while data-set fields are matched on the name before the
							// semicolon. If several additional fields match, the last one wins.
							if (fullFieldDescriptor == field.Name)
							{
								fieldDataType = field.DataType;
								conversionUnitIndex = field.Unit;
								bFound = true;
							}
						}
						if (!bFound)
						{
							throw new ApplicationException(TextManager.Current["hdm.error.ECEFieldNameNotFound", fullFieldDescriptor]);
						}
					}
					else
					{
						// Only the first field with this name is checked; GetDependencyFields
						// relies on this same first entry.
						IField matchedField = fieldsWithMatchingName[0];
                        fieldDataType = matchedField.FieldDataType;
						if (matchedField is IUnitizedField)
						{
							Unit matchedUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField) matchedField).StorageUnitIndex);
							Unit conversionUnit = UnitConversionManager.Current.UnitAt(conversionUnitIndex);

							// Only the dimension is compared, so any unit of the same dimension as
							// the storage unit is accepted. A reference with no unit is compared
							// using the unit at NoUnitIndex.
							if (matchedUnit.Dimension != conversionUnit.Dimension)
							{
								throw new ApplicationException(TextManager.Current["hdm.error.ECEInconsistentUnitForField",
								                                                   fieldName]);
							}
						}
					}

                    // Self-reference is checked on the name before the semicolon, so "[Owner;ft]"
                    // is rejected just as "[Owner]" is. With no owner field this check and the
                    // result-type check below are skipped.
                    if (ownerField != null && fieldName == ownerField.Name)
                    {
                        throw new ApplicationException(TextManager.Current["hdm.error.ECERecursionInFormulaNotSupported"]);
                    }

					// Make sure the conversion unit is the same, if we're referencing an IUnitizedField
					UnitConversionManager.UnitIndex existingUnitIndex;
					if (dynamicFieldNameToUnitIndex.TryGetValue(fieldName, out existingUnitIndex))
					{
						// A later reference without a unit is accepted alongside an earlier one
						// with a unit, but two different explicit units for the same field are
						// rejected. The first reference fixes the unit that is stored.
						if (conversionUnitIndex != UnitConversionManager.UnitIndex.None && existingUnitIndex != conversionUnitIndex)
						{
							throw new ApplicationException(TextManager.Current["hdm.error.ECEDifferentUnitsForSameField", fieldName]);
						}

						// Properties are reached through the "TestInstance" list symbol added to
						// the context below, so this prefix must match that symbol name.
						eceExpression.Append("TestInstance." + dynamicFieldToECPropertyMap[fieldName]);
					}
					else
					{
						dynamicFieldNameToUnitIndex.Add(fieldName, conversionUnitIndex);

						// Property names are numbered in order of first appearance: "[A] + [B] *
						// [A]" becomes "TestInstance.P0 + TestInstance.P1 * TestInstance.P0".
						string ecPropertyName = "P" + ecPropertyID.ToString(CultureInfo.InvariantCulture);
						++ecPropertyID;

						IECProperty ecProp = new ECProperty(ecPropertyName, GetECTypeFor(fieldDataType));
						ecClass.Add(ecProp);

						eceExpression.Append("TestInstance." + ecPropertyName);

						dynamicFieldToECPropertyMap.Add(fieldName, ecPropertyName);
						ecPropertyNameToFieldDataType.Add(ecPropertyName, fieldDataType);
					}
                }

                StringCollection expectedSymbolSets = new StringCollection();
                expectedSymbolSets.Add("System.Math");
                expectedSymbolSets.Add("System.Path");
                expectedSymbolSets.Add("System.String");
                expectedSymbolSets.Add("System.Environment");

                ECContext context = new ECContext(ECContext.Globals);
                ECGlobalSymbolProvider gsp = new ECGlobalSymbolProvider();
                gsp.PublishSymbols(ref context, null, expectedSymbolSets);

                IECInstance instance = ecClass.CreateInstance();
                instance.InstanceId = System.Guid.NewGuid().ToString();

                // Dummy values
                foreach (KeyValuePair<string, FieldDataType> pair in ecPropertyNameToFieldDataType)
                {
                    IECPropertyValue prop = instance[pair.Key];
                    AssignPropertyValueWithDefault(prop, pair.Value);
                }

                ECInstanceList testList = new ECInstanceList();
                testList.Add(instance);

                InstanceListSymbol symbol = new InstanceListSymbol("TestInstance", testList);
                context.AddSymbol(symbol);
                
                ECEvaluator evaluator = new ECEvaluator(context);

                // Any evaluation or type failure is rewrapped with the engine's message; the outer
                // catch turns it into a false return with that message.
                try
                {
                    ECEvaluationResult evalResult = evaluator.EvaluateValueExpression(eceExpression.ToString());
					// A null result skips the type check, so the expression still passes
					// validation.
					if (ownerField != null && evalResult != null && !IsCompatibleECType(evalResult.ExpressionECType, ownerField.DataType))
					{
						throw new ApplicationException(TextManager.Current["hdm.error.ECInvalidReturnDataType"]);
					}
                }
                catch (Exception exc)
                {
                    throw new ApplicationException(TextManager.Current["hdm.error.ECExpressionError", exc.Message], exc);
                }

                // Returning true means the expression parsed and evaluated against placeholder
                // values; it does not prove it evaluates without error for real values.
                return true;
			}
			catch (Exception exc)
			{
                validationErrorMessage = exc.Message;
				return false;
			}
        }

		private static bool IsCompatibleECType(IECType type, FieldDataType fieldDataType)
		{
			// Only primitive EC types with a native CLR type are considered compatible
			if (!(type is ECPrimitiveType))
			{
				return false;
			}

			Type nativeType = ((ECPrimitiveType) type).NativeCLRType;

			switch(fieldDataType)
			{
				case FieldDataType.Real:
					// Whole-number results are accepted for double fields, since they widen
					// without loss.
					return nativeType == typeof(double) || nativeType == typeof(float) || nativeType == typeof(int) || nativeType == typeof(long) || nativeType == typeof(short);
                case FieldDataType.Boolean:
                    // An integer result is accepted for a boolean field.
                    return nativeType == typeof(bool) || nativeType == typeof(int);
				case FieldDataType.Enumerated:
				case FieldDataType.Integer:
				case FieldDataType.Referenced:
					return nativeType == typeof(int) || nativeType == typeof(long) ||nativeType == typeof(short);
				case FieldDataType.Text:
				case FieldDataType.LongText:
					return nativeType == typeof(string);
				case FieldDataType.DateTime:
					return nativeType == typeof(DateTime);
				default:
					return false;
			}
		}

		private static void AssignPropertyValueWithDefault(IECPropertyValue propValue, FieldDataType dataType)
        {
			switch (dataType)
			{
				case FieldDataType.Real:
					// A double gets 1.0 rather than 0.0 so that dividing by the field during
					// validation does not divide by zero.
					propValue.DoubleValue = 1.0;
					break;
				case FieldDataType.Enumerated:
				case FieldDataType.Integer:
				case FieldDataType.Referenced:
					propValue.IntValue = 0;
					break;
				case FieldDataType.LongText:
				case FieldDataType.Text:
					propValue.StringValue = string.Empty;
					break;
				case FieldDataType.DateTime:
					propValue.NativeValue = DateTime.Now;
					break;
                case FieldDataType.Boolean:
                    // Booleans are written as text ("True"); this matches the bool.TryParse used
                    // when results are read back.
                    propValue.StringValue = true.ToString();
                    break;
				default:
					throw new ArgumentException();
			}
		}

        #endregion

        #region Private Members

        private static readonly string FieldNamePrefix = "[";
        private static readonly string FieldNameSuffix = "]";
		#endregion
    }
}
