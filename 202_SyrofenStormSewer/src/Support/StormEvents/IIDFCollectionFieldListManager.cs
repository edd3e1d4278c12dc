#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Manages an IDF table of return events and durations. It loads by storm event group id, adds
   /// and removes return events and durations, validates typed text, computes values from several
   /// sources, imports files and commits. IsLoading, AddingRange, DeletingRange, BatchEdit and
   /// SavingResults are plain bool properties, settable through this interface by any caller.
   /// </summary>
   public interface IIDFCollectionFieldListManager : ICollectionFieldListManager, INamable
   {
      IDFStormEventTreeNodeType StormEventGroupType { get; }
      
      /// <summary>
      /// Validation comes in pairs: the string-returning overload takes showMessage, while the void
      /// overload hands no result back.
      /// </summary>
      string HandleReturnPeriodValidation(string text, bool showMessage);

      void HandleReturnPeriodValidation(string text);

      string HandleDurationValidation(string text, bool showMessage);

      void HandleDurationValidation(string text);

      void Load(int stormEventGroupID);

      IField AddReturnEvent(string returnEvent, Guid rowGuid);

      /// <summary>
      /// Returns a Pair whose member types this signature does not state, while AddDuration returns
      /// a plain int.
      /// </summary>
      Pair NewDurationInserted(double duration);

      double NewDuration
      {
         get;
         set;
      }

      int AddDuration(double duration);

      /// <summary>
      /// This overload names the unit of the duration explicitly; the single-argument overload
      /// leaves the unit to the implementation.
      /// </summary>
      int AddDuration(double duration, UnitIndex durationUnit);

      void RemoveReturnEvent(int columnIndex);

      void RemoveDuration(int row);

      FieldCollection Columns();

      void Commit();

      void ComputeHydro35(Hydro35ElementManager hydro35);

      void ComputeTableEquation(int stormEventGroupID);

      void ComputeFloodEstimationHandbookUK(int stormEventGroupID);

      bool IsLoading
      {
         get;
         set;
      }

      bool AddingRange
      {
         get;
         set;
      }

      bool DeletingRange
      {
         get;
         set;
      }

      bool BatchEdit
      {
         get;
         set;
      }

      bool SavingResults
      {
         get;
         set;
      }
      bool ImportTextFile(string fileName);
      bool ImportInRoadsIDFFile(string filename);

      bool ImportTBLFile(string fileName);
   }
}
