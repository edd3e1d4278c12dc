/*
 * Tracks, for each scenario id, when results were last computed and with what outcome, and stores
 * that table in XML. Each entry is a ComputeStatus holding a timestamp and a
 * ScenarioComputeStatus, kept in one Hashtable that Read refills and Write writes out.
 * GetScenarioStatus counts a scenario as current only when its stored time falls in the
 * EqualWithinOneMinute window and WasModified is false, so setting WasModified makes every
 * scenario stale. Unknown scenarios report Compute status.
 */
namespace Syrofen.Framework.Application
{
   using System;
   using System.Collections;

   using Syrofen.Support.Storage;

   public class ComputeStatusIndicator : StorageElementBase
   {
      /// <summary>
      /// Keys are boxed int scenario ids and values are ComputeStatus objects; all access goes
      /// through ScenarioTimeStamp.
      /// </summary>
      IDictionary         m_dictionaryResultsStatus = new Hashtable(100);
      bool                m_boolWasModified;

      public ComputeStatusIndicator()
      {
      }

      /// <summary>
      /// Replaces the whole table, clearing it first, so entries set before the call are lost. The
      /// cast requires an XML stream and throws for any other kind.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

         // Version 1 data carries no status attribute, so every scenario loaded from it gets
         // Compute; any other version reads the status that Write stores.
         if ( aiVersion == 1 )
         {
            ScenarioTimeStamp.Clear();
            int intScenarioCount = stream.ReadIntAttribute("ScenarioCount", 0);
            WasModified = stream.ReadBooleanAttribute("WasModified", true);

            for ( int i = 0; i < intScenarioCount; i++ )
            {
               stream.NextContentNode( );
               int intScenarioId = stream.ReadIntAttribute( "ScenarioId", 0 );
               DateTime timestamp = stream.ReadDateTimeAttribute( "TimeStamp", new DateTime( 1754, 1, 1 ) );
               SetScenarioStatus(intScenarioId,
                                 timestamp,
                                 ScenarioComputeStatus.Compute);
            }
         }
         else
         {
            ScenarioTimeStamp.Clear();
            int intScenarioCount = stream.ReadIntAttribute("ScenarioCount", 0);
            WasModified = stream.ReadBooleanAttribute("WasModified", true);

            for ( int i = 0; i < intScenarioCount; i++ )
            {
               stream.NextContentNode( );
               int intScenarioId = stream.ReadIntAttribute( "ScenarioId", 0 );
               DateTime timestamp = stream.ReadDateTimeAttribute( "TimeStamp", new DateTime( 1754, 1, 1 ) );
               ScenarioComputeStatus status = ScenarioComputeStatus.Compute;
               status = (ScenarioComputeStatus)stream.ReadIntAttribute("ScenarioComputeStatus", 0);
               SetScenarioStatus(intScenarioId,
                                 timestamp,
                                 status);
            }
         }
      }

      /// <summary>
      /// Writes the count and flag as attributes, then one Scenario element per entry with id,
      /// timestamp and status as int. Hashtable order is unspecified, but each element carries its
      /// own id, so Read does not depend on order.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

         stream.WriteAttribute("ScenarioCount",     ScenarioTimeStamp.Count);
         stream.WriteAttribute("WasModified", WasModified);

         IList keys = new ArrayList(ScenarioTimeStamp.Keys);
         for (IDictionaryEnumerator enumerator = ScenarioTimeStamp.GetEnumerator();enumerator.MoveNext();)
         {
            stream.WriteStartElement("Scenario");
            stream.WriteAttribute("ScenarioId", (int)enumerator.Key);
            stream.WriteAttribute("TimeStamp", ((ComputeStatus)enumerator.Value).TimeStamp);
            stream.WriteAttribute("ScenarioComputeStatus", (int)GetScenarioComputeStatus((int)enumerator.Key));
            stream.WriteEndElement();
         }
      }

      /// <summary>
      /// Shorthand that records a successful compute, replacing any existing entry.
      /// </summary>
      public virtual void SetScenarioStatus(int scenarioId, DateTime timeStamp)
      {
         SetScenarioStatus(scenarioId, timeStamp, ScenarioComputeStatus.Success);
      }

      /// <summary>
      /// Changes only the timestamp of an existing entry; an unknown id is ignored, whereas
      /// SetScenarioStatus would add it.
      /// </summary>
      public void UpdateScenarioStatus(int aintScenarioId, DateTime atimestamp)
      {
         if ( ScenarioTimeStamp.Contains( aintScenarioId ) )
         {
            ((ComputeStatus)ScenarioTimeStamp[aintScenarioId]).TimeStamp = atimestamp;
         }
      }

      public void UpdateScenarioStatus(int aintScenarioId, ScenarioComputeStatus status)
      {
         if ( ScenarioTimeStamp.Contains( aintScenarioId ) )
         {
            ((ComputeStatus)ScenarioTimeStamp[aintScenarioId]).Status = status;
         }
      }

      public void SetScenarioStatus(int aintScenarioId, DateTime atimestamp, ScenarioComputeStatus status)
      {
         ScenarioTimeStamp[aintScenarioId] = new ComputeStatus(atimestamp, status);
      }

      /// <summary>
      /// True only when the scenario exists, its timestamp lies in the EqualWithinOneMinute window
      /// of adatetimeCurrent, and WasModified is false. For example, stored 10:00:00 against
      /// current 10:01:40 gives true, unless WasModified is set.
      /// </summary>
      public virtual bool GetScenarioStatus( int aintScenarioId, DateTime adatetimeCurrent )
      {
         if ( ScenarioTimeStamp.Contains( aintScenarioId ) )
         {
            ComputeStatus computeStatus = (ComputeStatus)ScenarioTimeStamp[aintScenarioId];
            DateTime adatetimeStored = computeStatus.TimeStamp;
            return EqualWithinOneMinute( adatetimeStored, adatetimeCurrent ) && !WasModified;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Looks up a localized text keyed by ScenarioComputeStatus_ plus the enum member name;
      /// unknown scenarios get the Compute text.
      /// </summary>
      public string GetScenarioComputeStatusText(int scenarioId)
      {
         if (ScenarioTimeStamp.Contains(scenarioId))
         {
            ComputeStatus computeStatus = (ComputeStatus)ScenarioTimeStamp[scenarioId];
            return ConvertStatusToString(computeStatus.Status);
         }
         else
         {
            return ConvertStatusToString(ScenarioComputeStatus.Compute);
         }
      }

      public ScenarioComputeStatus GetScenarioComputeStatus(int scenarioId)
      {
          // Also guards against a null or non-ComputeStatus value under the id; that case, like an
          // unknown id, falls back to Compute.
          if (ScenarioTimeStamp.Contains(scenarioId) && 
              ScenarioTimeStamp[scenarioId] != null &&
              ScenarioTimeStamp[scenarioId] is ComputeStatus)
          {
              ComputeStatus computeStatus = (ComputeStatus)ScenarioTimeStamp[scenarioId];
              return computeStatus.Status;
          }
          else
          {
              return ScenarioComputeStatus.Compute;
          }
      }

      #region Properties
      public override int Id
      {
         get
         {
            int intComputeStatusIndicatorId = 11;
            return intComputeStatusIndicatorId;
         }
      }


      public override string Name
      {
         get
         {
            return "ComputeStatusIndicator";
         }
         // ReSharper disable ValueParameterNotUsed
         set
         {
            // do nothing;
         }
         // ReSharper restore ValueParameterNotUsed
      }


      /// <summary>
      /// Written data is version 3; Read treats only version 1 differently and reads any other
      /// version as carrying a status.
      /// </summary>
      public override int Version
      {
         get
         {
            return 3;
         }
      }


      public bool WasModified
      {
         get
         {
            return m_boolWasModified;
         }
         set
         {
            m_boolWasModified = value;
         }
      }
      #endregion

      /// <summary>
      /// Compares TimeSpan parts, not total length: days and hours must be zero and minutes at most
      /// one in magnitude, so any gap under two minutes passes. For example, 10:00:00 against
      /// 10:01:59 gives true, and against 10:02:00 gives Minutes -2 and false.
      /// </summary>
      protected bool EqualWithinOneMinute(DateTime adatetimeStored, DateTime adatetiemCurrent)
      {
         System.TimeSpan timestampDelta = adatetimeStored.Subtract(adatetiemCurrent);
         if (
            timestampDelta.Days == 0
            && Math.Abs(timestampDelta.Hours) == 0
            && Math.Abs(timestampDelta.Minutes) <= 1
            && Math.Abs(timestampDelta.Seconds) <= (60))
         {
            return true;
         }
         else
         {
            return false;
         }
      }

      protected IDictionary ScenarioTimeStamp
      {
         get {return m_dictionaryResultsStatus;}
      }

      private string ConvertStatusToString(ScenarioComputeStatus status)
      {
         return Syrofen.Support.Support.TextManager.Current["ScenarioComputeStatus_" + Enum.GetName(typeof(ScenarioComputeStatus), status)];
      }
   }
}
