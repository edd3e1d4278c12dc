using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.DesignStandards.Forms
{
	/// <summary>
	/// The notification-manager members of the design standards message list (IUserNotificationManager
	/// of 146): the list holds design standard messages only, kept in step with DesignStandardMessages.
	/// </summary>
	public partial class DesignStandardQueryBasedMessagesManager
	{
		private readonly List<IDesignStandardMessage> m_intermediateMessages = new List<IDesignStandardMessage>();

		public void AddIntermediateMessage(IUserNotification amessage)
		{
			m_intermediateMessages.Add((IDesignStandardMessage)amessage);
		}

		public void AddIntermediateMessages(IList alistMessages)
		{
			foreach (IUserNotification message in alistMessages)
			{
				AddIntermediateMessage(message);
			}
		}

		/// <summary>
		/// Adds the queued messages; true when there were any.
		/// </summary>
		public bool PostMessages()
		{
			if (m_intermediateMessages.Count == 0)
			{
				return false;
			}
			AddRange(new List<IDesignStandardMessage>(m_intermediateMessages));
			m_intermediateMessages.Clear();
			return true;
		}

		/// <summary>
		/// Messages come from the rules; an exception is no design standard message.
		/// </summary>
		public void AddException(Exception exception, string source)
		{
			throw new NotSupportedException("Design standard messages come from design standard rules.", exception);
		}

		public int[] AddRange(IList alistUserNotifications)
		{
			return AddRange(alistUserNotifications, null);
		}

		/// <summary>
		/// Adds the messages not yet in the list and returns the positions they were given.
		/// </summary>
		public int[] AddRange(IList alistUserNotifications, IProgressIndicator progressIndicator)
		{
			List<IDesignStandardMessage> added = new List<IDesignStandardMessage>();
			if (progressIndicator != null)
			{
				progressIndicator.BeginTask(alistUserNotifications.Count);
			}
			foreach (IDesignStandardMessage message in alistUserNotifications)
			{
				if (!Contains(message) && !added.Contains(message))
				{
					added.Add(message);
				}
				if (progressIndicator != null)
				{
					if (progressIndicator.IsAborted)
					{
						break;
					}
					progressIndicator.IncrementStep();
				}
			}
			int count = Count;
			if (added.Count > 0)
			{
				Add(added);
			}
			if (progressIndicator != null)
			{
				progressIndicator.EndTask();
			}
			int[] positions = new int[added.Count];
			for (int i = 0; i < positions.Length; i++)
			{
				positions[i] = count + i;
			}
			return positions;
		}

		public bool Contains(IUserNotification ausernotification)
		{
			return Elements().Contains(ausernotification);
		}

		/// <summary>
		/// Removes the messages at the given positions (highest first, so the others keep theirs).
		/// </summary>
		public void RemoveRange(int[] aintIndices)
		{
			Array.Sort(aintIndices);
			for (int i = aintIndices.Length - 1; i >= 0; i--)
			{
				DesignStandardMessages.Remove((IDesignStandardMessage)ListManager[aintIndices[i]]);
				ListManager.RemoveAt(aintIndices[i]);
			}
			DesignStandardsChecked();
		}

		public void RemoveRange(string astringSourceKey, int aintScenarioId)
		{
			RemoveWhere(message => message.SourceKey == astringSourceKey && message.ScenarioId == aintScenarioId);
		}

		public void RemoveRange(int aintScenarioId)
		{
			RemoveWhere(message => message.ScenarioId == aintScenarioId);
		}

		private void RemoveWhere(Predicate<IUserNotification> match)
		{
			List<int> positions = new List<int>();
			for (int i = 0; i < Count; i++)
			{
				if (match((IUserNotification)ListManager[i]))
				{
					positions.Add(i);
				}
			}
			if (positions.Count > 0)
			{
				RemoveRange(positions.ToArray());
			}
		}

		public void Refresh()
		{
			DesignStandardsChecked();
		}

		public string GetMessageFor(IUserNotification ausernotification)
		{
			return GetMessageFor((IDesignStandardMessage)ausernotification);
		}

		/// <summary>
		/// A message is made from a rule's result; a position alone makes none.
		/// </summary>
		public int Insert(int position)
		{
			throw new InvalidOperationException("Must use Insert(int, Object[]) overload.");
		}

		public void Dispose()
		{
			m_domainDataSet = null;
		}
	}
}
