/*
 * Builds a non-time-variant table of storage energy cost summary results whose rows come from a
 * caller-supplied collection of element ids. The constructor stores that id collection once the
 * base constructor has finished. InitializeElementIds only creates an empty collection. When a
 * scenario manager exists, InitializeFieldDefinitions appends twelve unitized result columns read
 * from the "EnergyCostEngine" result store. ElementIdAt maps a row position to an element id and
 * falls back to the first id. The element label joins the scenario label with the localized
 * "Storage" text.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Support;
using System.Collections;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsStorageTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
  {
    #region Constructors

    public EnergyCostsStorageTableEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel appModel, HmIDCollection ids)
      : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, appModel)
    {
      // The caller's collection becomes the row source; it is assigned only after the base
      // constructor has returned.
      ElementIds = ids;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reports use the full field definition list built during initialization.
    /// </summary>
    public override IList ReportFieldDefinitions()
    {
      return FieldDefinitions;
    }

    /// <summary>
    /// Positions of -1 or past the end give -1, and both -1 and a stored id of 0 fall back to the
    /// first id when the collection has any. For ids [7, 9]: position 1 gives 9, and position 5
    /// gives -1, then 7. With an empty collection, position 0 stays -1.
    /// </summary>
    public override int ElementIdAt(int aposition)
    {
      int index = 0;
      index = (aposition == -1 || ElementIds == null || aposition >= ElementIds.Count) ? -1 : ElementIds[aposition];
      if (index == 0 || index == -1)
      {
        if (ElementIds.Count > 0)
        {
          return ElementIds[0];
        }
      }
      return index;
    }

    #endregion

    #region Overriden Properties

    public override string ElementLabel
    {
      get
      {
        return Scenario.Label + " - " + TextManager.Current["Storage"];
      }
    }

    #endregion

    #region Overriden Protected Methods

    protected override void InitializeElementIds()
    {
      // Starts with an empty id collection; the real ids arrive through the constructor argument.
      this.ElementIds = new HmIDCollection();
    }

    protected override void InitializeFieldDefinitions()
    {

      // Without a scenario manager no columns are added at all, not even the base ones.
      if (ScenarioManager != null)
      {
        base.InitializeFieldDefinitions();

        IResultNonTimeVariantField resultField = null;

        // All twelve columns come from this one result store and the
        // "IdahoTankEnergyCostSummaryResults" record type and differ only in field name.
        string resultStoreIdentifier = "EnergyCostEngine";

        // Each formatter is looked up by the numeric formatter name of the field's type inside the
        // result record type.
        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_StartRendatia", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_EndRendatia", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_StartVolume", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_EndVolume", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_VolumeChange", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_CostPerUnitVolume", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_Cost", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_DailyCost", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_EnergyPerUnitVolume", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        // From here on the formatter name is read from the field cast to IDomainField instead of
        // from the result record type, so these four fields must implement IDomainField.
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_EnergyStored", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_EnergyStoredDaily", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName]));

        resultField = (IResultNonTimeVariantField)Manager.ResultField("IdahoTankEnergyCostSummaryResults_CarbonEmission", resultStoreIdentifier, "IdahoTankEnergyCostSummaryResults");
        FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, resultField, ScenarioManager, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName]));
        
      }
    }

    #endregion

  }
}
