#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Windows.Forms;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Declares two managers with identical member lists, one for IDF curves and one for log
   /// polynomial equations. Each can load, compute with explicit duration and intensity unit
   /// indexes, insert a return event through NeweturnEventInsert, and expose its results as an
   /// IIDFCollectionFieldListManager. The file also declares a unitized IDF field that adds a
   /// numeric formatter name and a storage unit index.
   /// </summary>
   public interface IIDFCurveCollectionFieldListManager : IObjectListManager, ICollectionFieldListManager, INamable
   {
      Pair NeweturnEventInsert(double returnEvent);

      void Compute(UnitIndex durationUnitIndex, UnitIndex intensityUnitIndex);

      void Load();

      IIDFCollectionFieldListManager Results
      {
         get;
      }
   }

   public interface IIDFLogPolynomialEquationManager : IObjectListManager, ICollectionFieldListManager, INamable
   {
      Pair NeweturnEventInsert(double returnEvent);

      void Compute(UnitIndex durationUnitIndex, UnitIndex intensityUnitIndex);

      void Load();

      IIDFCollectionFieldListManager Results
      {
         get;
      }
   }

   public interface IIDFUnitizedCollectionField : IIDFCollectionField, IUnitizedField
   {
      string NumericFormatterName
      {
         get;
      }

      /// <summary>
      /// Unlike NumericFormatterName, StorageUnitIndex is settable, so a field's storage unit can
      /// be changed after it is created.
      /// </summary>
      UnitIndex StorageUnitIndex
      {
         get;
         set;
      }
   }
}
