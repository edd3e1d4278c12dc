/*
 * Buffers status messages and statistic counts in memory, so they can later be replayed into a
 * StatusManager in one pass. Messages are kept in four lists by type, and counts sit in a table
 * keyed by label. FlushToStatusManager sends regular messages, then info, errors and warnings,
 * keeping insertion order within each type but not across types. It replays each count as repeated
 * single increments and then empties the cache.
 */
using System;
using System.Collections;
using Syrofen.Support.User;


namespace Syrofen.ModelBuilder
{
  public class StatusMessageCache : IStatusManager
  {
    #region Fields and Private Variables
    //just use arraylists internally.
    const int DEFAULT_ARRAY_SIZE = 20;
    /// <summary>
    /// Both constants are only initial capacities; the lists and the table grow beyond them as
    /// needed.
    /// </summary>
    const int DEFAULT_TABLE_SIZE = 20;

    ArrayList m_Messages,
      m_InfoMessages,
      m_WarningMessages,
      m_ErrorMessages;

    /// <summary>
    /// Label-to-int totals; the values are boxed, so they are unboxed as int when read.
    /// </summary>
    Hashtable m_StatisticCounts;
    #endregion


    #region Construction, Destruction, Initialization
    public StatusMessageCache()
    {
      m_Messages = new ArrayList(DEFAULT_ARRAY_SIZE);
      m_InfoMessages = new ArrayList(DEFAULT_ARRAY_SIZE);
      m_ErrorMessages = new ArrayList(DEFAULT_ARRAY_SIZE);
      m_WarningMessages = new ArrayList(DEFAULT_ARRAY_SIZE);
      m_StatisticCounts = new Hashtable(DEFAULT_TABLE_SIZE);
    }


    #endregion

    #region IStatusManager Members
    public StatusMessageItem AddMessage(int id, string message)
    {
      StatusMessageItem item = new StatusMessageItem(id, StatusMessageTypes.Message, message);
      m_Messages.Add(item);

      return item;
    }

    /// <summary>
    /// Adds info message.
    /// </summary>
    public StatusMessageItem AddInfoMessage(int id, string message)
    {
      StatusMessageItem item = new StatusMessageItem(id, StatusMessageTypes.Info, message);
      m_InfoMessages.Add(item);

      return item;
    }

    /// <summary>
    /// Adds error message.
    /// </summary>
    public StatusMessageItem AddErrorMessage(int id, string message)
    {
      StatusMessageItem item = new StatusMessageItem(id, StatusMessageTypes.Error, message);
      m_ErrorMessages.Add(item);

      return item;
    }

    public StatusMessageItem AddWarningMessage(int id, string message)
    {
      StatusMessageItem item = new StatusMessageItem(id, StatusMessageTypes.Warning, message);
      m_WarningMessages.Add(item);

      return item;
    }

    public void IncrementStatistics(string statLabel)
    {
      // Delegates with an amount of 1, so both overloads accumulate into the same total.
      IncrementStatistics(statLabel, 1);
    }

    /// <summary>
    /// Increments a statistical count by the given amount
    /// <para>If the label is not found, a new count is created and initialized to 0</para>
    /// </summary>
    /// <param name="statLabel">Name of count to update</param>
    /// <param name="incrementAmount">amount to increment count by</param>
    public void IncrementStatistics(string statLabel, int incrementAmount)
    {
      // A new label starts at 0 before the amount is added. Example: amounts 2 then 3 for one
      // label give 5. A negative amount lowers the total.
      if (!m_StatisticCounts.Contains(statLabel))
      {
        m_StatisticCounts[statLabel] = 0;
      }

      m_StatisticCounts[statLabel] = ((int)m_StatisticCounts[statLabel]) + incrementAmount;
    }


    #endregion


    /// <summary>
    /// Flushes the cache to the StatusManager
    /// </summary>
    public void FlushToStatusManager(StatusManager statusManager)
    {
      int counter;

      // The lists are replayed in this fixed order by type, so a warning added before an error
      // still reaches the manager after it.
      for (counter = 0; counter < m_Messages.Count; counter++)
      {
        StatusMessageItem sm = (StatusMessageItem)m_Messages[counter];
        statusManager.AddMessage(sm.ElementID, sm.Message);
      }

      for (counter = 0; counter < m_InfoMessages.Count; counter++)
      {
        StatusMessageItem sm = (StatusMessageItem)m_InfoMessages[counter];
        statusManager.AddInfoMessage(sm.ElementID, sm.Message);
      }

      for (counter = 0; counter < m_ErrorMessages.Count; counter++)
      {
        StatusMessageItem sm = (StatusMessageItem)m_ErrorMessages[counter];
        statusManager.AddErrorMessage(sm.ElementID, sm.Message);
      }

      for (counter = 0; counter < m_WarningMessages.Count; counter++)
      {
        StatusMessageItem sm = (StatusMessageItem)m_WarningMessages[counter];
        statusManager.AddWarningMessage(sm.ElementID, sm.Message);
      }

      // Hashtable enumeration order is unspecified, so statistics may reach the manager in any
      // order.
      foreach (DictionaryEntry stat in m_StatisticCounts)
      {
        // A total of 5 makes five single increments; a total of zero or less makes no calls.
        for (int i = 0; i < (int)stat.Value; i++)
        {
          statusManager.IncrementStatistics((string)stat.Key);
        }
      }

      // Clearing after the flush keeps the same items from being sent twice on a later flush.
      Clear();
    }

    public void Clear()
    {
      m_Messages.Clear();
      m_InfoMessages.Clear();
      m_WarningMessages.Clear();
      m_ErrorMessages.Clear();
      m_StatisticCounts.Clear();
    }
  }
}
