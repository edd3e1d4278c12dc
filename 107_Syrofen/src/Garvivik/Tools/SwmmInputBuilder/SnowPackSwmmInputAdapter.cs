/*
 * Writes the SNOWPACK section of a SWMM input file from the snow pack support elements. The
 * constructor reads every snow pack field once into a dictionary keyed by pack ID. Before each
 * read it sets the field's working unit: Fahrenheit for temperatures, inches for depths and
 * unitless for fractions. BuildSwmmInputSections then walks all pack IDs and emits rows from those
 * cached maps, converting the Fahrenheit and inch values to the file's unit system. The pack being
 * written is kept in a field so that the CurrentID and CurrentLabel overrides describe it, and
 * removal rows also check that their target catchment exists.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  public class SnowPackSwmmInputAdapter : GarvivikSwmmInputAdapter
  {
    /// <summary>
    /// Snow removal settings keyed by pack ID. The catchment map holds the target catchment ID, and
    /// the write loop treats null as no target; the depth map holds inches.
    /// </summary>
    private IDictionary m_snowTransferredToCatchmentIdMap;
    private IDictionary m_snowRemovalDepthMap;

    /// <summary>
    /// Removal and plowing fractions keyed by pack ID, each read as a plain unitless ratio.
    /// </summary>
    private IDictionary m_fractionTransferfedOutMap;
    private IDictionary m_fractionTransferredToImperviousMap;
    private IDictionary m_fractionTransferredToPerviousMap;
    private IDictionary m_fractionMeltImmediateMap;
    private IDictionary m_fractionSnowMovedToCatchmentMap;
    private IDictionary m_fractionPlowableImperviousAreaMap;


    /// <summary>
    /// Plowable-area parameters keyed by pack ID. The melt coefficients are read with no working
    /// unit set, temperatures are in Fahrenheit and depths are in inches.
    /// </summary>
    private IDictionary m_plowableMinMeltCoeffMap;
    private IDictionary m_plowableMaxMeltCoeffMap;
    private IDictionary m_plowableBaseTemperatureMap;
    private IDictionary m_plowableFractionFreeWaterCapMap;
    private IDictionary m_plowableInitialSnowDepthMap;
    private IDictionary m_plowableInitialFreeWaterMap;

    /// <summary>
    /// Impervious-area parameters, in the same units as the plowable ones, plus the depth at full
    /// cover in inches.
    /// </summary>
    private IDictionary m_imperviousMinMeltCoeffMap;
    private IDictionary m_imperviousMaxMeltCoeffMap;
    private IDictionary m_imperviousBaseTemperatureMap;
    private IDictionary m_imperviousFractionFreeWaterCapMap;
    private IDictionary m_imperviousInitialSnowDepthMap;
    private IDictionary m_imperviousInitialFreeWaterMap;
    private IDictionary m_imperviousDepthAtFullCoverMap;

    /// <summary>
    /// Pervious-area parameters, laid out like the impervious ones.
    /// </summary>
    private IDictionary m_perviousMinMeltCoeffMap;
    private IDictionary m_perviousMaxMeltCoeffMap;
    private IDictionary m_perviousBaseTemperatureMap;
    private IDictionary m_perviousFractionFreeWaterCapMap;
    private IDictionary m_perviousInitialSnowDepthMap;
    private IDictionary m_perviousInitialFreeWaterMap;
    private IDictionary m_perviousDepthAtFullCoverMap;


    /// <summary>
    /// The manager that every snow pack field comes from, and each pack's label as stored, spaces
    /// included.
    /// </summary>
    private ISupportElementManager m_snowPackMan;
    private IDictionary m_snowPackLabelMap;

    /// <summary>
    /// The base receives null as its third argument. Every field is read here, so this instance
    /// does not see changes made to snow pack data after it is constructed.
    /// </summary>
    public SnowPackSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file) : base(domainDataSet, file,null)
    {
      InitalizeFields();
    }

    private void InitalizeFields()
    {
      // Snow pack type 250 selects the manager, and every map below is filled from it.
      m_snowPackMan = DynamicDomainDataSet.SupportElementManager(SnowPackElementTypeId);
      IField field = m_snowPackMan.ModelingElementField("Label");
      // The label comes from the modeling element field; all other values come from
      // SupportElementField.
      m_snowPackLabelMap = field.GetValues();

      // Request field 'Plowable Minimum Melt Coefficient'
      IField plowableMinMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_PlowableMinimumMeltCoefficient");
      // No working unit is set for melt coefficients, so they are read in the field's default unit
      // and later written as text without conversion.
      m_plowableMinMeltCoeffMap = plowableMinMeltCoeffField.GetValues();

      // Request field 'Plowable Maximum Melt Coefficient'
      IField plowableMaxMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_PlowableMaximumMeltCoefficient");
      m_plowableMaxMeltCoeffMap = plowableMaxMeltCoeffField.GetValues();


      // Request field 'Plowable Base Temperature'
      IField plowableBaseTemperatureField = m_snowPackMan.SupportElementField("SnowPack_PlowableBaseTemperature");
      ((IUnitizedField)plowableBaseTemperatureField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Fahrenheit;
      // Fahrenheit is set before GetValues so the map holds Fahrenheit values. That matches
      // Unit.Fahrenheit passed when the row is written, and changing only one of the two would
      // convert from the wrong unit.
      m_plowableBaseTemperatureMap = plowableBaseTemperatureField.GetValues();


      // Request field 'Plowable Free Water Capacity'
      IField plowableFractionFreeWaterCapacityField = m_snowPackMan.SupportElementField("SnowPack_PlowableFreeWaterCapacity");
      ((IUnitizedField)plowableFractionFreeWaterCapacityField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      // A unitless working unit keeps the value a plain ratio; for example, 0.1 stays 0.1 and is
      // written unchanged as text.
      m_plowableFractionFreeWaterCapMap = plowableFractionFreeWaterCapacityField.GetValues();


      // Request field 'Plowable Initial Snow Depth'
      IField plowableInitialSnowDepthField = m_snowPackMan.SupportElementField("SnowPack_PlowableInitialSnowDepth");
      ((IUnitizedField)plowableInitialSnowDepthField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      // Inches here pairs with Unit.Inches at write time, and the same pairing holds for every
      // depth map below.
      m_plowableInitialSnowDepthMap = plowableInitialSnowDepthField.GetValues();


      // Request field 'Plowable Initial Free Water'
      IField plowableInitialFreeWaterField = m_snowPackMan.SupportElementField("SnowPack_PlowableInitialFreeWater");
      ((IUnitizedField)plowableInitialFreeWaterField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_plowableInitialFreeWaterMap = plowableInitialFreeWaterField.GetValues();


      // Request field 'Impervious Minimum Melt Coefficient'
      IField imperviousMinMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_ImperviousMinimumMeltCoefficient");
      m_imperviousMinMeltCoeffMap = imperviousMinMeltCoeffField.GetValues();

      // Request field 'Impervious Maximum Melt Coefficient'
      IField imperviousMaxMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_ImperviousMaximumMeltCoefficient");
      m_imperviousMaxMeltCoeffMap = imperviousMaxMeltCoeffField.GetValues();

      // Request field 'Impervious Base Temperature'
      IField imperviousBaseTemperatureField = m_snowPackMan.SupportElementField("SnowPack_ImperviousBaseTemperature");
      ((IUnitizedField)imperviousBaseTemperatureField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Fahrenheit;
      // The same Fahrenheit pairing as for plowable applies to the impervious and pervious base
      // temperatures.
      m_imperviousBaseTemperatureMap = imperviousBaseTemperatureField.GetValues();

      // Request field 'Impervious Free Water Capacity'
      IField imperviousFractionFreeWaterCapacityField = m_snowPackMan.SupportElementField("SnowPack_ImperviousFreeWaterCapacity");
      ((IUnitizedField)imperviousFractionFreeWaterCapacityField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_imperviousFractionFreeWaterCapMap = imperviousFractionFreeWaterCapacityField.GetValues();

      // Request field 'Impervious Initial Snow Depth'
      IField imperviousInitialSnowDepthField = m_snowPackMan.SupportElementField("SnowPack_ImperviousInitialSnowDepth");
      ((IUnitizedField)imperviousInitialSnowDepthField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_imperviousInitialSnowDepthMap = imperviousInitialSnowDepthField.GetValues();

      // Request field 'Impervious Initial Free Water'
      IField imperviousInitialFreeWaterField = m_snowPackMan.SupportElementField("SnowPack_ImperviousInitialFreeWater");
      ((IUnitizedField)imperviousInitialFreeWaterField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_imperviousInitialFreeWaterMap = imperviousInitialFreeWaterField.GetValues();

      // Request field 'Impervious Depth At Full Cover'
      IField imperviousDepthAtFullCoverField = m_snowPackMan.SupportElementField("SnowPack_ImperviousDepthAtFullCover");
      ((IUnitizedField)imperviousDepthAtFullCoverField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      // Depth at full cover is read only for the impervious and pervious areas; plowable has no
      // such field.
      m_imperviousDepthAtFullCoverMap = imperviousDepthAtFullCoverField.GetValues();

      // Request field 'Pervious Minimum Melt Coefficient'
      IField perviousMinMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_PerviousMinimumMeltCoefficient");
      m_perviousMinMeltCoeffMap = perviousMinMeltCoeffField.GetValues();

      // Request field 'Pervious Maximum Melt Coefficient'
      IField perviousMaxMeltCoeffField = m_snowPackMan.SupportElementField("SnowPack_PerviousMaximumMeltCoefficient");
      m_perviousMaxMeltCoeffMap = perviousMaxMeltCoeffField.GetValues();

      // Request field 'Pervious Base Temperature'
      IField perviousBaseTemperatureField = m_snowPackMan.SupportElementField("SnowPack_PerviousBaseTemperature");
      ((IUnitizedField)perviousBaseTemperatureField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Fahrenheit;
      m_perviousBaseTemperatureMap = perviousBaseTemperatureField.GetValues();

      // Request field 'Pervious Free Water Capacity'
      IField perviousFractionFreeWaterCapacityField = m_snowPackMan.SupportElementField("SnowPack_PerviousFreeWaterCapacity");
      ((IUnitizedField)perviousFractionFreeWaterCapacityField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_perviousFractionFreeWaterCapMap = perviousFractionFreeWaterCapacityField.GetValues();

      // Request field 'Pervious Initial Snow Depth'
      IField perviousInitialSnowDepthField = m_snowPackMan.SupportElementField("SnowPack_PerviousInitialSnowDepth");
      ((IUnitizedField)perviousInitialSnowDepthField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_perviousInitialSnowDepthMap = perviousInitialSnowDepthField.GetValues();

      // Request field 'Pervious Initial Free Water'
      IField perviousInitialFreeWaterField = m_snowPackMan.SupportElementField("SnowPack_PerviousInitialFreeWater");
      ((IUnitizedField)perviousInitialFreeWaterField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_perviousInitialFreeWaterMap = perviousInitialFreeWaterField.GetValues();

      // Request field 'Pervious Depth At Full Cover'
      IField perviousDepthAtFullCoverField = m_snowPackMan.SupportElementField("SnowPack_PerviousDepthAtFullCover");
      ((IUnitizedField)perviousDepthAtFullCoverField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      m_perviousDepthAtFullCoverMap = perviousDepthAtFullCoverField.GetValues();

      // Request field 'Snow Removal Catchment'
      IField snowTransferredToCatchmentIdField = m_snowPackMan.SupportElementField("SnowPack_SnowCatchment");
      // No working unit is set, because these values are catchment element IDs rather than
      // quantities.
      m_snowTransferredToCatchmentIdMap = snowTransferredToCatchmentIdField.GetValues();

      // Request field 'Snow Removal Depth'
      IField snowRemovalDepthField = m_snowPackMan.SupportElementField("SnowPack_SnowRemovalDepth");
      ((IUnitizedField)snowRemovalDepthField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches;
      // The removal depth is read in inches and converted to the file's unit system when the
      // REMOVAL row is written.
      m_snowRemovalDepthMap = snowRemovalDepthField.GetValues();

      // Request field 'Fraction Snow Transferred Out'
      IField fractionTransferfedOutField = m_snowPackMan.SupportElementField("SnowPack_SnowTransferredOut");
      ((IUnitizedField)fractionTransferfedOutField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_fractionTransferfedOutMap = fractionTransferfedOutField.GetValues();

      // Request field 'Fraction of Snow Transferred to Impervious Area'
      IField fractionTransferredToImperviousField = m_snowPackMan.SupportElementField("SnowPack_SnowTransfereredImpervious");
      ((IUnitizedField)fractionTransferredToImperviousField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_fractionTransferredToImperviousMap = fractionTransferredToImperviousField.GetValues();

      // Request field 'Fraction of Snow Transferred to Pervious Area'
      IField fractionTransferredToPerviousField = m_snowPackMan.SupportElementField("SnowPack_SnowTransferredPervious");
      ((IUnitizedField)fractionTransferredToPerviousField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_fractionTransferredToPerviousMap = fractionTransferredToPerviousField.GetValues();

      // Request field 'Fraction of Removed Snow Converted to Immediate Melt'
      IField fractionMeltImmediateField = m_snowPackMan.SupportElementField("SnowPack_SnowMeltImmediate");
      ((IUnitizedField)fractionMeltImmediateField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      m_fractionMeltImmediateMap = fractionMeltImmediateField.GetValues();

      // Request field 'Fraction of Removed Snow Moved to Another Catchment'
      IField fractionSnowMovedToCatchmentField = m_snowPackMan.SupportElementField("SnowPack_SnowMovedCatchment");
      ((IUnitizedField)fractionSnowMovedToCatchmentField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      // All six removal-related fractions, from here through the plowable impervious area, are
      // read unitless.
      m_fractionSnowMovedToCatchmentMap = fractionSnowMovedToCatchmentField.GetValues();

      // Request field 'Fraction of Plowable Impervious Area'
      IField fractionPlowableImperviousAreaField = m_snowPackMan.SupportElementField("SnowPack_PlowableImperviousArea");
      ((IUnitizedField)fractionPlowableImperviousAreaField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
      // This fraction is written on the PLOWABLE row, not the REMOVAL row.
      m_fractionPlowableImperviousAreaMap = fractionPlowableImperviousAreaField.GetValues();
    }

    /// <summary>
    /// The element type ID for snow packs. The manager lookup, the ElementType override and the
    /// catchment notification all use it.
    /// </summary>
    const int SnowPackElementTypeId = 250;

    /// <summary>
    /// Writes four rows per snow pack, PLOWABLE, IMPERVIOUS, PERVIOUS and REMOVAL, in that order
    /// and under the same label. Depths and temperatures are converted to the file's unit system
    /// and the other values are written in the invariant culture.
    /// </summary>
    private int m_currentPackId;

    /// <summary>
    /// Returns the pack being written while BuildSwmmInputSections runs, or the last pack written
    /// after it ends; before the first run it is 0.
    /// </summary>
    public override int CurrentID
    {
      get { return m_currentPackId; }
    }

    protected override string CurrentLabel
    {
      // Returns the stored label with its spaces, unlike the underscored label written to the
      // rows.
      get { return (string)m_snowPackLabelMap[m_currentPackId]; }
    }

    protected override int ElementType
    {
      get { return SnowPackElementTypeId; }
    }

    public override void BuildSwmmInputSections()
    {
      // The cast requires the file's SNOWPACK section to be a SwmmSnowPackInputSection.
      SwmmSnowPackInputSection snowSection = (SwmmSnowPackInputSection)InputFile.GetSection("SNOWPACK");

      // Catchment IDs are fetched once, before the loop, and are used only for the membership test
      // on removal targets.
      HmIDCollection catchmentElementIDs = DynamicDomainDataSet.CatchmentElementManager.ElementIDs();
      HmIDCollection packIDs = m_snowPackMan.ElementIDs();
      foreach (int packId in packIDs)
      {
        // Set before any row is created, so the CurrentID and CurrentLabel overrides report this
        // pack while its rows are built.
        m_currentPackId = packId;
        // Spaces become underscores; for example, "Pack A" is written as "Pack_A". All four rows
        // of the pack share this label.
        string label = ((string)m_snowPackLabelMap[packId]).Replace(" ", "_");

        //Plowable Snow
        SwmmInputRow plowableSnowpackInputRow = snowSection.NewInputRow();
        plowableSnowpackInputRow.SetValue("SnowPackLabel", label);
        plowableSnowpackInputRow.SetValue("SnowPackDataType", "PLOWABLE");
        // Convert.ToString with the invariant culture writes 0.05 as "0.05" with a dot on any
        // machine culture; a null value gives an empty string.
        plowableSnowpackInputRow.SetValue("PlowableMinMeltCoeff", Convert.ToString(m_plowableMinMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        plowableSnowpackInputRow.SetValue("PlowableMaxMeltCoeff", Convert.ToString(m_plowableMaxMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        // This overload takes the value, its source unit and the target unit system. The unboxing
        // to double needs a boxed double in the map for this pack.
        plowableSnowpackInputRow.SetValue("PlowableBaseTemperature", (double)m_plowableBaseTemperatureMap[packId], Unit.Fahrenheit, InputFile.UnitSystem);
        plowableSnowpackInputRow.SetValue("PlowableFractionFreeWaterCapacity", Convert.ToString(m_plowableFractionFreeWaterCapMap[packId], CultureInfo.InvariantCulture));
        plowableSnowpackInputRow.SetValue("PlowableInitialSnowDepth", (double)m_plowableInitialSnowDepthMap[packId], Unit.Inches, InputFile.UnitSystem);
        plowableSnowpackInputRow.SetValue("PlowableInitialFreeWater", (double)m_plowableInitialFreeWaterMap[packId], Unit.Inches, InputFile.UnitSystem);
        // The fraction of plowable impervious area completes the PLOWABLE row.
        plowableSnowpackInputRow.SetValue("PlowableFractionPlowableImperviousArea", Convert.ToString(m_fractionPlowableImperviousAreaMap[packId], CultureInfo.InvariantCulture));
        
        //Impervious Snow
        SwmmInputRow imperviousSnowpackInputRow = snowSection.NewInputRow();
        imperviousSnowpackInputRow.SetValue("SnowPackLabel", label);
        imperviousSnowpackInputRow.SetValue("SnowPackDataType", "IMPERVIOUS");
        imperviousSnowpackInputRow.SetValue("ImperviousMinMeltCoeff", Convert.ToString(m_imperviousMinMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        imperviousSnowpackInputRow.SetValue("ImperviousMaxMeltCoeff", Convert.ToString(m_imperviousMaxMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        imperviousSnowpackInputRow.SetValue("ImperviousBaseTemperature", (double)m_imperviousBaseTemperatureMap[packId], Unit.Fahrenheit, InputFile.UnitSystem);
        imperviousSnowpackInputRow.SetValue("ImperviousFractionFreeWaterCapacity", Convert.ToString(m_imperviousFractionFreeWaterCapMap[packId], CultureInfo.InvariantCulture));
        imperviousSnowpackInputRow.SetValue("ImperviousInitialSnowDepth", (double)m_imperviousInitialSnowDepthMap[packId], Unit.Inches, InputFile.UnitSystem);
        imperviousSnowpackInputRow.SetValue("ImperviousInitialFreeWater", (double)m_imperviousInitialFreeWaterMap[packId], Unit.Inches, InputFile.UnitSystem);
        // Depth at full cover is converted from inches, just like the initial depths.
        imperviousSnowpackInputRow.SetValue("ImperviousDepthAtFullCover", (double)m_imperviousDepthAtFullCoverMap[packId], Unit.Inches, InputFile.UnitSystem);
        
        //Pervious snow
        SwmmInputRow perviousSnowpackInputRow = snowSection.NewInputRow();
        perviousSnowpackInputRow.SetValue("SnowPackLabel", label);
        perviousSnowpackInputRow.SetValue("SnowPackDataType", "PERVIOUS");
        perviousSnowpackInputRow.SetValue("PerviousMinMeltCoeff", Convert.ToString(m_perviousMinMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        perviousSnowpackInputRow.SetValue("PerviousMaxMeltCoeff", Convert.ToString(m_perviousMaxMeltCoeffMap[packId], CultureInfo.InvariantCulture));
        perviousSnowpackInputRow.SetValue("PerviousBaseTemperature", (double)m_perviousBaseTemperatureMap[packId], Unit.Fahrenheit, InputFile.UnitSystem);
        perviousSnowpackInputRow.SetValue("PerviousFractionFreeWaterCapacity", Convert.ToString(m_perviousFractionFreeWaterCapMap[packId], CultureInfo.InvariantCulture));
        perviousSnowpackInputRow.SetValue("PerviousInitialSnowDepth", (double)m_perviousInitialSnowDepthMap[packId], Unit.Inches, InputFile.UnitSystem);
        perviousSnowpackInputRow.SetValue("PerviousInitialFreeWater", (double)m_perviousInitialFreeWaterMap[packId], Unit.Inches, InputFile.UnitSystem);
        // The pervious row mirrors the impervious one field for field, with values taken from the
        // pervious maps.
        perviousSnowpackInputRow.SetValue("PerviousDepthAtFullCover", (double)m_perviousDepthAtFullCoverMap[packId], Unit.Inches, InputFile.UnitSystem);
        
        //Removal snow
        SwmmInputRow removalSnowpackInputRow = snowSection.NewInputRow();
        removalSnowpackInputRow.SetValue("SnowPackLabel", label);
        removalSnowpackInputRow.SetValue("SnowPackDataType", "REMOVAL");
        // The depth at which removal begins is converted from inches to the file's unit system.
        removalSnowpackInputRow.SetValue("RemovalDepthSnowRemovalBegins", (double)m_snowRemovalDepthMap[packId], Unit.Inches, InputFile.UnitSystem);
        removalSnowpackInputRow.SetValue("RemovalFractionTransferredOut", Convert.ToString(m_fractionTransferfedOutMap[packId], CultureInfo.InvariantCulture));
        removalSnowpackInputRow.SetValue("RemovalFractionTransferredToImpervious", Convert.ToString(m_fractionTransferredToImperviousMap[packId], CultureInfo.InvariantCulture));
        removalSnowpackInputRow.SetValue("RemovalFractionTransferredToPervious", Convert.ToString(m_fractionTransferredToPerviousMap[packId], CultureInfo.InvariantCulture));
        removalSnowpackInputRow.SetValue("RemovalFractionConvertedToImmediateMelt", Convert.ToString(m_fractionMeltImmediateMap[packId], CultureInfo.InvariantCulture));
        removalSnowpackInputRow.SetValue("RemovalFractionMovedToAnotherCatchment", Convert.ToString(m_fractionSnowMovedToCatchmentMap[packId], CultureInfo.InvariantCulture));
        // A null target leaves the catchment label column unset and skips the existence check.
        object snowTransferredCatchmentId = m_snowTransferredToCatchmentIdMap[packId];
        if (snowTransferredCatchmentId != null)
        {
          int catchmentCatchmentId = (int)snowTransferredCatchmentId;
          // The label is looked up even when the ID is not a catchment, so the row still gets a
          // name while the notification is raised. A negative ID gives an empty label.
          string catchmentLabel = GetCatchmentElementLabel(catchmentCatchmentId);
          removalSnowpackInputRow.SetValue("RemovalMovedToCatchmentLabel", catchmentLabel);

          if (!catchmentElementIDs.Contains(catchmentCatchmentId))
          {
            // The notification identifies the snow pack by its ID and type 250, not the missing
            // catchment.
            SwmmValidatorLibrary.Instance[MessageKeys.SwmmToSwmmCatchmentIdentificationError].ApplyUserNotificationWithoutValidating(packId, SnowPackElementTypeId);
          }
        }
      }
    }

    private string GetCatchmentElementLabel(int id)
    {
      // Non-negative IDs are resolved through NameManager; negative IDs return an empty string
      // without a lookup.
      if (id >= 0)
      {
        return SwmmDataHelper.Instance.NameManager[id];
      }
      else
      {
        return String.Empty;
      }
    }
  }
}
