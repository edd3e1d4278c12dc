/*
 * Declares the metadata for two library schemas, a QqpTemplate library and an Inlet library, as
 * support element types and field type rows in a MetaDataCache. Each public-facing builder creates
 * its own SchemaVersion, registers a support element type, and then adds field types through the
 * shared AddFieldType and AddEnumeratedFieldType helpers. The Inlet builder hands its cache to
 * private helpers that each add one group of fields. Some groups are attached to a specific
 * InletType member row. Repeating data is modelled as a Collection field, a sibling Integer count
 * field, and child fields that name the collection row as their parent.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// Builds the standard engineering type tables (EngineeringTypesSchema.sql) for the StandardSchemaProvider so they
   /// can be consumed from embedded resources rather then expecting the SDK to provide these on install.
   /// </summary>
   internal partial class StandardEngineeringTypeSchemaBuilder
   {
      /// <summary>
      /// Builds the QqpTemplate library schema: five scalar minute-valued fields plus one repeating
      /// collection of unitless reals, and returns the populated SchemaVersion.
      /// </summary>
      private SchemaVersion QqpTemplateLibraryMetaData()
      {
         #region Setup
         // Each library gets its own SchemaVersion, and the field rows below are written into this
         // version's cache only.
         SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
         MetaDataCache metaDataCache = schemaVersion.MetaDataCache;
         // Registers the library as a support element type; the string arguments other than the
         // name are passed empty.
         metaDataCache.SupportElementType.AddSupportElementTypeRow("QqpTemplateLibrary", string.Empty, string.Empty, true, "", string.Empty);
         #endregion
         #region QqpTemplate Table Fields

         // These five fields are flat fields of the library itself, with no parent collection,
         // stored in minutes.
         AddFieldType(metaDataCache, "QqpTemplate_Tc1", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, "QqpTemplate_Tc1");
         AddFieldType(metaDataCache, "QqpTemplate_Tc2", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, "QqpTemplate_Tc2");
         AddFieldType(metaDataCache, "QqpTemplate_Tc3", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, "QqpTemplate_Tc3");
         AddFieldType(metaDataCache, "QqpTemplate_Tc4", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, "QqpTemplate_Tc4");
         AddFieldType(metaDataCache, "QqpTemplate_Tc5", FieldDataType.Real, UnitConversionManager.UnitIndex.Minutes, "QqpTemplate_Tc5");
         // The returned collection row is kept because the child fields below must name it as
         // their parent; it therefore has to be created first.
         MetaDataCache.FieldTypeRow QqpTemplateCollection = AddFieldType(metaDataCache, "QqpTemplateCollection", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, "QqpTemplateCollection");

         #endregion
         #region QqpTemplateCollection Fields

         // Collection members pass the collection row as parent and null for the enumerated member
         // parent, so each row of the collection carries one value for each of these six fields.
         AddFieldType(metaDataCache, "QqpTemplateCollection_Ttc", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection, null,
                                   "QqpTemplateCollection_Ttc");

         AddFieldType(metaDataCache, "QqpTemplateCollection_Qqp1", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection,
                                   null, "QqpTemplateCollection_Qqp1");

         AddFieldType(metaDataCache, "QqpTemplateCollection_Qqp2", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection,
                                   null, "QqpTemplateCollection_Qqp2");

         AddFieldType(metaDataCache, "QqpTemplateCollection_Qqp3", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection,
                                   null, "QqpTemplateCollection_Qqp3");

         AddFieldType(metaDataCache, "QqpTemplateCollection_Qqp4", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection,
                                   null, "QqpTemplateCollection_Qqp4");

         AddFieldType(metaDataCache, "QqpTemplateCollection_Qqp5", FieldDataType.Real, UnitConversionManager.UnitIndex.None, QqpTemplateCollection,
                                   null, "QqpTemplateCollection_Qqp5");

         // The count field is added without a parent, so it sits beside the collection rather than
         // inside it.
         AddFieldType(metaDataCache, "QqpTemplateCollectionCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, "QqpTemplateCollectionCount");

         #endregion

         return schemaVersion;
      }

      /// <summary>
      /// Builds the Inlet library schema from the InletType enumeration and a set of helper
      /// methods, some tied to individual InletType members, and returns the populated
      /// SchemaVersion.
      /// </summary>
      private SchemaVersion InletLibraryMetaData()
      {
         #region Setup
         SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 4);

         MetaDataCache metaDataCache = schemaVersion.MetaDataCache;
         metaDataCache.SupportElementType.AddSupportElementTypeRow("InletLibrary", string.Empty, string.Empty, true, "", string.Empty);

         // Receives the member rows created for InletType. Later steps pick entries by position,
         // so the helpers' fields attach to whatever member occupies that position.
         MetaDataCache.EnumeratedTypeMemberRow[] members;
         AddEnumeratedFieldType(metaDataCache, "InletType", typeof (InletType), "InletType", out members);
         #endregion

         #region Inlet Tables
         #region Main Store Table Fields
         // Structure dimensions are plain fields in feet, shared by every inlet regardless of
         // type.
         AddFieldType(metaDataCache, "Inlet_StructureLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "Inlet_StructureLength");
         AddFieldType(metaDataCache, "Inlet_StructureWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "Inlet_StructureWidth");
         #endregion
         #region CurbOpening Table Fields
         // The curb opening, grate and design length helpers add fields with no member parent. The
         // slot, generic and captured flow helpers take a member row instead.
         InletCurbOpeningLibraryMetaData(ref metaDataCache);
         #endregion
         #region Grate Table Fields
         InletGrateLibraryMetaData(ref metaDataCache);
         #endregion
         #endregion
         #region Design Length Collection Fields
         InletDesignLengthMetaData(ref metaDataCache);
         #endregion
         #region Slot Table Fields
         // Indexes 4, 5, 6 and 8 are positional. If AddEnumeratedFieldType returns fewer than nine
         // rows, members[8] throws IndexOutOfRangeException.
         InletSlotLibraryMetaData(ref metaDataCache, members[4]);
         #endregion
         #region Generic Table Fields
         InletGenericLibraryMetaData(ref metaDataCache, members[5]);
         #endregion
         #region Captured Flow Curves
         InletDepthCapturedFlowLibraryMetaData(ref metaDataCache, members[6]);
         #endregion
         #region Designable Grate Types
         // Adds an enumerated field owned by members[8], which is the same member that owns the
         // design grating collection and count added next.
         AddEnumeratedFieldType(metaDataCache, "CatchBasinGratingType", typeof (CatchBasinGratingType), "CatchBasinGratingType", members[8]);
         // A collection owned by an InletType member: the parent collection argument is null and
         // the member row is supplied instead.
         MetaDataCache.FieldTypeRow gratingKinds = AddFieldType(metaDataCache, "DesignGratingTypes", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null,
                                                                members[8], "DesignGratingTypes");
         MetaDataCache.EnumeratedTypeMemberRow[] parentGratingMemberRows;
         // Adds the enumerated field as a child of the gratingKinds collection. The member rows it
         // returns in parentGratingMemberRows are not used further here.
         AddEnumeratedFieldTypeToCollection(metaDataCache, "DesignGratingTypes_GratingTypes", typeof (DesignGratingType), "DesignGratingTypes_GratingTypes", gratingKinds,
                                            out parentGratingMemberRows);
         // The count is owned by the same member row as its collection, keeping the collection and
         // its count together under members[8].
         AddFieldType(metaDataCache, "DesignGratingTypesCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, members[8],
                      "DesignGratingTypesCount");
         #endregion

         return schemaVersion;
      }

      /// <summary>
      /// Adds curb opening fields with no parent. The helpers only add rows through the cache and
      /// never assign the ref parameter.
      /// </summary>
      private void InletCurbOpeningLibraryMetaData(ref MetaDataCache metaDataCache)
      {
         AddFieldType(metaDataCache, "InletType_CurbOpeningHeight", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "InletType_CurbOpeningHeight");
         AddFieldType(metaDataCache, "InletType_DefaultCurbOpeningLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet,
                      "InletType_DefaultCurbOpeningLength");
         AddFieldType(metaDataCache, "InletType_LocalDepression", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "InletType_LocalDepression");
         AddFieldType(metaDataCache, "InletType_ThroatAngle", FieldDataType.Real, UnitConversionManager.UnitIndex.AngleDegrees, "InletType_ThroatAngle");
         AddFieldType(metaDataCache, "InletType_DepressionWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "InletType_DepressionWidth");
         // Uses the overload without an out parameter or parent, so the member rows of
         // CurbInletThroatType are not returned here.
         AddEnumeratedFieldType(metaDataCache, "CurbInletThroatType", typeof (CurbInletThroatType), "CurbInletThroatType");
      }

      /// <summary>
      /// Adds the grate type enumeration and two grate dimensions in feet, all without a parent.
      /// </summary>
      private void InletGrateLibraryMetaData(ref MetaDataCache metaDataCache)
      {
         AddEnumeratedFieldType(metaDataCache, "GrateType", typeof (GrateTypeType), "GrateType");
         AddFieldType(metaDataCache, "InletType_DefaultGrateLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "InletType_DefaultGrateLength");
         AddFieldType(metaDataCache, "InletType_GrateWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "InletType_GrateWidth");
      }

      /// <summary>
      /// Both slot dimensions are stored in feet and owned by the supplied InletType member row.
      /// </summary>
      private void InletSlotLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
      {
         AddFieldType(metaDataCache, "SlotType_DefaultSlotLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, null, parentMemberRow,
                      "SlotType_DefaultSlotLength");
         AddFieldType(metaDataCache, "SlotType_SlotWidth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, null, parentMemberRow, "SlotType_SlotWidth");
      }

      /// <summary>
      /// Adds a flow-to-captured-flow curve for the supplied member: a collection, its count, and
      /// two CFS child fields.
      /// </summary>
      private void InletGenericLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
      {
         // The collection row returned here is the parent for the two child fields added below, so
         // it must be created before them.
         MetaDataCache.FieldTypeRow flowCapCollection = AddFieldType(metaDataCache, "InletInflowCaptureCurve", FieldDataType.Collection,
                                                                     UnitConversionManager.UnitIndex.None, null, parentMemberRow, "InletInflowCaptureCurve");
         AddFieldType(metaDataCache, "InletInflowCaptureCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, parentMemberRow,
                      "InletInflowCaptureCurveCount");
         // Child rows name the collection and pass null for the member parent, because ownership
         // by the member is already carried by the collection.
         AddFieldType(metaDataCache, "InletInflowCaptureCurve_FlowToInlet", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, flowCapCollection,
                      null, "InletInflowCaptureCurve_FlowToInlet");
         AddFieldType(metaDataCache, "InletInflowCaptureCurve_FlowCaptured", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, flowCapCollection,
                      null, "InletInflowCaptureCurve_FlowCaptured");
      }

      /// <summary>
      /// Adds a depth-to-captured-flow curve owned by the supplied member, following the same
      /// collection, count and child layout as the generic inflow curve.
      /// </summary>
      private void InletDepthCapturedFlowLibraryMetaData(ref MetaDataCache metaDataCache, MetaDataCache.EnumeratedTypeMemberRow parentMemberRow)
      {
         MetaDataCache.FieldTypeRow depthCaptureCollection = AddFieldType(metaDataCache, "DepthCapturedFlowCurve", FieldDataType.Collection,
                                                                          UnitConversionManager.UnitIndex.None, null, parentMemberRow, "DepthCapturedFlowCurve");
         AddFieldType(metaDataCache, "DepthCapturedFlowCurveCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, parentMemberRow,
                      "DepthCapturedFlowCurveCount");
         // Depth is stored in feet and captured flow in CFS, so each curve row pairs one length
         // with one flow.
         AddFieldType(metaDataCache, "DepthCapturedFlowCurve_Depth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, depthCaptureCollection,
                      null, "DepthCapturedFlowCurve_Depth");
         AddFieldType(metaDataCache, "DepthCapturedFlowCurve_CapturedFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, depthCaptureCollection,
                      null, "DepthCapturedFlowCurve_CapturedFlow");
      }

      /// <summary>
      /// Adds a design length collection with no member parent. Its count, like the QqpTemplate
      /// count, sits outside the collection.
      /// </summary>
      private void InletDesignLengthMetaData(ref MetaDataCache metaDataCache)
      {
         MetaDataCache.FieldTypeRow lengthCollection = AddFieldType(metaDataCache, "DesignLengthCollection", FieldDataType.Collection, UnitConversionManager.UnitIndex.None,
                                                                    "DesignLengthCollection");
         AddFieldType(metaDataCache, "DesignLengthCollectionCount", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, "DesignLengthCollectionCount");
         // The collection's only child field is one design length in feet per row.
         AddFieldType(metaDataCache, "DesignLengthCollection_DesignLength", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, lengthCollection, null,
                      "DesignLengthCollection_DesignLength");
      }
   }
}
