/*
 * Supplies an annotation-table profile field for station values; the base class receives the
 * builder and presentation manager, and the overrides give a fixed name, the station field type
 * and a station formatter.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
   public class AnnotationTableCenterStationProfileField : AnnotationTableCustomProfileFields
   {
      #region Class Constructor
      public AnnotationTableCenterStationProfileField(IEngineeringProfileBuilder engineeringProfileBuilder,
                                                      NumericPresentationManager npm)
         : base(engineeringProfileBuilder, npm)
      {

      }
      #endregion Class Constructor

      #region Class Properties

      public override string Name
      {
         get { return "StationingData_Station"; }
      }

      public override NumericFormatter NumericFormatter
      {
         // Looked up by library name on each read, so it follows whatever the manager holds for
         // the station formatter at that time.
         get { return this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)]; }
      }

      public override ProfileFieldType ProfileFieldType
      {
         get { return ProfileFieldType.StationingDataStation; }
      }

      #endregion //Class Properties

   }
}
