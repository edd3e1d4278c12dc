/*
 * Writes one row of the SWMM AQUIFERS section for an aquifer support element. The constructor
 * looks up the section. InitalizeMapsAndFields registers twelve aquifer fields with a DataManager
 * and gets their data chunk from the shared SwmmDataHelper. BuildSwmmInputSections then creates a
 * row, puts the element's SWMM label in the Name column and copies each field from the chunk into
 * its column. The chunk field is set only by InitalizeMapsAndFields, so that method must have run
 * before a row is built.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects.Dynamic;
  using Syrofen.Framework;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.SwmmInputBuilder;
  using Syrofen.Calculations.SWMM5.InputBuilder;
  using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

  public class AquiferSwmmInputAdapter : GarvivikSupportElementInputAdapter
  {
    #region Fields

    /// <summary>
    /// Target section for every row this adapter writes.
    /// </summary>
    private SwmmAquiferInputSection _inputSection;

    /// <summary>
    /// Stays null until InitalizeMapsAndFields assigns it, and all twelve mapping calls in
    /// BuildSwmmInputSections read from it.
    /// </summary>
    private SwmmDataHelper.DataChunk _AquiferData;

    #endregion

    #region Constructors

    public AquiferSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
      : base(domainDataSet, file, builder)
    {
      // The as cast leaves the field null when the returned section is of another type, and the
      // first NewInputRow call would then throw a NullReferenceException.
      this._inputSection = file.GetSection("AQUIFERS") as
                SwmmAquiferInputSection;
    }
    #endregion

    #region Properties
    protected override int ElementType
    {
      get
      {
        // Matches the SupportElementType passed to every AddEntry call in InitalizeMapsAndFields.
        return (int)SupportElementType.AquifersElementManager;
      }
    }

    #endregion

    #region Methods
    #region SWMM File Build
    /// <summary>
    /// Build The Ini Items In SWMM File
    /// </summary>
    public override void BuildSwmmInputSections()
    {
      // Builds one row per call; the mappings below fill its columns in the same order as the
      // header comment, after Name.
      SwmmInputRow row = this._inputSection.NewInputRow();

      //AQUIFERS:
      // Name  	Porosity  	WiltPoint  	FieldCapacity  	SatHydCond  	CondSlope  	TensSlope  	UpperEvap	LowerEvap  	LowerLoss  	BottomElev  	LowerDepth  	UpperMoist 
      row.SetValue("Name", this.GetSwmmElementLabel());

      // The first string is a field key registered in InitalizeMapsAndFields and the second is a
      // column of the row; the Unit is chosen per column: percent for porosity, moisture and
      // fraction values, inches per hour for rates, feet for depths and elevations, and unitless
      // for the two slopes.
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_Porosity", "Porosity", Unit.PercentPercent);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_WiltingPoint", "WiltPoint", Unit.PercentPercent);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_FieldCapacity", "FieldCapacity", Unit.PercentPercent);      
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_AquiferConductivity", "HydCond", Unit.InchesPerHour);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_ConductivitySlope", "CondSlope", Unit.UnitlessUnit);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_TensionSlope", "TensSlope", Unit.UnitlessUnit);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_UpperEvaporationFraction", "UpperEvap", Unit.PercentPercent);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_LowerEvaporationDepth", "LowerEvap", Unit.Feet);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_LowerGroundwaterLossRate", "LowerLoss", Unit.InchesPerHour);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_BottomElevation", "BottomElev", Unit.Feet);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_WaterTableElevation", "LowerDepth", Unit.Feet);
      this.MapUnitizedValueToSection(_AquiferData, row, "Aquifers_UnsaturatedZoneMoisture", "UpperMoist", Unit.PercentPercent);
    } 
     
    #endregion
    /// <summary>
    /// Initializes data chunks, maps, etc.
    /// </summary>
    protected override void InitalizeMapsAndFields()
    {
      // The keys added here must match the first string of each mapping in BuildSwmmInputSections
      // exactly, since both sides look values up by that string; a key added here but never
      // mapped, or mapped but never added, leaves the two lists out of step.
      SwmmDataHelper.DataManager manager = new SwmmDataHelper.DataManager();

      // the items we need to export
      manager.AddEntry("Aquifers_Porosity", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_WiltingPoint", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_FieldCapacity", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_AquiferConductivity", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_ConductivitySlope", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_TensionSlope", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_UpperEvaporationFraction", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_LowerEvaporationDepth", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_LowerGroundwaterLossRate", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_BottomElevation", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_WaterTableElevation", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);
      manager.AddEntry("Aquifers_UnsaturatedZoneMoisture", SupportElementType.AquifersElementManager, false, DataChunkletType.Individual);


      // our exporter manager will manage our data chunk
      this._AquiferData = SwmmDataHelper.Instance.GetDataChunk(manager);
    }
    #endregion
  }
}
