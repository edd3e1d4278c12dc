/*
 * Turns one control-structure orifice into SWMM input by registering the orifice fields for the
 * shared control-structure data chunk and then writing an ORIFICES row and a matching XSECTIONS
 * row for the current element. ApplyOutletFieldsToDataChunk lists the fields that
 * BuildSwmmInputSections later reads from ControlStructureDataChunk by CurrentID. The outlet base
 * builder runs last, after the orifice-specific columns and the cross-section are filled.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.Support;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  public class OrificeSwmmInputAdapter : OutletSwmmInputAdapter
  {
    #region Constructors
    public OrificeSwmmInputAdapter(DynamicDomainDataSet proj, SwmmInputFile file, ControlElementInputAdapter elementAdapter, GarvivikSwmmInputBuilder builder)
      : base(proj, file, elementAdapter, builder)
    {
    }
    #endregion

    #region Adapter interface functions
    /// <summary>
    /// Registers the shape as a bulk entry and each other orifice field as an individual entry,
    /// then hands the whole list to SwmmDataHelper to apply to the chunk.
    /// </summary>
    protected override void ApplyOutletFieldsToDataChunk(DataChunk dataChunk)
    {
      var manager = new DataManager();
      manager.AddEntry("CsOrificeShape", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Bulk);
      manager.AddEntry("CsOrificeStructureType_CsOrificeCoefficient", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_ParamContext);
      manager.AddEntry("CsOrificeStructureType_OrificeOpenCloseTime", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_Time);
      manager.AddEntry("CsStructureOrificeType", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual);
      manager.AddEntry("CsCircleOrificeType_CsOrificeDiameter", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_ParamContext);
      manager.AddEntry("CsRectangleOrificeType_CsOrificeHeight", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_ParamContext);
      manager.AddEntry("CsRectangleOrificeType_CsOrificeWidth", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_ParamContext);
      SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);
    }

    public override void BuildSwmmInputSections()
    {
      //Build ORIFICES record
      var orificesSection = (SwmmOrificesInputSection)InputFile.GetSection("ORIFICES");
      var oriRow = orificesSection.NewInputRow();
      // CurrentRow is set to the ORIFICES row and is not changed to the XSECTIONS row below, so it
      // still refers to the orifice row when the base builder runs.
      CurrentRow = oriRow;

      // The coefficient is written without units, and the open/close time is written in hours.
      MapUnitizedValueToSection(ControlStructureDataChunk, oriRow, "CsOrificeStructureType_CsOrificeCoefficient", "Coefficient", Syrofen.Support.Units.Unit.UnitlessUnit);
      MapUnitizedValueToSection(ControlStructureDataChunk, oriRow, "CsOrificeStructureType_OrificeOpenCloseTime", "TimeOpenClose", Syrofen.Support.Units.Unit.Hours);
      // Only the bottom-outlet value maps to BOTTOM, and any other orifice type is written as
      // SIDE.
      MapValueToSection<CsStructureOrificeTypeEnum>(ControlStructureDataChunk, oriRow, "CsStructureOrificeType", "Type", orifType => orifType == CsStructureOrificeTypeEnum.CsBottomOutletType ? "BOTTOM" : "SIDE");


      //Build XSECTIONS record
      var xSectionsSection = (SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");
      var xRow = xSectionsSection.NewInputRow();
      // The cross-section row uses the orifice's own label as its Link value, which ties it to the
      // ORIFICES row.
      MapValueToSection(CurrentLabel, xRow, "Link");

      // Only circular and rectangular shapes get a Type and geometry, and any other shape value
      // leaves the XSECTIONS row without them. Lengths are written in feet. A circle puts its
      // diameter in Geom1, while a rectangle with height 2 and width 3 gives Geom1 = 2 and Geom2 =
      // 3.
      switch ((CsOrificeShapeEnum)ControlStructureDataChunk.GetValue("CsOrificeShape", CurrentID))
      {
        case CsOrificeShapeEnum.CsCircleOrificeType:
          MapValueToSection(SwmmXSectionInputSection.SectionTypes.CIRCULAR.ToString(), xRow, "Type");
          MapUnitizedValueToSection(ControlStructureDataChunk, xRow, "CsCircleOrificeType_CsOrificeDiameter", "Geom1", Syrofen.Support.Units.Unit.Feet);
          break;
        case CsOrificeShapeEnum.CsRectangleOrificeType:
          MapValueToSection(SwmmXSectionInputSection.SectionTypes.RECT_CLOSED.ToString(), xRow, "Type");
          MapUnitizedValueToSection(ControlStructureDataChunk, xRow, "CsRectangleOrificeType_CsOrificeHeight", "Geom1", Syrofen.Support.Units.Unit.Feet);
          MapUnitizedValueToSection(ControlStructureDataChunk, xRow, "CsRectangleOrificeType_CsOrificeWidth", "Geom2", Syrofen.Support.Units.Unit.Feet);
          break;
      }

      // Runs the shared outlet logic only after all orifice-specific data has been mapped.
      base.BuildSwmmInputSections();
    }
    #endregion
  }
}
