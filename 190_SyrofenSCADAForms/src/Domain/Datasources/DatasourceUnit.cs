/*
 * Holds a named unit setting whose Unit is a UnitConversionManager unit index stored as an int,
 * and offers every unit of that unit's dimension as choices.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
   public class DatasourceUnit
   {
      public DatasourceUnit() : this(string.Empty, string.Empty, 0) { }
      public DatasourceUnit(string name, string label, int unit)
      {
         Name = name;Label = label;Unit = unit;
      }

      /// <summary>
      /// Each choice pairs a unit's label with that unit's index as an int, in the order the
      /// dimension lists its units.
      /// </summary>
      public IList Choices()
      {
         UnitConversionManager.UnitIndex ui = (UnitConversionManager.UnitIndex)Unit;
         Unit unit = UnitConversionManager.Current.UnitAt(ui);

         IList retVal = new ArrayList();
         foreach (Unit u in unit.Dimension.Units)
         {
            retVal.Add(new DictionaryEntryEx(u.Label, (int)UnitConversionManager.Current.UnitIndexFor(u), DictionaryEntryExStringType.Key));
         }
         return retVal;
      }

      public string Name { get; private set; }
      public string Label { get; set; }
      public int Unit { get; set; }
   }


}
