/*
 * Each value read takes a lock on a per-instance object and runs inside a try/finally that sets
 * UseHydrographTimeSteps on the Zendadex result connection to true, delegates to the wrapped
 * field, then sets the flag back to false even if the wrapped call throws. The connection is found
 * lazily: the data set's GVFPressureEngine engine is fetched and cached, its result data
 * connection is cached, and that connection is cast on every access. GetValuesOverTime skips both
 * the wrapped field and the flag, reading from the connection's result record broker instead.
 * HasResults, IsActive and the metadata members take no lock and leave the flag alone.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;

namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// Wraps another time-variant result field so that every value read runs with the Zendadex result
   /// connection switched to hydrograph time steps. Metadata, Notes, Label, Category and unit
   /// indexes go straight to the wrapped field.
   /// </summary>
   public class TotalFlowTimeVariantResultField : IResultTimeVariantField, IUnitizedField, IDomainField
   {
      /// <summary>
      /// Being an instance field, this lock only orders calls made through this wrapper, so a set,
      /// read and reset sequence here cannot interleave with another such sequence on the same
      /// object.
      /// </summary>
      private object m_thisLock = new Object();
      /// <summary>
      /// Stores the three references without checks; the engine and connection are resolved on
      /// first use, so construction does not touch the numerical engine.
      /// </summary>
      public TotalFlowTimeVariantResultField(IResultTimeVariantField resultField,
         string resultRecordTypeName,
         IDomainDataSet domainDataSet)
      {
         m_resultField = resultField;
         m_stringResultRecordTypeName = resultRecordTypeName;
         m_domainDataSet = domainDataSet;
      }

      #region IField Members

      public object GetValue(int id)
      {
         lock (m_thisLock)
         {
            try
            {
               // The flag is set before delegating so the wrapped read runs while it is true; the
               // finally block then sets it to false whatever it was before, so a flag already
               // true on entry is false on exit.
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValue(id);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public IDictionary GetValues(HmIDCollection ids)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValues(ids);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public IDictionary GetValues()
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValues();
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public int Id
      {
         get
         {
            return ResultField.Id;
         }
      }

      public string Notes
      {
         get
         {
            return ResultField.Notes;
         }
         set
         {
            ResultField.Notes = value;
         }
      }

      public string Name
      {
         get
         {
            return ResultField.Name;
         }
      }

      /// <summary>
      /// Always reports UnitizedDouble rather than asking the wrapped field, so callers treat every
      /// value as a unitized double.
      /// </summary>
      public FieldDataType FieldDataType
      {
         get
         {
            return FieldDataType.UnitizedDouble;
         }
      }

      public string Label
      {
         get
         {
            return ResultField.Label;
         }
         set
         {
            ResultField.Label = value;
         }
      }

      public string Category
      {
         get
         {
            return ResultField.Category;
         }
         set
         {
            ResultField.Category = value;
         }
      }

      #endregion

      #region IResultField Members

      public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               // The cast to IResultField selects the two-argument overload through that
               // interface; the three-argument overload below is called on the field directly.
               return ((IResultField)ResultField).GetValuesForElementIDs(ids, scenarioID);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValuesForElementIDs(ids, scenarioID, timeStep);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }

      }

      /// <summary>
      /// Neither this nor IsActive switches the flag or takes the lock, so both answer with the
      /// flag in whatever state it holds.
      /// </summary>
      public bool HasResults(int scenarioId)
      {
         return ResultField.HasResults(scenarioId);
      }

      public bool IsActive(int scenarioId)
      {
         return ResultField.IsActive(scenarioId);
      }

      public INumericalEngineType NumericalEngineType
      {
         get
         {
            // Looked up by name on the data set type on every read, unlike the engine itself,
            // which is cached in NumericalEngine.
            return DomainDataSet.DomainDataSetType().NumericalEngineType("GVFPressureEngine");
         }
      }

      public IResultRecordType ResultRecordType
      {
         get
         {
            // Resolved on every read from the record type name given to the constructor.
            return DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName);
         }
      }

      #endregion

      #region IResultTimeVariantField Members

      public object GetValue(int elementID, int scenarioID, int timeStep)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValue(elementID, scenarioID, timeStep);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetValues(domainElementTypeIDs, scenarioID, timeStep);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }

      }

      /// <summary>
      /// Takes no lock and leaves the flag alone: it asks the connection's broker for the
      /// constructor's record type and passes the wrapped field's Name as the field to read.
      /// </summary>
      public Array GetValuesOverTime(int elementID, int scenarioID)
      {
         return ResultDataConnection.ResultRecordDataBroker(ResultRecordTypeName).GetValuesOverTime(elementID, scenarioID, Name);
      }

      public Array GetUniqueValues(int scenarioID, int timeStep)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetUniqueValues(scenarioID, timeStep);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return ResultField.GetUniqueValues(scenarioID, timeStep, domainElementTypeIDs);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      #endregion

      #region CompoundStructureField Members

      public Array GetUniqueValues()
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               // Needs the wrapped field to also implement IDomainField; otherwise the cast yields
               // null and the call throws, after which the finally block still resets the flag.
               return (ResultField as IDomainField).GetUniqueValues();
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      #endregion

      /// <summary>
      /// Needs the wrapped field to implement IUnitizedField; the value comes back in whatever unit
      /// that field produces, with no conversion added here.
      /// </summary>
      public double GetDoubleValue(int id)
      {
         lock (m_thisLock)
         {
            try
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = true;
               return (ResultField as IUnitizedField).GetDoubleValue(id);
            }
            finally
            {
               ZendadexResultDataConnection.UseHydrographTimeSteps = false;
            }
         }
      }

      #region IUnitizedField Members

      /// <summary>
      /// Both get and set pass straight through, so changing the working unit here changes it on
      /// the wrapped field as well.
      /// </summary>
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get
         {
            return (ResultField as IUnitizedField).WorkingUnitIndex;
         }
         set
         {
            (ResultField as IUnitizedField).WorkingUnitIndex = value;
         }
      }

      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get
         {
            return (ResultField as IUnitizedField).StorageUnitIndex;
         }
      }

      #endregion

      #region IDomainField Members

      public IFieldType FieldType
      {
         get
         {
            return (ResultField as IDomainField).FieldType;
         }
      }

      #endregion

      #region Private Members

      private IResultTimeVariantField m_resultField;
      private string m_stringResultRecordTypeName;
      private IDomainDataSet m_domainDataSet;
      /// <summary>
      /// Filled on first use by NumericalEngine; null until then.
      /// </summary>
      private INumericalEngine m_numericalEngine;
      /// <summary>
      /// Filled on first use by ResultDataConnection from the cached engine; null until then.
      /// </summary>
      private IResultDataConnection m_resultDataConnection;

      private IDomainDataSet DomainDataSet
      {
         get
         {
            return m_domainDataSet;
         }
      }

      private string ResultRecordTypeName
      {
         get
         {
            return m_stringResultRecordTypeName;
         }
      }

      private INumericalEngine NumericalEngine
      {
         get
         {
            // A null result from the data set is not remembered, so the lookup repeats on the next
            // access until it returns an engine.
            if (m_numericalEngine == null)
            {
               m_numericalEngine = DomainDataSet.NumericalEngine("GVFPressureEngine");
            }

            return m_numericalEngine;
         }
      }

      private IResultDataConnection ResultDataConnection
      {
         get
         {
            if (m_resultDataConnection == null)
            {
               // Throws if no GVFPressureEngine engine was found, because NumericalEngine then
               // returns null.
               m_resultDataConnection = NumericalEngine.ResultDataConnection;
            }

            return m_resultDataConnection;
         }
      }

      /// <summary>
      /// The cast gives null if the engine's connection is not an Zendadex connection. In that case
      /// every flag-switching read throws before it reaches the wrapped field.
      /// </summary>
      private ZendadexResultDataConnection ZendadexResultDataConnection
      {
         get
         {
            // The cast runs on every access and is not cached; only the underlying connection is.
            return ResultDataConnection as Syrofen.Calculations.Zendadex.Domain.ZendadexResultDataConnection;
         }
      }

      /// <summary>
      /// The field every read, notes, label, category and unit index is delegated to; set once in
      /// the constructor and never replaced.
      /// </summary>
      private IResultTimeVariantField ResultField
      {
         get
         {
            return m_resultField;
         }
      }

      #endregion
   }
}
