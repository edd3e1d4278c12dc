/*
 * Exposes one numerical engine's calculation options as an editable per-scenario field. The engine
 * supplies the field's Id and Name, and TextManager supplies its category, label and notes text.
 * Per-scenario values are read and written through the scenario manager. A read returns the
 * scenario's options id only when that scenario keeps local options for the engine, and 0
 * otherwise. Bulk reads and writes throw NotSupportedException.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
	public class CalculationOptionsField : Syrofen.Domain.ModelingObjects.EditFieldBase
	{
    public override object Clone()
    {
      // The copy is built over the same engine and data set objects, so it shares them with this
      // field.
      return new CalculationOptionsField(NumericalEngineType,DomainDataSet);
    }

    public CalculationOptionsField(INumericalEngineType numericalEngineType,IDomainDataSet domainDataSet) 
      : base(domainDataSet,null)
		{
      numericalenginetype=numericalEngineType;
		}

    #region IEditField Members

    public override string   Category
    {
      get { return TextManager.Current["calculationoptions"];}
      // Assignments are ignored, so the category always comes from the "calculationoptions" text
      // lookup.
      set { ; }
    }

    public override object  DefaultValue
    {
      get { return 0;}
    }

    public override FieldDataType FieldDataType
    {
      get { return FieldDataType.CalculationOptions;}
    }

    public override int     Id
    {
      get {return NumericalEngineType.Id;}
    }

    public override string      Label
    {
      // The localized engine name is passed as the argument of the "CalculationOptionsLabel" text.
      get { return TextManager.Current["CalculationOptionsLabel",
                      TextManager.Current[Name]];}
      set { ; }
    }

    public override string      Name
    {
      get { return NumericalEngineType.Name;}
    }

    public override string      Notes
    {
      get { return TextManager.Current[NumericalEngineType.Name + "_def"];}
      set { base.Notes = value;}
    }

    public override object GetValue(int elementID)
    {
      // The element is cast to IScenario, so an element id that resolves to another element kind
      // throws InvalidCastException here.
      if(((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).
        IsCalculationOptionsLocal(NumericalEngineType.Name))
      {
        return ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).
          CalculationOptionsID(Name);
      }
      else
        return 0;
    }

    public override void SetValue(int elementID, object value)
    {
      // The value must be a boxed int or the cast throws; 0 and -1 are skipped, so SetValue(id, 5)
      // stores 5 while SetValue(id, -1) leaves the scenario unchanged.
      if((int)value != 0 && (int)value != -1)
      {
        ((IScenario)DomainDataSet.ScenarioManager.Element(elementID)).
          CalculationOptionsID(Name,(int)value);
      }
    }

    public override System.Collections.IDictionary  GetValues()
    {
	    throw new NotSupportedException("GetValues for " + this.GetType().ToString() + " not supported.");
    }

    public override void SetValues(SetValuesOperation operation, object value)
    {
	    throw new NotSupportedException("SetValues for " + this.GetType().ToString() + " not supported.");
    }
    #endregion

    private INumericalEngineType NumericalEngineType { get { return numericalenginetype;}}
    private INumericalEngineType numericalenginetype;
	}
}
