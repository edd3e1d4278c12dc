/*
 * Splits a filter context collection into database fields and result fields, rewriting its
 * additional filter SQL when both that SQL and its string-to-field map are set. A character scan
 * collects tokens. Mapped tokens become back-quoted field names whose fields join the working
 * collection, and numbers compared with unitized fields become storage-unit fuzzy ranges. Label
 * literals become smart labels when enabled, and true/false become the connection's keywords.
 * Result and geometry fields then go to resultFields, the rest to dbFields, and missing
 * alternative ids are filled in.
 */
using System;
using System.Text;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;
namespace Syrofen.Domain.ModelingObjects
{
	public sealed class FilterContextLibrary
	{
		public static void InitializeFilterContextCollections
		(
			FilterContextCollection filterContextCollection,
			int resultSortFieldCount,
			IScenario scenario,
			out FilterContextCollection dbFields,
			out FilterContextCollection resultFields,
			out int resultFieldsInSQLCount
		)
		{
			// This working collection starts from the input and receives every field found in the
			// SQL; the two outputs are sized to the input count.
			FilterContextCollection tempUniqueFilterContextCollection = new FilterContextCollection(filterContextCollection);
			dbFields = new FilterContextCollection(filterContextCollection.Count);
			resultFields = new FilterContextCollection(filterContextCollection.Count);
			// Both outputs share the input's id filter and smart-label setting.
			dbFields.IdsToFilter = resultFields.IdsToFilter = filterContextCollection.IdsToFilter;
			dbFields.UseSmartLabels = resultFields.UseSmartLabels = filterContextCollection.UseSmartLabels;

			// With no scenario, or a data source that is not a DataSourceBase, connectionInfo
			// stays null and true/false tokens are left as written.
			IDataSource dataSource = scenario != null ? scenario.Manager.DomainDataSet.DomainDataSetManager.DataSource : null;
			IDataConnectionInfo connectionInfo = null;
			if (dataSource is DataSourceBase)
			{
				connectionInfo = ((DataSourceBase)dataSource).GetDataConnection() as IDataConnectionInfo;
			}

			// Counts distinct SQL-referenced fields that are read as results; this decides later
			// whether the RHMIModelingElement prefix is removed.
			resultFieldsInSQLCount = 0;

			if (filterContextCollection.AdditionalFilterStringToFieldsMap != null && filterContextCollection.AdditionalFilterSQL != null)
			{
				bool inAlternateComparisonString = false;
				bool inComparisonOperator = false;
				bool waitingForClosingParenthesis = false;
				bool isBoundWithParenthesis = false;
				bool isLikeExpression = false;
				StringBuilder potentialVirtualLabelBuilder = new StringBuilder();
				string openingParenthesisText = null;
				string closingParenthesisText = null;
				IField unitizedField = null;
				string comparisonOperator = null;
				StringBuilder alternateComparisonStringBuilder = null;
				StringBuilder filterSQLStringBuilder = new StringBuilder(filterContextCollection.AdditionalFilterSQL.Length);
				// Records field names already added, so a field mentioned several times in the SQL
				// is added to the collection only once.
				System.Collections.IDictionary usedFields = new System.Collections.Hashtable(filterContextCollection.AdditionalFilterStringToFieldsMap.Count);
				char[] possibleComparisonOperators = new char[] { '=', '<', '>' };

				// parse through the additional sql and find each alternate
				for (int sqlPosition = 0; sqlPosition <= filterContextCollection.AdditionalFilterSQL.Length; sqlPosition++)
				{
					// note that we only care about virtual labels here
					// for virtual labels generally:
					// . SmartLabel should be used instead of Label
					// . TABLE.ALTERNATE set by the manager should therefore be the actual physical table fields present on the connected datasource rather than the virtual alternates
					// . the fields for virtual labels ultimately need to be added to the filtercontextcollection list so they will be selected properly from the database.

					bool substitutionDataFound = false;

					// The loop runs one position past the end, with '\0' as the current character,
					// so a token still open at the end of the string is flushed.
					char currentCharacter = (sqlPosition < filterContextCollection.AdditionalFilterSQL.Length) ? filterContextCollection.AdditionalFilterSQL[sqlPosition] : '\0';
					if (!inComparisonOperator)
					{
						// Letters, digits and the culture's negative sign start or extend a token;
						// inside a Label literal they go to the label buffer instead.
						if (char.IsLetter(currentCharacter) || char.IsDigit(currentCharacter) || currentCharacter.ToString() == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
						{
							if (!inAlternateComparisonString)
							{
								alternateComparisonStringBuilder = new StringBuilder();
								inAlternateComparisonString = true;
							}
							if (isLikeExpression)
							{
								potentialVirtualLabelBuilder.Append(currentCharacter);
							}
							else
							{
								alternateComparisonStringBuilder.Append(currentCharacter);
							}
							continue;
						}
					}
					if (inAlternateComparisonString)
					{ // note that I'm adding only imbedded underscores and not including trailing underscores like the one before a closing parenthesis
						// Underscores and the culture's decimal separator only extend a token that
						// has already begun, so with '.' as the separator 1.5 stays one token.
						if ((currentCharacter == '_') || currentCharacter.ToString(CultureInfo.CurrentCulture) == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
						{
							alternateComparisonStringBuilder.Append(currentCharacter);
							continue;
						}
					}
					// On the first operator character, any open token is flushed. The position is
					// stepped back so the same character is read again in operator mode, and
					// currentCharacter is cleared so it is not appended after the flushed token.
					if (!inComparisonOperator && Array.IndexOf<char>(possibleComparisonOperators, currentCharacter) > -1)
					{
						inComparisonOperator = true;
						substitutionDataFound = alternateComparisonStringBuilder != null;
						currentCharacter = '\0';
						sqlPosition--;
					}
					else if (inComparisonOperator && Array.IndexOf<char>(possibleComparisonOperators, currentCharacter) == -1)
					{
						// The first non-operator character after an operator flushes the operator
						// text as a token and is read again; in "a <= 5", "a" is flushed at '<'
						// and "<=" at the space.
						inComparisonOperator = false;
						substitutionDataFound = true;
						currentCharacter = '\0';
						sqlPosition--;
					}
					else if (inComparisonOperator)
					{
						// Operator characters accumulate in one token, so '<' followed by '>'
						// forms "<>".
						if (!inAlternateComparisonString)
						{
							alternateComparisonStringBuilder = new StringBuilder();
							inAlternateComparisonString = true;
						}
						alternateComparisonStringBuilder.Append(currentCharacter);
					}
					else if (inAlternateComparisonString)
					{
						// Any other character ends the current token; that character is appended
						// after the token's replacement text.
						substitutionDataFound = true;
					}
					else if (currentCharacter != '\0')
					{
						// Characters outside tokens are copied through, or held in the label
						// buffer while a Label literal is being read.
						if (isLikeExpression)
						{
							potentialVirtualLabelBuilder.Append(currentCharacter);
						}
						else
						{
							filterSQLStringBuilder.Append(currentCharacter);
						}
					}

					if (substitutionDataFound)
					{
						string alternateComparisonString = alternateComparisonStringBuilder.ToString();

						// Only tokens found in the map count as field references; others are
						// handled below as operators, values or literal text.
						if (filterContextCollection.AdditionalFilterStringToFieldsMap.Contains(alternateComparisonString))
						{
							IField field = (IField)filterContextCollection.AdditionalFilterStringToFieldsMap[alternateComparisonString];
							// The token is replaced by the back-quoted field name unless the
							// output already ends in a back quote, in which case the token is kept
							// as written.
							if (filterSQLStringBuilder.Length == 0 || filterSQLStringBuilder[filterSQLStringBuilder.Length - 1] != '`')
							{
								alternateComparisonString = "`" + field.Name + "`";
							}
							closingParenthesisText = null;
							// With smart labels on, the Label field is written as SmartLabel and
							// the literal that follows is collected for smart-label handling.
							if (filterContextCollection.UseSmartLabels && field.Name == "Label")
							{
								alternateComparisonString = "SmartLabel";
								if (currentCharacter == ' ')
								{
									alternateComparisonString += currentCharacter;
								}
								isLikeExpression = true;
							}
							else
							{
								isLikeExpression = false;
							}
							bool isUnitizedField = false;
							// If the previous field was unitized and no value followed it, the
							// last '(' in the output is removed and any pending operator is
							// written out.
							if (unitizedField is IUnitizedField)
							{
								isUnitizedField = true;
								for (int openingParenthesesOffset = filterSQLStringBuilder.Length - 1; openingParenthesesOffset >= 0; openingParenthesesOffset--)
								{
									if (filterSQLStringBuilder[openingParenthesesOffset] == '(')
									{
										filterSQLStringBuilder.Remove(openingParenthesesOffset, 1);
										break;
									}
								}
								if (comparisonOperator != null)
								{
									filterSQLStringBuilder.Append(comparisonOperator);
									comparisonOperator = null;
								}
							}
							// This holds the field just referenced, unitized or not; only an
							// IUnitizedField here triggers the numeric handling of later tokens.
							unitizedField = field;
							if (!usedFields.Contains(field.Name))
							{
								// Result fields and the two geometry coordinate fields count as
								// fields read as results.
								if (field is IResultField || field.Name == "HMIGeometryXCoordinate" || field.Name == "HMIGeometryYCoordinate")
								{
									resultFieldsInSQLCount++;
								}
								tempUniqueFilterContextCollection.Add(field, ComparisonOperator.NoOperator, DBNull.Value);
								usedFields[field.Name] = true;
							}
							if (field.Name == "ElementID")
							{
								// ElementID is qualified with RHMIModelingElement; the prefix is
								// removed again at the end when result fields or result sorts are
								// involved.
								alternateComparisonString = "RHMIModelingElement." + alternateComparisonString;
							}
							else if (field is IUnitizedField && !isUnitizedField)
							{
								// A unitized field gets an opening parenthesis that the value's
								// replacement later closes. It goes before a remembered
								// function-call text such as "UPPER(" if one was seen, otherwise
								// directly before the field name.
								if (openingParenthesisText != null)
								{
									filterSQLStringBuilder.Insert(filterSQLStringBuilder.Length - openingParenthesisText.Length, '(');
								}
								else
								{
									alternateComparisonString = "(" + alternateComparisonString;
								}
							}
							else if (isUnitizedField)
							{
								unitizedField = null;
							}
						}
						else if (unitizedField is IUnitizedField)
						{
							// For example, in "Length >= 5" the token ">=" is held as the pending
							// operator and written as empty text. The later token "5" is then
							// parsed as the value.
							string alternateComparisonOperator = null;
							if (DataLibrary.ContainsComparisonOperator(alternateComparisonString, ref alternateComparisonOperator))
							{
								// A second operator arriving before a value makes the filter
								// ambiguous, and that throws.
								if (comparisonOperator != null)
								{
									throw new ApplicationException(TextManager.Current["hdm.error.AmbiguousComparisonOperatorsInFilter"]);
								}
								comparisonOperator = alternateComparisonOperator;
								alternateComparisonString = alternateComparisonString.Substring(alternateComparisonString.IndexOf(comparisonOperator) + comparisonOperator.Length);
							}

							double parsedDouble;

							// Numbers are parsed in the current culture and converted from the
							// field's working unit to its storage unit before being written.
							if ((alternateComparisonString != String.Empty) && double.TryParse(alternateComparisonString, NumberStyles.Any, CultureInfo.CurrentCulture, out parsedDouble))
							{
								IUnitizedField currentUnitizedField = (IUnitizedField)unitizedField;
								double doubleToBeSaved = parsedDouble;
								if (currentUnitizedField.WorkingUnitIndex != currentUnitizedField.StorageUnitIndex)
								{
									doubleToBeSaved = Syrofen.Support.Units.Unit.FromIndex(currentUnitizedField.StorageUnitIndex).ConvertFrom(parsedDouble, Syrofen.Support.Units.Unit.FromIndex(currentUnitizedField.WorkingUnitIndex));
								}

								if (comparisonOperator == null)
								{
									// With no pending operator, the number is written as it is, in
									// the invariant culture.
									alternateComparisonString = doubleToBeSaved.ToString(CultureInfo.InvariantCulture);
								}
								else
								{
									double lowerLimitForFuzzyComparison;
									double upperLimitForFuzzyComparison;

									DataLibrary.GetLimitsForFuzzyComparison(doubleToBeSaved, out lowerLimitForFuzzyComparison, out upperLimitForFuzzyComparison);

									// Equality and inequality become range tests between the fuzzy
									// limits. With limits L and U, "= 5" becomes ">= L AND `Field`
									// <= U) ", which repeats the field text, and the ')' closes
									// the '(' placed before the field.
									string fieldName = string.Format(CultureInfo.InvariantCulture, "{0}`{1}`{2}", openingParenthesisText, unitizedField.Name, closingParenthesisText);

									bool bothLimitsIdentical = Math.Abs(upperLimitForFuzzyComparison - lowerLimitForFuzzyComparison) < Double.Epsilon;

									switch (comparisonOperator)
									{
										case "=":
											alternateComparisonString = String.Format(CultureInfo.InvariantCulture, ">= {0} AND {1} <= {2}) ", lowerLimitForFuzzyComparison, fieldName, upperLimitForFuzzyComparison);
											break;
										case "<":
											alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "< {0}) ", lowerLimitForFuzzyComparison);
											break;
										case ">":
											alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "> {0}) ", upperLimitForFuzzyComparison);
											break;
										case "<>":
											alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "< {0} OR {1} > {2}) ", lowerLimitForFuzzyComparison, fieldName, upperLimitForFuzzyComparison);
											break;
										case "<=":
											// When the limits coincide, <= and >= keep the exact
											// operator and value; otherwise "<= 5" becomes "< U"
											// and ">= 5" becomes "> L".
											if (bothLimitsIdentical)
											{
												alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "{0} {1}) ", comparisonOperator, doubleToBeSaved);
											}
											else
											{
												alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "< {0}) ", upperLimitForFuzzyComparison);
											}
											break;
										case ">=":
											if (bothLimitsIdentical)
											{
												alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "{0} {1}) ", comparisonOperator, doubleToBeSaved);
											}
											else
											{
												alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "> {0}) ", lowerLimitForFuzzyComparison);
											}
											break;
										// Any other operator is written with the converted value
										// and the closing parenthesis.
										default:
											alternateComparisonString = String.Format(CultureInfo.InvariantCulture, "{0} {1}) ", comparisonOperator, doubleToBeSaved);
											break;
									}
								}
								// Resetting the state means the next field starts with no pending
								// field, operator or parenthesis text.
								unitizedField = null;
								comparisonOperator = null;
								openingParenthesisText = null;
								closingParenthesisText = null;
							}
							else if (alternateComparisonString.ToUpper() == "NULL")
							{
								// A NULL compared with a unitized field only closes that field's
								// parenthesis; no conversion is needed.
								alternateComparisonString += ")";
								unitizedField = null;
								comparisonOperator = null;
								openingParenthesisText = null;
								closingParenthesisText = null;
							}
						}
						else if (isLikeExpression)
						{
							// A Label literal is collected across tokens until it is clear whether
							// it is LIKE, an IN list or a quoted value.
							potentialVirtualLabelBuilder.Append(alternateComparisonString);
							if (currentCharacter != '\0')
							{
								potentialVirtualLabelBuilder.Append(currentCharacter);
								currentCharacter = '\0';
							}
							string potentialVirtualLabel = potentialVirtualLabelBuilder.ToString().Trim().ToUpper();
							if (potentialVirtualLabel.IndexOf("LIKE") == 0)
							{
								// After LIKE, the rest is kept in upper case and marked so the
								// pattern is later written as collected, without smart-label
								// conversion.
								alternateComparisonString = " LIKE";
								potentialVirtualLabelBuilder = new StringBuilder((potentialVirtualLabel.Length > 4 ? potentialVirtualLabel.Substring(4) : string.Empty));
								isBoundWithParenthesis = true;
							}
							else if (potentialVirtualLabel.IndexOf("IN ") == 0 || waitingForClosingParenthesis)
							{
								// An IN list keeps collecting until a piece containing ')' ends
								// it.
								alternateComparisonString = isBoundWithParenthesis ? potentialVirtualLabelBuilder.ToString() : StringLibrary.GetSmartLabel(potentialVirtualLabelBuilder.ToString());
								isBoundWithParenthesis = false;
								waitingForClosingParenthesis = true;
								potentialVirtualLabelBuilder = new StringBuilder();
								if (alternateComparisonString.IndexOf(")") > -1)
								{
									isLikeExpression = false;
									waitingForClosingParenthesis = false;
								}
							}
							else if ((potentialVirtualLabel.IndexOf('"') > -1 && potentialVirtualLabel.IndexOf('"', potentialVirtualLabel.IndexOf('"') + 1) > -1) || (potentialVirtualLabel.IndexOf('\'') > -1 && potentialVirtualLabel.IndexOf('\'', potentialVirtualLabel.IndexOf('\'') + 1) > -1))
							{
								// A literal holding a pair of double or single quotes is complete;
								// it is converted with GetSmartLabel unless it follows LIKE.
								alternateComparisonString = isBoundWithParenthesis ? potentialVirtualLabelBuilder.ToString() : StringLibrary.GetSmartLabel(potentialVirtualLabelBuilder.ToString());
								potentialVirtualLabelBuilder = new StringBuilder();
								isLikeExpression = false;
								isBoundWithParenthesis = false;
							}
							else
							{
								// Nothing is written while the literal is still incomplete.
								alternateComparisonString = String.Empty;
							}
						}
						if (connectionInfo != null)
						{
							// Boolean literals are written in the connection's own true and false
							// keywords.
							switch (alternateComparisonString.ToLowerInvariant())
							{
								case "true":
									alternateComparisonString = connectionInfo.TrueKeyword;
									break;
								case "false":
									alternateComparisonString = connectionInfo.FalseKeyword;
									break;
							}
						}
						filterSQLStringBuilder.Append(alternateComparisonString);
						// The character that ended the token is written after it, except inside a
						// Label literal, where the label buffer already holds it.
						if (!isLikeExpression && currentCharacter != '\0')
						{
							filterSQLStringBuilder.Append(currentCharacter);
							if (unitizedField == null && currentCharacter == '(')
							{
								// Remembers text such as "UPPER(" that wraps a field, so the
								// field's parenthesis can be placed before it and a range test can
								// repeat it.
								openingParenthesisText = alternateComparisonString + currentCharacter;
							}
							else if (unitizedField != null && currentCharacter == ')')
							{
								closingParenthesisText = currentCharacter.ToString();
							}
						}
						alternateComparisonStringBuilder = null;
						inAlternateComparisonString = false;
					}
				}

				// Flushes a Label literal that is still open at the end of the SQL.
				if (isLikeExpression)
				{
					filterSQLStringBuilder.Append(isBoundWithParenthesis ? potentialVirtualLabelBuilder.ToString() : StringLibrary.GetSmartLabel(potentialVirtualLabelBuilder.ToString()));
				}
				// A trailing unitized field that never got a value has its unmatched '(' removed.
				if (unitizedField is IUnitizedField)
				{
					for (int openingParenthesesOffset = filterSQLStringBuilder.Length - 1; openingParenthesesOffset >= 0; openingParenthesesOffset--)
					{
						if (filterSQLStringBuilder[openingParenthesesOffset] == '(')
						{
							filterSQLStringBuilder.Remove(openingParenthesesOffset, 1);
							break;
						}
					}
				}
				if (resultFieldsInSQLCount > 0 || resultSortFieldCount > 0)
				{
					// When results or result sort fields are involved, the RHMIModelingElement
					// table qualifier is removed.
					filterSQLStringBuilder.Replace("RHMIModelingElement.", "");
				}

				tempUniqueFilterContextCollection.AdditionalFilterSQL = filterSQLStringBuilder.ToString();
				tempUniqueFilterContextCollection.AdditionalFilterStringToFieldsMap = filterContextCollection.AdditionalFilterStringToFieldsMap;
			}

			for (int filterContextOffset = 0; filterContextOffset < tempUniqueFilterContextCollection.Count; filterContextOffset++)
			{
				IFilterContext filterContext = tempUniqueFilterContextCollection[filterContextOffset];
				if (filterContext.Field is IResultField)
				{
					resultFields.Add(filterContext);
				}
				else if (filterContext.Field.Name == "HMIGeometryXCoordinate" || filterContext.Field.Name == "HMIGeometryYCoordinate")
				{
					resultFields.Add(filterContext);
					// An alternative id of 0 is filled from the field's active alternative, or,
					// for domain element fields, from the scenario's alternative for that type.
					if (filterContext.AlternativeID == 0 && filterContext.Field is IAlternativeField)
					{
						IAlternativeField alternativeField = (IAlternativeField)filterContext.Field;
						filterContext.AlternativeID = alternativeField.ActiveAlternativeID;
					}
					else if (filterContext.AlternativeID == 0 && filterContext.Field is IDomainElementField && scenario != null)
					{
						IDomainElementField domainElementField = (IDomainElementField)filterContext.Field;
						filterContext.AlternativeID = scenario.AlternativeID(domainElementField.AlternativeType.Id);
					}
				}
				else
				{
					dbFields.Add(filterContext);
					// Database fields get the same alternative id filling as the geometry fields
					// above.
					if (filterContext.AlternativeID == 0 && filterContext.Field is IAlternativeField)
					{
						IAlternativeField alternativeField = (IAlternativeField)filterContext.Field;
						filterContext.AlternativeID = alternativeField.ActiveAlternativeID;
					}
					else if (filterContext.AlternativeID == 0 && filterContext.Field is IDomainElementField && scenario != null)
					{
						IDomainElementField domainElementField = (IDomainElementField)filterContext.Field;
						filterContext.AlternativeID = scenario.AlternativeID(domainElementField.AlternativeType.Id);
					}
				}
			}

			dbFields.AdditionalFilterSQL = tempUniqueFilterContextCollection.AdditionalFilterSQL;
			dbFields.AdditionalFilterStringToFieldsMap = tempUniqueFilterContextCollection.AdditionalFilterStringToFieldsMap;
		}

		private const char NullCharacter = '\0';

		private FilterContextLibrary()
		{
		}
	}
}
