using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Forms.EditorModel
{
  /// <summary>
  /// This Field Definition is specifically made for variables
  /// in a DesignStandard object's Direct Criteria collection
  /// to make the values appear based on the current Unit Settings
  /// so they conform to other units used in WaterGEMS, such as
  /// FireFlow Requirements Table Row Properties.
  /// </summary>
  internal class DesignStandardsCriterionValueUnitizedFieldDefinition : UnitizedFieldDefinition
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DesignStandardsCriterionValueUnitizedFieldDefinition"/> class.
    /// </summary>
    /// <param name="aeditormodel">The aeditormodel.</param>
    /// <param name="anattribute">The anattribute.</param>
    /// <param name="aname">The aname.</param>
    /// <param name="npm">The NPM.</param>
    public DesignStandardsCriterionValueUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, NumericPresentationManager npm)
      : base(aeditormodel, anattribute, aname)
    {
      // Requires a DesignStandardsEditorModel; any other model makes this cast throw.
      DesignStandardsManager = ((DesignStandardsEditorModel)aeditormodel).DesignStandardQueryBasedDefinitionsManager;
      NPM = npm;
    }

    /// <summary>
    /// Gets the value at the specified aid.
    /// </summary>
    /// <param name="aid">The aid.</param>
    /// <returns></returns>
    public override object GetValueAt(int aid)
    {
      // The stored value must be a boxed double; null or any other type makes this cast throw,
      // since no text fallback exists here.
      double checkedstorageunitvalue = (double)GetAttributeValue(aid);

      object checkedviewstringfromstorage = checkedstorageunitvalue.ToString();

      //Grab The Pertinent Domain Field.
      IUnitizedField checkeddomainfield = DesignStandardsManager.GetDomainField(aid);

      // Without a domain field for the row, the raw storage-unit number is shown unconverted.
      if (checkeddomainfield != null)
      {
        NumericFormatter checkednumformatter = NPM[(checkeddomainfield as IDomainField).FieldType.NumericFormatterName];
        NumericConversionHandler checkednumconvhandler =
          new NumericConversionHandler(checkednumformatter.DisplayUnit, checkednumformatter);

        // The returned value is display-unit text, not a double.
        checkedviewstringfromstorage = checkednumconvhandler.ViewStringFromStorageDouble(checkedstorageunitvalue);
      }

      return checkedviewstringfromstorage;
    }

    /// <summary>
    /// Sets the value at the specified aid.
    /// </summary>
    /// <param name="aid">The aid.</param>
    /// <param name="aoValue">A o value.</param>
    public override void SetValueAt(int aid, object aoValue)
    {
      object checkedinputarg = aoValue;
      base.SetValueAt(aid, checkedinputarg);
    }

    /// <summary>
    /// Gets or sets the design standards manager.
    /// </summary>
    /// <value>The design standards manager.</value>
    private DesignStandardQueryBasedDefinitionsManager DesignStandardsManager { get; set; }

    /// <summary>
    /// Gets or sets the NPM.
    /// </summary>
    /// <value>The NPM.</value>
    private NumericPresentationManager NPM { get; set; }

  }
}
