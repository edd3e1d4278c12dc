/*
 * Builds the metadata schemas for three library kinds: storm event groups, gas pipe types and
 * air-flow curves. Each has its own private method that creates a SchemaVersion, fills the
 * MetaDataCache it exposes, and returns it. Inside a method, rows are added in dependency order:
 * an enumeration's member rows or a collection's field type row are created first, then passed as
 * parents to the fields that hang off them. The storm event schema has three layers: group-level
 * fields gated by a StormEventGroupType member, per-entry fields inside StormEventsCollection, and
 * nested point lists gated by a StormEventType member. The gas pipe schema is a flat list of
 * fields, and the air-flow schema holds one two-column collection with a count.
 */
#region Using Directives

using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Domain.LibraryObjects
{
	internal partial class StandardEngineeringTypeSchemaBuilder
	{
		/// <summary>
		/// Registers the storm event group library; every row below goes into the cache of the
		/// local schemaVersion, so the returned object carries the whole definition.
		/// </summary>
		private SchemaVersion StormEventGroupMetaData()
		{
			// The four version numbers are literals set per library; the gas pipe and air-flow
			// builders pass a different last number, so each schema is versioned on its own.
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 15);
			MetaDataCache miscMetaDataCache = schemaVersion.MetaDataCache;
			// Of the three registrations in this class, only this one passes a non-empty second
			// argument ("StormEventGroup"); the other two pass string.Empty there.
			miscMetaDataCache.SupportElementType.AddSupportElementTypeRow("StormEventGroupLibrary", "StormEventGroup", string.Empty, true, "", string.Empty);

			//Add enumerations first so they are available for use as field types
			MetaDataCache.EnumeratedTypeMemberRow[] StormEventGroupTypeEnum;
			// The out array receives the member rows for StormEventGroupType, and later lines pick
			// entries from it by casting an enum member to int, so this call must come before any
			// field gated on a group type.
			AddEnumeratedFieldType(miscMetaDataCache, "StormEventGroupType", typeof(StormEventGroupType), "StormEventGroupType", out StormEventGroupTypeEnum);

			// Receives the RainDataFileType member rows created two lines below.
			MetaDataCache.EnumeratedTypeMemberRow[] veShapeEnum;
			// Passing a StormEventGroupType member as the parent makes the field apply only when
			// the group uses that method; this one applies only to RainFile. The same pattern
			// restricts the Hydro35, TableEquation, FloodEstimationUK and UKStandard
			// fields below.
			AddFieldType(miscMetaDataCache, "RainDataFileType_RainFile", FieldDataType.Text, 0, null, StormEventGroupTypeEnum[(int)StormEventGroupType.RainFile], "RainDataFileType_RainFile");
			// RainDataFileType is an enumerated field whose parent is the RainFile member. The
			// text field just above, with the same prefix, is a separate field under the same
			// gate.
			AddEnumeratedFieldType(miscMetaDataCache, "RainDataFileType", typeof(RainDataFileType), "RainDataFileType", StormEventGroupTypeEnum[(int)StormEventGroupType.RainFile], out veShapeEnum);

			MetaDataCache.EnumeratedTypeMemberRow[] vuVelocityEnum;
			// RainUnits becomes an enumerated field gated on RainFile as well; its member rows
			// land in vuVelocityEnum.
			AddEnumeratedFieldType(miscMetaDataCache, "RainUnits", typeof(RainUnits), "RainUnits", StormEventGroupTypeEnum[(int)StormEventGroupType.RainFile], out vuVelocityEnum);

			// The six Hydro35 depths form two return periods by three durations (2 × 3 = 6), all
			// Real and tagged UnitIndex.Inches. Indexing StormEventGroupTypeEnum with
			// (int)StormEventGroupType.Hydro35 finds the right row only if array position matches
			// enum value.
			AddFieldType(miscMetaDataCache, "Hydro35Type_TwoYearFiveMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_TwoYearFiveMinuteDepth");
			AddFieldType(miscMetaDataCache, "Hydro35Type_TwoYearFifteenMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_TwoYearFifteenMinuteDepth");
			AddFieldType(miscMetaDataCache, "Hydro35Type_TwoYearSixtyMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_TwoYearSixtyMinuteDepth");
			AddFieldType(miscMetaDataCache, "Hydro35Type_OneHundredYearFiveMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_OneHundredYearFiveMinuteDepth");
			AddFieldType(miscMetaDataCache, "Hydro35Type_OneHundredYearFifteenMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_OneHundredYearFifteenMinuteDepth");
			AddFieldType(miscMetaDataCache, "Hydro35Type_OneHundredYearSixtyMinuteDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, null, StormEventGroupTypeEnum[(int)StormEventGroupType.Hydro35], "Hydro35Type_OneHundredYearSixtyMinuteDepth");

			// The four table-equation coefficients and exponents carry UnitIndex.None, so they are
			// stored as plain numbers with no unit attached.
			AddFieldType(miscMetaDataCache, "TableEquationType_CoeffA", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_CoeffA");
			AddFieldType(miscMetaDataCache, "TableEquationType_CoeffB", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_CoeffB");
			AddFieldType(miscMetaDataCache, "TableEquationType_ExponM", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_ExponM");
			AddFieldType(miscMetaDataCache, "TableEquationType_ExponN", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_ExponN");
			// The duration and intensity unit fields hold Integer values, and this overload takes
			// no unit index argument at all.
			AddFieldType(miscMetaDataCache, "TableEquationType_DurationUnit", FieldDataType.Integer, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_DurationUnit");
			AddFieldType(miscMetaDataCache, "TableEquationType_IntensityUnit", FieldDataType.Integer, StormEventGroupTypeEnum[(int)StormEventGroupType.TableEquation], "TableEquationType_IntensityUnit");

			// From here the gating row is obtained by passing the array and the integer value to
			// LookUpEnumeratedTypeMemberRow, rather than indexing the array directly as the lines
			// above do.
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_C", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_C");
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_d1", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_d1");
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_d2", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_d2");
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_d3", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_d3");
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_e", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_e");
			AddFieldType(miscMetaDataCache, "FloodEstimationHandbookUKType_f", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.FloodEstimationUK), "FloodEstimationHandbookUKType_f");

			// UKStandardType_R and UKStandardType_M560 are gated on the UKStandard member through
			// the same lookup.
			AddFieldType(miscMetaDataCache, "UKStandardType_R", FieldDataType.Real, UnitConversionManager.UnitIndex.None, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.UKStandard), "UKStandardType_R");
			AddFieldType(miscMetaDataCache, "UKStandardType_M560", FieldDataType.Real, UnitConversionManager.UnitIndex.PoundForce, null, LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.UKStandard), "UKStandardType_M560");

			MetaDataCache.EnumeratedTypeMemberRow[] UKStandardLocationEnum;
			// UKStandardLocation becomes an enumerated field under that same UKStandard member,
			// with its member rows returned in UKStandardLocationEnum.
			AddEnumeratedFieldType(miscMetaDataCache, "UKStandardLocation", typeof(UKStandardLocation), "UKStandardLocation", LookUpEnumeratedTypeMemberRow(StormEventGroupTypeEnum, (int)StormEventGroupType.UKStandard), out UKStandardLocationEnum);

			// The count and the collection are both registered without any parent, so both sit on
			// the group itself; the count is a separate Integer field, not part of the collection
			// row.
			AddFieldType(miscMetaDataCache, "StormEventsCollectionCount", FieldDataType.Integer, "StormEventsCollectionCount");
			// The returned row is kept because every field from here through the Chicago storm
			// fields passes it as the collection parent. That makes them columns of each storm
			// event entry rather than group-level fields.
			MetaDataCache.FieldTypeRow stormEventCollection = AddFieldType(miscMetaDataCache, "StormEventsCollection", FieldDataType.Collection, "StormEventsCollection");

			// Per-entry fields use the seven-argument overload: the collection row goes in the
			// fifth slot and null in the enumeration-parent slot, so none is gated on a
			// StormEventType. ReturnEvent is tagged Hours.
			AddFieldType(miscMetaDataCache, "StormEventsCollection_ReturnEvent", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, stormEventCollection, null, "StormEventsCollection_ReturnEvent");
			// These IDF duration and intensity unit fields are Integer columns of each entry. The
			// TableEquationType pair with the same suffixes sits on the group instead.
			AddFieldType(miscMetaDataCache, "IdfDataInputMethod_DurationUnit", FieldDataType.Integer, stormEventCollection, "IdfDataInputMethod_DurationUnit");
			AddFieldType(miscMetaDataCache, "IdfDataInputMethod_IntensityUnit", FieldDataType.Integer, stormEventCollection, "IdfDataInputMethod_IntensityUnit");
			AddFieldType(miscMetaDataCache, "RainDataFileType_StationID", FieldDataType.Text, stormEventCollection, "RainDataFileType_StationID");
			AddFieldType(miscMetaDataCache, "RainDataFileType_TimeInterval", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "RainDataFileType_TimeInterval");
			AddFieldType(miscMetaDataCache, "StormEventsCollection_SnowCatchFactor", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "StormEventsCollection_SnowCatchFactor");

			// The curve-equation and polynomial-log coefficients are unit-less Real columns with
			// no StormEventType parent, unlike the IDFCurve fields further down.
			AddFieldType(miscMetaDataCache, "IdfCurveEquationType_CoeffA", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfCurveEquationType_CoeffA");
			AddFieldType(miscMetaDataCache, "IdfCurveEquationType_CoeffB", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfCurveEquationType_CoeffB");
			AddFieldType(miscMetaDataCache, "IdfCurveEquationType_ExponN", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfCurveEquationType_ExponN");

			AddFieldType(miscMetaDataCache, "IdfPolynomialLogType_CoeffA", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfPolynomialLogType_CoeffA");
			AddFieldType(miscMetaDataCache, "IdfPolynomialLogType_CoeffB", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfPolynomialLogType_CoeffB");
			AddFieldType(miscMetaDataCache, "IdfPolynomialLogType_CoeffC", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfPolynomialLogType_CoeffC");
			AddFieldType(miscMetaDataCache, "IdfPolynomialLogType_CoeffD", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "IdfPolynomialLogType_CoeffD");

			// Identifier and label are Text columns, while the start, end and increment times that
			// follow are Reals tagged Minutes.
			AddFieldType(miscMetaDataCache, "StormEventsCollection_StormIdentifier", FieldDataType.Text, stormEventCollection, "StormEventsCollection_StormIdentifier");
			AddFieldType(miscMetaDataCache, "StormEventsCollection_Label", FieldDataType.Text, stormEventCollection, "StormEventsCollection_Label");
			AddFieldType(miscMetaDataCache, "StormEvent_StartTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "StormEvent_StartTime");
			AddFieldType(miscMetaDataCache, "StormEvent_EndTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "StormEvent_EndTime");
			AddFieldType(miscMetaDataCache, "StormEvent_Increment", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "StormEvent_Increment");

			// Source and both dimensionless curve references are stored as Text, so any GUID must
			// be supplied in string form; WasConstructed is a Boolean column.
			AddFieldType(miscMetaDataCache, "StormEvent_Source", FieldDataType.Text, stormEventCollection, "StormEvent_Source");
			AddFieldType(miscMetaDataCache, "StormEvent_WasConstructed", FieldDataType.Boolean, stormEventCollection, "StormEvent_WasConstructed");
			AddFieldType(miscMetaDataCache, "StormEvent_StormEventDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, stormEventCollection, null, "StormEvent_StormEventDepth");
			AddFieldType(miscMetaDataCache, "StormEvent_StormEventDuration", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "StormEvent_StormEventDuration");
			AddFieldType(miscMetaDataCache, "StormEvent_DimensionlessCurveLibraryGUID", FieldDataType.Text, stormEventCollection, "StormEvent_DimensionlessCurveLibraryGUID");
			AddFieldType(miscMetaDataCache, "StormEvent_DimensionlessCurveGUID", FieldDataType.Text, stormEventCollection, "StormEvent_DimensionlessCurveGUID");

			// Of the Chicago storm parameters, only ConstB is tagged Minutes; CoeffA, ExpoC and
			// FractionR carry None.
			AddFieldType(miscMetaDataCache, "ChicagoStormType_CoeffA", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "ChicagoStormType_CoeffA");
			AddFieldType(miscMetaDataCache, "ChicagoStormType_ConstB", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, stormEventCollection, null, "ChicagoStormType_ConstB");
			AddFieldType(miscMetaDataCache, "ChicagoStormType_ExpoC", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "ChicagoStormType_ExpoC");
			AddFieldType(miscMetaDataCache, "ChicagoStormType_FractionR", FieldDataType.Real, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "ChicagoStormType_FractionR");
			AddFieldType(miscMetaDataCache, "ChicagoStormType_WasConstructed", FieldDataType.Boolean, stormEventCollection, "ChicagoStormType_WasConstructed");

			MetaDataCache.EnumeratedTypeMemberRow[] stormEventTypeEnumerations;
			// StormEventType is not built with AddEnumeratedFieldType. It is created as an
			// Enumerated field with the collection row as parent, and its member rows are added by
			// hand below with stormEventTypeRow as their field.
			MetaDataCache.FieldTypeRow stormEventTypeRow = AddFieldType(miscMetaDataCache, "StormEventType", FieldDataType.Enumerated, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "StormEventType");
			string[] stormEventTypeNames = Enum.GetNames(typeof(StormEventType));
			// The cast to int[] relies on StormEventType having a 32-bit underlying type; an enum
			// of another size would make the cast throw InvalidCastException at run time.
			int[] stormEventTypeValues = (int[])Enum.GetValues(typeof(StormEventType));
			stormEventTypeEnumerations = new MetaDataCache.EnumeratedTypeMemberRow[stormEventTypeValues.Length];
			// Names and values are filled by position, so entry i of the names matches entry i of
			// the values, and the array index equals the enum value only while the values run 0,
			// 1, 2 with no gaps. The lookups stormEventTypeEnumerations[(int)StormEventType.IDFStormEvent]
			// and the like depend on that.
			for (int i = 0; i < stormEventTypeNames.Length; i++)
			{
				// Each member row receives the enum name twice, an empty description,
				// stormEventTypeRow as its field and the enum value as its stored value. The
				// trailing true and two nulls are the same for every member.
				stormEventTypeEnumerations[i] = miscMetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(stormEventTypeNames[i], stormEventTypeNames[i], "", stormEventTypeRow, stormEventTypeValues[i],
					true, null, null);
			}

			MetaDataCache.EnumeratedTypeMemberRow[] chicagoStormDataFormatEnumerations;
			// ChicagoStormDataFormatType is built the same way from ChicagoStormDataFormat, as
			// another per-entry enumerated column whose member rows are kept in
			// chicagoStormDataFormatEnumerations.
			MetaDataCache.FieldTypeRow chicagoStormDataFormatTypeRow = AddFieldType(miscMetaDataCache, "ChicagoStormDataFormatType", FieldDataType.Enumerated, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "ChicagoStormDataFormatType");
			string[] chicagoStormDataFormatTypeNames = Enum.GetNames(typeof(ChicagoStormDataFormat));
			int[] chicagoStormDataFormatTypeValues = (int[])Enum.GetValues(typeof(ChicagoStormDataFormat));
			chicagoStormDataFormatEnumerations = new MetaDataCache.EnumeratedTypeMemberRow[chicagoStormDataFormatTypeValues.Length];
			for (int i = 0; i < chicagoStormDataFormatTypeNames.Length; i++)
			{
				chicagoStormDataFormatEnumerations[i] = miscMetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(chicagoStormDataFormatTypeNames[i], chicagoStormDataFormatTypeNames[i], "", chicagoStormDataFormatTypeRow, chicagoStormDataFormatTypeValues[i],
					true, null, null);
			}



			// Giving a field both a parent enumeration member and a CollectionFieldTypeID ties it
			// to StormEventType.IDFStormEvent and places it inside each storm event entry. Without the ID it
			// would be attached to the group as a whole.
			MetaDataCache.FieldTypeRow idfCurveCountRow = AddFieldType(miscMetaDataCache, "IDFCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.IDFStormEvent], "IDFCurveCount");
			// The ID is read from the row returned when StormEventsCollection was registered, so
			// that registration has to stay above this point.
			idfCurveCountRow.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			// IDFCurve is a nested collection: it is gated on IDFStormEvent, placed inside each
			// storm event entry, and is itself the parent of the time and intensity columns below.
			MetaDataCache.FieldTypeRow idfCurveField = AddFieldType(miscMetaDataCache, "IDFCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.IDFStormEvent], "IDFCurve");
			idfCurveField.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			// These two columns name idfCurveField as their collection parent, which gives three
			// levels: group, storm event entry, curve point. IDFTime is tagged Minutes and
			// IDFIntensity Inches.
			AddFieldType(miscMetaDataCache, "IDFCurve_IDFTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, idfCurveField, null, "IDFCurve_IDFTime");
			AddFieldType(miscMetaDataCache, "IDFCurve_IDFIntensity", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, idfCurveField, null, "IDFCurve_IDFIntensity");

			// The Chicago intensities list and the depth list are both gated on DepthStormEvent,
			// so a depth-type entry carries two separate nested collections, each with its own
			// count field.
			MetaDataCache.FieldTypeRow chicagoStormIntensitiesCountRow = AddFieldType(miscMetaDataCache, "ChicagoStormIntensitiesCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.DepthStormEvent], "ChicagoStormIntensitiesCount");
			chicagoStormIntensitiesCountRow.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			MetaDataCache.FieldTypeRow chicagoStormIntensitiesField = AddFieldType(miscMetaDataCache, "ChicagoStormIntensities", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.DepthStormEvent], "ChicagoStormIntensities");
			chicagoStormIntensitiesField.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			AddFieldType(miscMetaDataCache, "ChicagoStormIntensities_IDFTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, chicagoStormIntensitiesField, null, "ChicagoStormIntensities_IDFTime");
			AddFieldType(miscMetaDataCache, "ChicagoStormIntensities_IDFIntensity", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, chicagoStormIntensitiesField, null, "ChicagoStormIntensities_IDFIntensity");

			MetaDataCache.FieldTypeRow stormEventDepthsCountRow = AddFieldType(miscMetaDataCache, "StormEventDepthsCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.DepthStormEvent], "StormEventDepthsCount");
			stormEventDepthsCountRow.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			MetaDataCache.FieldTypeRow stormEventDepthsField = AddFieldType(miscMetaDataCache, "StormEventDepths", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.DepthStormEvent], "StormEventDepths");
			stormEventDepthsField.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			// StormEventDepths has a single Real column tagged Inches, so each of its rows holds
			// one depth value.
			AddFieldType(miscMetaDataCache, "StormEventDepths_StormEventDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, stormEventDepthsField, null, "StormEventDepths_StormEventDepth");

			MetaDataCache.FieldTypeRow stormEventIntensitiesCountRow = AddFieldType(miscMetaDataCache, "StormEventIntensitiesCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.IntensityStormEvent], "StormEventIntensitiesCount");

			// StormEventIntensities is gated on IntensityStormEvent and placed inside each entry
			// through CollectionFieldTypeID, like the other nested lists.
			MetaDataCache.FieldTypeRow stormEventIntensitiesField = AddFieldType(miscMetaDataCache, "StormEventIntensities", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, stormEventTypeEnumerations[(int)StormEventType.IntensityStormEvent], "StormEventIntensities");
			stormEventIntensitiesField.CollectionFieldTypeID = stormEventCollection.FieldTypeID;

			// Each intensity row holds one Real tagged with the Inches unit index.
			AddFieldType(miscMetaDataCache, "StormEventIntensities_StormEventIntensity", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, stormEventIntensitiesField, null, "StormEventIntensities_StormEventIntensity");

			// StormEventDepthType is one more per-entry enumerated column. Its member rows are not
			// kept in an array because nothing below gates a field on them.
			MetaDataCache.FieldTypeRow stormEventDepthTypeRow = AddFieldType(miscMetaDataCache, "StormEventDepthType", FieldDataType.Enumerated, UnitConversionManager.UnitIndex.None, stormEventCollection, null, "StormEventDepthType");
			// Reassigning these two arrays leaves stormEventTypeEnumerations unchanged, since that
			// array holds the row objects built from the earlier contents.
			stormEventTypeNames = Enum.GetNames(typeof(StormEventDepthType));
			stormEventTypeValues = (int[])Enum.GetValues(typeof(StormEventDepthType));
			for (int i = 0; i < stormEventTypeNames.Length; i++)
			{
				// Members take the StormEventDepthType names and values in the same positional
				// pairing as the StormEventType loop.
				miscMetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(stormEventTypeNames[i], stormEventTypeNames[i], string.Empty, stormEventDepthTypeRow, stormEventTypeValues[i],
					true, null, null);
			}

			// The returned schema holds every enumeration, field type and member row added above.
			return schemaVersion;
		}

		/// <summary>
		/// Registers a flat gas pipe schema: each of the thirteen fields uses the overload with a
		/// unit index and a label but no parent, so all of them sit directly on the pipe type.
		/// </summary>
		private SchemaVersion GasPipeTypeLibraryMetaData()
		{
			// This version uses the same four numbers as the air-flow curve schema below.
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 5);
			MetaDataCache miscMetaDataCache = schemaVersion.MetaDataCache;
			// The registration passes string.Empty as its second argument, unlike the storm event
			// group library.
			miscMetaDataCache.SupportElementType.AddSupportElementTypeRow("GasPipeTypeLibrary", string.Empty, string.Empty, true, "", string.Empty);

			// Diameters, wall thickness and DarcyWeisbachE are all tagged UnitIndex.Inches, while
			// PressureStage is tagged PoundsPerSquareInch.
			AddFieldType(miscMetaDataCache, "GasPipeType_InnerDiameter", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, "GasPipeType_InnerDiameter");
			AddFieldType(miscMetaDataCache, "GasPipeType_PressureStage", FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerSquareInch, "GasPipeType_PressureStage");
			AddFieldType(miscMetaDataCache, "GasPipeType_OuterDiameter", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, "GasPipeType_OuterDiameter");
			AddFieldType(miscMetaDataCache, "GasPipeType_WallThickness", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, "GasPipeType_WallThickness");
			AddFieldType(miscMetaDataCache, "GasPipeType_DarcyWeisbachE", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, "GasPipeType_DarcyWeisbachE");
			// SpecificWeight is tagged PoundsForcePerCubicFoot.
			AddFieldType(miscMetaDataCache, "GasPipeType_SpecificWeight", FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsForcePerCubicFoot, "GasPipeType_SpecificWeight");
			// Vendor, Material and OrderNumber are Text, and UseForDesign is Boolean. They still
			// pass UnitIndex.None because this overload takes a unit argument.
			AddFieldType(miscMetaDataCache, "GasPipeType_Vendor", FieldDataType.Text, UnitConversionManager.UnitIndex.None, "GasPipeType_Vendor");
			AddFieldType(miscMetaDataCache, "GasPipeType_Material", FieldDataType.Text, UnitConversionManager.UnitIndex.None, "GasPipeType_Material");
			AddFieldType(miscMetaDataCache, "GasPipeType_OrderNumber", FieldDataType.Text, UnitConversionManager.UnitIndex.None, "GasPipeType_OrderNumber");
			AddFieldType(miscMetaDataCache, "GasPipeType_UseForDesign", FieldDataType.Boolean, UnitConversionManager.UnitIndex.None, "GasPipeType_UseForDesign");
			// The design limits and cost carry their own unit indexes: PercentSlope for
			// MaxSpecificHeadloss, VelocityFeetPerSecond for MaxVelocity and DollarsPerFoot for
			// Costs.
			AddFieldType(miscMetaDataCache, "GasPipeType_MaxSpecificHeadloss", FieldDataType.Real, UnitConversionManager.UnitIndex.PercentSlope, "GasPipeType_MaxSpecificHeadloss");
			AddFieldType(miscMetaDataCache, "GasPipeType_MaxVelocity", FieldDataType.Real, UnitConversionManager.UnitIndex.VelocityFeetPerSecond, "GasPipeType_MaxVelocity");
			AddFieldType(miscMetaDataCache, "GasPipeType_Costs", FieldDataType.Real, UnitConversionManager.UnitIndex.DollarsPerFoot, "GasPipeType_Costs");

			return schemaVersion;
		}

		/// <summary>
		/// Registers the air-flow curve library, whose only table is a flow-versus-pressure
		/// collection with a count kept beside it.
		/// </summary>
		private SchemaVersion AirFlowCurveMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 5);
			MetaDataCache miscMetaDataCache = schemaVersion.MetaDataCache;
			miscMetaDataCache.SupportElementType.AddSupportElementTypeRow("AirFlowCurveLibrary", string.Empty, string.Empty, true, "", string.Empty);

			// The collection row is created first and held in airFlowPressureCurve so the Flow and
			// Pressure columns can name it as their parent.
			MetaDataCache.FieldTypeRow airFlowPressureCurve = AddFieldType(miscMetaDataCache, "AirFlowPressureCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, "AirFlowPressureCurve");

			// The count passes null for both parents, so it stays at library level next to the
			// collection rather than inside it.
			AddFieldType(miscMetaDataCache, "AirFlowPressureCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, null, "AirFlowPressureCurveCount");
			// Flow is tagged CFM and Pressure the Inches unit index; each row of the collection
			// pairs one value of each.
			AddFieldType(miscMetaDataCache, "AirFlowPressureCurve_Flow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFM, airFlowPressureCurve, null, "AirFlowPressureCurve_Flow");
			AddFieldType(miscMetaDataCache, "AirFlowPressureCurve_Pressure", FieldDataType.Real, UnitConversionManager.UnitIndex.Inches, airFlowPressureCurve, null, "AirFlowPressureCurve_Pressure");

			return schemaVersion;
		}
	}

}
