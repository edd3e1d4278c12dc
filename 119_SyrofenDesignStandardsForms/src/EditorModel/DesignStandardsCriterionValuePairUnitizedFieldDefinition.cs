using System;
using System.Collections.Generic;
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
  internal class DesignStandardsCriterionValuePairUnitizedFieldDefinition : FieldDefinition
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DesignStandardsCriterionValuePairUnitizedFieldDefinition"/> class.
    /// </summary>
    /// <param name="aeditormodel">The aeditormodel.</param>
    /// <param name="anattribute">The anattribute.</param>
    /// <param name="aname">The aname.</param>
    /// <param name="npm">The NPM.</param>
    public DesignStandardsCriterionValuePairUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, NumericPresentationManager npm)
      : base(aeditormodel, anattribute, aname)
    {
      // The editor model must be a DesignStandardsEditorModel; any other model makes this cast
      // throw, so the definition cannot be reused on other editors.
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

      KeyValuePair<string, string> vp = (KeyValuePair<string, string>)objuncheckedvalue;
      string checkedkeyvalue = vp.Key;
      double checkedkeyvaluedbl = -1;

      // A key that does not parse as a number, such as text or an empty string, is returned
      // untouched with its value, so non-numeric criteria show as entered.
      if (!double.TryParse(checkedkeyvalue, out checkedkeyvaluedbl))
      {
        return vp;
      }

      // This plain storage-unit text is what the grid shows when no domain field is found for the
      // row or the field is not a Double.
      string checkedviewstringfromstorage = checkedkeyvaluedbl.ToString();

      //Grab The Pertinent Domain Field.
      IUnitizedField checkeddomainfield = DesignStandardsManager.GetDomainField(aid);

      if (checkeddomainfield != null)
      {
        // Only Double fields are converted; integer or other numeric domain fields keep their
        // storage text, so unit conversion cannot alter them.
        if (checkeddomainfield.FieldDataType == FieldDataType.Real)
        {
          NumericFormatter checkednumformatter = NPM[(checkeddomainfield as IDomainField).FieldType.NumericFormatterName];
          
          NumericConversionHandler checkednumconvhandler =
          new NumericConversionHandler(checkednumformatter.DisplayUnit, checkednumformatter);

          // The stored number is in storage units; the handler is built for the formatter's
          // current display unit, so the text follows the user's unit settings.
          checkedviewstringfromstorage = checkednumconvhandler.ViewStringFromStorageDouble(checkedkeyvaluedbl);
        }
      }

      // Only the key is converted; the paired value is carried through unchanged.
      return new KeyValuePair<string, string>(checkedviewstringfromstorage, vp.Value);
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
