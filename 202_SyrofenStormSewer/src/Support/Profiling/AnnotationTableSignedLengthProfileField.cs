/*
 * Supplies an annotation-table profile field for signed lengths, built like the station field: the
 * base class receives the builder and presentation manager, and the overrides give a fixed name,
 * the signed-length field type and a length formatter.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.Profiling
{
   public class AnnotationTableSignedLengthProfileField : AnnotationTableCustomProfileFields
   {
      #region class Constructor
      public AnnotationTableSignedLengthProfileField(IEngineeringProfileBuilder engineeringProfileBuilder,
                                                     NumericPresentationManager npm)
         : base(engineeringProfileBuilder, npm)
      {

      }
      #endregion Class Constructor

      #region Class Properties

      public override string Name
      {
         get { return "SignedLengthProfileField"; }
      }

      public override NumericFormatter NumericFormatter
      {
         // Uses the general length formatter, resolved by name from the manager on each read.
         get { return this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)]; }
      }

      public override ProfileFieldType ProfileFieldType
      {
         get { return ProfileFieldType.SignedLength; }
      }

      #endregion  //Class Properties
   }
}
