/*
 * Exposes critical summary results as a selectable object list: it declares the columns (fields) a
 * critical summary table can show, and it works out which rows a filter and sort select. The
 * constructor records the two analysis type values and then builds the field set once.
 * SupportedFields and Field serve that set, either as a whole list or by name. SelectElementIDs
 * removes negative row IDs from the caller's filter. When there is no filter, it falls back to
 * every row index of the unaltered list, and it hands the IDs to CriticalSummaryFilterSortLibrary
 * to filter and sort. Rows are created through NewElement from a single integer argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	/// <summary>
	/// Overrides the element type, the field set, ID selection and element creation of
	/// SelectableObjectListManagerBase, and reads row counts from the inherited
	/// UnalteredListManager; everything else about list storage comes from the base class.
	/// </summary>
	public class CriticalSummaryElementManager : SelectableObjectListManagerBase
	{
		/// <summary>
		/// InitializeFields runs as the last step, so Fields and FieldMap are filled before any
		/// caller can reach SupportedFields or Field; the two analysis types are stored exactly as
		/// passed, with no check on their values.
		/// </summary>
		public CriticalSummaryElementManager(RENDATIAAnalysisType rendatiaAnalysisType, FlowAnalysisType flowAnalysisType)
		{
			RENDATIAAnalysisType = rendatiaAnalysisType;
			FlowAnalysisType = flowAnalysisType;
			// Starts as an empty ID collection owned by this manager.
			OriginalElementIndices = new HmIDCollection();

			// Builds every column definition; after this call Fields and FieldMap are both
			// non-null for the life of the object.
			InitializeFields();
		}

		/// <summary>
		/// Get-only and set only in the constructor, so a manager stays tied to the analysis types
		/// it was built for; other types need a new manager.
		/// </summary>
		public RENDATIAAnalysisType RENDATIAAnalysisType { get; }

		public FlowAnalysisType FlowAnalysisType { get; }

		/// <summary>
		/// Gets its result in three steps: clean the filter IDs, choose between the cleaned IDs and
		/// all row indices, then let CriticalSummaryFilterSortLibrary apply the filter and sort
		/// contexts. The sort contexts are passed through untouched.
		/// </summary>
		public override IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContexts,
			FilterContextCollection filterContexts)
		{
			// Writes the cleaned list back into the caller's filterContexts, so the caller also
			// sees the negative IDs gone after this call. Example: {4, -1, 0, -1} becomes {4, 0};
			// a null IdsToFilter stays null.
			filterContexts.IdsToFilter = RemoveInvalidIDs(filterContexts.IdsToFilter);
			// A null filter means "no ID restriction", so every row index 0..Count-1 is handed
			// over. A filter whose IDs were all negative is empty but not null after cleaning, so
			// it does not fall back to all rows; the library then receives no IDs at all.
			CriticalSummaryFilterSortLibrary filterSortLibrary = new CriticalSummaryFilterSortLibrary(
				(filterContexts.IdsToFilter != null) ? filterContexts.IdsToFilter : RetrieveAllElementIDs());
			// The same filterContexts object, now holding the cleaned IDs, is passed on along with
			// the sort contexts.
			return filterSortLibrary.SelectElementIDsWithDataView(filterContexts, sortContexts);
		}

		/// <summary>
		/// Returns the stored collection itself rather than building one per call, so every caller
		/// sees the same fields, alias columns included.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			return Fields;
		}

		/// <summary>
		/// Name lookup over FieldMap with the default string comparer, so it is case-sensitive:
		/// "NodeLabel" is found but "nodelabel" is not. An unknown name gives null rather than an
		/// exception, so callers must check the result. Alias names such as "UpstreamNodeLabel" or
		/// "ConduitSoffit" are keys in their own right and return their own field objects.
		/// </summary>
		public IField Field(string name)
		{
			// Checks the key first because the indexer would throw KeyNotFoundException on a
			// missing name.
			return (FieldMap.ContainsKey(name)) ? FieldMap[name] : null;
		}

		/// <summary>
		/// Tells the base class which element type the list holds; it must stay in line with the
		/// object NewElement builds.
		/// </summary>
		public override Type ElementType => typeof(CriticalSummaryElement);

		/// <summary>
		/// Uses only the first argument and ignores any others.
		/// </summary>
		protected override object NewElement(object[] aarrayArgs)
		{
			// The unboxing cast requires a boxed int: a boxed long or a string throws
			// InvalidCastException, and an empty array throws IndexOutOfRangeException.
			return new CriticalSummaryElement((int)aarrayArgs[0]);
		}

		/// <summary>
		/// Empty body: a new element keeps whatever its constructor gave it, and nothing is set by
		/// list position.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition) { }

		/// <summary>
		/// Builds the 0-based index of every row in UnalteredListManager, in ascending order. For
		/// example, Count 3 gives {0, 1, 2} and Count 0 gives an empty collection. SelectElementIDs
		/// calls it only when the filter carries no IDs.
		/// </summary>
		private HmIDCollection RetrieveAllElementIDs()
		{
			HmIDCollection idCollection = new HmIDCollection();
			// Reads Count on each pass, so the result reflects the list as it stands at the time
			// of the call.
			for (int i = 0; i < UnalteredListManager.Count; i++)
			{
				idCollection.Add(i);
			}
			return idCollection;
		}

		/// <summary>
		/// Keeps every ID of zero or above, in its original order, and keeps duplicates too. For
		/// example, {2, -1, 2, 7} gives {2, 2, 7}.
		/// </summary>
		private HmIDCollection RemoveInvalidIDs(HmIDCollection selectedIds)
		{
			// Null passes through as null so that SelectElementIDs can still tell "no filter"
			// apart from "a filter that kept nothing".
			if (selectedIds == null)
			{
				return null;
			}

			// Capacity is set to the input count, the most the result can hold, so adding never
			// has to grow the collection.
			HmIDCollection retVal = new HmIDCollection(selectedIds.Count);
			for (int i = 0; i < selectedIds.Count; ++i)
			{
				// For integers, "> -1" is the same as ">= 0": -1 and every other negative value
				// are dropped, and 0 is kept.
				if (selectedIds[i] > -1)
				{
					retVal.Add(selectedIds[i]);
				}
			}

			return retVal;
		}
		/// <summary>
		/// Each column is built the same way: create an attribute definition, wrap it in a field
		/// model bound to this manager, add the field to Fields for listing and to FieldMap for
		/// name lookup. Double columns use UnitizedObjectListAttributeModel with a numeric
		/// formatter name and a unit. String, int and colour columns use ObjectListAttributeModel
		/// with Unit.None and an empty formatter name.
		/// </summary>
		private void InitializeFields()
		{
			// Makes a repeated call a no-op. Without this guard, a second pass would add every
			// field to Fields again and FieldMap.Add would throw on the first repeated name.
			if (Fields == null)
			{
				// Fields and FieldMap are created together here and nowhere else, so they are
				// either both null or both set.
				Fields = new FieldCollection();
				FieldMap = new Dictionary<string, IField>();

				// The definition arguments are, in order: a leading integer, the attribute name,
				// the value type, a formatter name (empty for non-numeric columns), a unit, a
				// choice validator that applies no choices, a second prefixed name string, two
				// empty strings and the default value.
				IAttributeDefinition currentDefinition = new CriticalSummaryAttributeDefinition(
					1,
					"NodeLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_NodeLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				// The third argument repeats the definition name, and the map key is taken from
				// the field's own Name.
				IField currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);


				/* This is an alias for the first attribute */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					37,
					"UpstreamNodeLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_UpstreamNodeLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				// The third argument is "NodeLabel" rather than this definition's name, while the
				// map key is the definition name "UpstreamNodeLabel". Keying by the definition
				// name gives the alias its own distinct FieldMap key, which matters because
				// Dictionary.Add throws ArgumentException on a repeated key. Both this field and
				// the NodeLabel field appear in Fields.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, "NodeLabel"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					22,
					"NodeElementTypeLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_NodeElementTypeLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				// An ordinary string column with an empty default, built the same way as
				// NodeLabel.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					2,
					"ScenarioLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ScenarioLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				// The only int column among these besides NodeID: typeof(int), Unit.None, and a
				// default of 0 instead of an empty string.
				currentDefinition = new CriticalSummaryAttributeDefinition(
					31,
					"PipeID",
					typeof(int),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_PipeID",
					String.Empty,
					String.Empty,
					0);
				// Non-numeric model even though the value is an integer, because no unit applies.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					19,
					"PipeLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_PipeLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				// PipeLabel is the target name for the ConduitLabel alias below.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				/* This is an alias for the PipeLabel attribute */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					36,
					"ConduitLabel",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitLabel",
					String.Empty,
					String.Empty,
					String.Empty);
				// Same alias pattern as UpstreamNodeLabel: the third argument is "PipeLabel", and
				// the FieldMap key is "ConduitLabel", taken from the definition, so both names
				// resolve.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, "PipeLabel"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					18,
					"CriticalEvent",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_CriticalEvent",
					String.Empty,
					String.Empty,
					String.Empty);
				// An ordinary string column, keyed by its own name.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					4,
					"FirstSurchargedStormEvent",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FirstSurchargedStormEvent",
					String.Empty,
					String.Empty,
					String.Empty);
				// Another ordinary string column with an empty default.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					5,
					"FirstFloodedStormEvent",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FirstFloodedStormEvent",
					String.Empty,
					String.Empty,
					String.Empty);
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				currentDefinition = new CriticalSummaryAttributeDefinition(
					6,
					"FirstDivertedStormEvent",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FirstDivertedStormEvent",
					String.Empty,
					String.Empty,
					String.Empty);
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					7,
					"RimElevation",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_RimElevation",
					String.Empty,
					String.Empty,
					double.NaN);
				// Double columns from here on pair each value with a unit and a formatter name.
				// This one uses Unit.Feet and the Elevation formatter, with NaN as the default.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					8,
					"RequiredFreeboard",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_RequiredFreeboard",
					String.Empty,
					String.Empty,
					double.NaN);
				// Uses the Length formatter rather than Elevation, still in feet.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					24,
					"FreeboardElevation",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FreeboardElevation",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					25,
					"FreeboardHeight",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FreeboardHeight",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					9,
					"SurchargedDepth",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_SurchargedDepth",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					10,
					"DivertedVolume",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit),
					Unit.CubicFeet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_DivertedVolume",
					String.Empty,
					String.Empty,
					double.NaN);
				// Volume columns use Unit.CubicFeet with the VolumeUnit formatter.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					11,
					"FlowOverCapacity",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent),
					Unit.UnitlessPercent,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FlowOverCapacity",
					String.Empty,
					String.Empty,
					double.NaN);
				// Uses Unit.UnitlessPercent with the Percent formatter, still through the unitized
				// model.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					12,
					"FlowFlooded",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
					Unit.CFS,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FlowFlooded",
					String.Empty,
					String.Empty,
					double.NaN);
				// Flow columns use Unit.CFS with the Flow formatter; PipeFlow and Flow below
				// follow the same pairing.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					13,
					"FloodedVolume",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit),
					Unit.CubicFeet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_FloodedVolume",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					14,
					"DischargeVolume",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit),
					Unit.CubicFeet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_DischargeVolume",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					15,
					"MaximumVelocity",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity),
					Unit.VelocityFeetPerSecond,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_MaximumVelocity",
					String.Empty,
					String.Empty,
					double.NaN);
				// Uses Unit.VelocityFeetPerSecond with the Velocity formatter.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					16,
					"PipeFlow",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
					Unit.CFS,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_PipeFlow",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* String */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					17,
					"Status",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_Status",
					String.Empty,
					String.Empty,
					String.Empty);
				// A string column, so it goes back to the plain ObjectListAttributeModel.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* DrawingColor */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					23,
					"StatusColor",
					typeof(DrawingColor),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_StatusColor",
					String.Empty,
					String.Empty,
					default(DrawingColor));
				// Typed as DrawingColor with default(DrawingColor) as its default value; it uses
				// the plain model because no unit applies.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					3,
					"HydraulicGrade",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"HydraulicGrade",
					String.Empty,
					String.Empty,
					double.NaN);
				// Its second name string is "HydraulicGrade", whereas the other definitions here
				// carry the "CriticalSummary_" prefix.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					21,
					"Soffit",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_Soffit",
					String.Empty,
					String.Empty,
					string.Empty);
				// Soffit is the target name for the ConduitSoffit alias further down.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* int */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					20,
					"NodeID",
					typeof(int),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_NodeID",
					String.Empty,
					String.Empty,
					0);
				// An int column like PipeID, with Unit.None and a default of 0.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* String */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					28,
					"ConduitElementType",
					typeof(string),
					string.Empty,
					Unit.None,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitElementType",
					String.Empty,
					String.Empty,
					String.Empty);
				// A string column that returns to the plain model.
				currentField = new ObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					29,
					"ConduitRise",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitRise",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					30,
					"ConduitInvert",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitInvert",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);

				/* This is an alias for the Soffit attribute */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					32,
					"ConduitSoffit",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitSoffit",
					String.Empty,
					String.Empty,
					double.NaN);
				// Same alias pattern as the label aliases: the third argument is "Soffit", and the
				// key is "ConduitSoffit", so Field("ConduitSoffit") returns this separate unitized
				// field.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "Soffit"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					33,
					"Flow",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
					Unit.CFS,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_Flow",
					String.Empty,
					String.Empty,
					double.NaN);
				// An ordinary flow column in CFS with a NaN default.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, currentDefinition.Name); Fields.Add(currentField); FieldMap.Add(currentField.Name, currentField);
				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
						38,
						"ConduitFreeboardStart",
						typeof(double),
						NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
						Unit.Feet,
						ChoiceValidaterFactory.Current.None(),
						"CriticalSummary_ConduitFreeboardStart",
						String.Empty,
						String.Empty,
						double.NaN);
				// From here on, the third argument equals the definition's own name, so these are
				// ordinary columns; they are still keyed by the definition name in FieldMap.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "ConduitFreeboardStart"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					39,
					"ElevationGroundStart",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ElevationGroundStart",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "ElevationGroundStart"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					40,
					"InvertStop",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_InvertStop",
					String.Empty,
					String.Empty,
					double.NaN);
				// An elevation column in feet, keyed and built like the two entries above.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "InvertStop"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					41,
					"SoffitStop",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_SoffitStop",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "SoffitStop"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					42,
					"ConduitFreeboardStop",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ConduitFreeboardStop",
					String.Empty,
					String.Empty,
					double.NaN);
				// Follows the same pattern as ConduitFreeboardStart: a feet elevation with a NaN
				// default.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "ConduitFreeboardStop"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				/* Double */
				currentDefinition = new CriticalSummaryAttributeDefinition(
					43,
					"ElevationGroundStop",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_ElevationGroundStop",
					String.Empty,
					String.Empty,
					double.NaN);
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "ElevationGroundStop"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				// Hydraulic Grade Inlet (Feet)
				currentDefinition = new CriticalSummaryAttributeDefinition(
					44,
					"HydraulicGradeIn",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_HydraulicGradeIn",
					String.Empty,
					String.Empty,
					double.NaN);
				// An inlet grade column in feet with a NaN default, keyed by its definition name.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "HydraulicGradeIn"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);

				// Hydraulic Grade Outlet (Feet).
				currentDefinition = new CriticalSummaryAttributeDefinition(
					45,
					"HydraulicGradeOut",
					typeof(double),
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
					Unit.Feet,
					ChoiceValidaterFactory.Current.None(),
					"CriticalSummary_HydraulicGradeOut",
					String.Empty,
					String.Empty,
					double.NaN);
				// This is the last column added. Any new column needs a name that is not already a
				// FieldMap key, or construction throws ArgumentException; the order of the Add
				// calls is the order the fields are added to Fields.
				currentField = new UnitizedObjectListAttributeModel(
					currentDefinition, this, "HydraulicGradeOut"); Fields.Add(currentField); FieldMap.Add(currentDefinition.Name, currentField);
			}
		}

		/// <summary>
		/// Set once by InitializeFields and returned as-is by SupportedFields; it holds the alias
		/// fields alongside the fields they stand in for.
		/// </summary>
		private FieldCollection Fields { get; set; }
		/// <summary>
		/// Maps each column name to its field using the default, case-sensitive string comparer;
		/// alias names and the names they stand in for are separate keys.
		/// </summary>
		private IDictionary<string, IField> FieldMap { get; set; }
		private HmIDCollection OriginalElementIndices { get; set; }
	}
}
