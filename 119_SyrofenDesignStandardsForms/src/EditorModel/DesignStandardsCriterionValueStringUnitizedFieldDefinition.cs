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
  internal class DesignStandardsCriterionValueStringUnitizedFieldDefinition : FieldDefinition
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DesignStandardsCriterionValueStringUnitizedFieldDefinition"/> class.
    /// </summary>
    /// <param name="aeditormodel">The aeditormodel.</param>
    /// <param name="anattribute">The anattribute.</param>
    /// <param name="aname">The aname.</param>
    /// <param name="npm">The NPM.</param>
    public DesignStandardsCriterionValueStringUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, NumericPresentationManager npm)
      : base(aeditormodel, anattribute, aname)
    {
      // As in the pair definition, this cast requires a DesignStandardsEditorModel.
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
      object objuncheckedvalue = GetAttributeValue(aid);

      if (objuncheckedvalue == null)
      {
        return null;
      }

      string uncheckedstringvalue = objuncheckedvalue.ToString();
      double checkeddoublevalue = -1;

      // Text that does not parse as a double is shown as stored, so a criterion can hold a word
      // instead of a number.
      if (!double.TryParse(uncheckedstringvalue, out checkeddoublevalue))
      {
        return uncheckedstringvalue;
      }

      // Fallback text in storage units, kept when no domain field is found for this row.
      object checkedviewstringfromstorage = checkeddoublevalue.ToString();

      //Grab The Pertinent Domain Field.
      IUnitizedField checkeddomainfield = DesignStandardsManager.GetDomainField(aid);

      // Unlike the pair definition, no Double check is made here: any domain field found gets its
      // formatter's display-unit conversion.
      if (checkeddomainfield != null)
      {
        NumericFormatter checkednumformatter = NPM[(checkeddomainfield as IDomainField).FieldType.NumericFormatterName];
        NumericConversionHandler checkednumconvhandler =
          new NumericConversionHandler(checkednumformatter.DisplayUnit, checkednumformatter);

        // Converts from storage units to the current display unit and formats with that formatter.
        checkedviewstringfromstorage = checkednumconvhandler.ViewStringFromStorageDouble(checkeddoublevalue);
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
