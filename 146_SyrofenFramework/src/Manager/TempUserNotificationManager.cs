/*
 * Keeps user notifications in an in-memory list and touches no storage. The add methods append to
 * Notifs and Clear empties it. Read, Write, Refresh, Delete and RemoveRange leave the list as it
 * is, and Version always reports 0.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Framework.Manager
{
   public class TempUserNotificationManager : IUserNotificationManager
   {
      public List<IUserNotification> Notifs { get; } = new();
      
      //Interface methods
      public void AddIntermediateMessage(IUserNotification amessage)
      {
         Notifs.Add(amessage);
      }

      public void AddIntermediateMessages(System.Collections.IList alistMessages)
      {
         // Cast throws InvalidCastException when an item is not an IUserNotification.
         Notifs.AddRange(alistMessages.Cast<IUserNotification>());
      }

      public int[] AddRange(System.Collections.IList alistUserNotifications)
      {
         var n = Notifs.Count;
         Notifs.AddRange(alistUserNotifications.Cast<IUserNotification>());
         // The new items' indices start at the count taken before adding. With 3 notifications
         // already held, adding 2 returns [3, 4].
         return Enumerable.Range(n, alistUserNotifications.Count).ToArray();
      }

      public int[] AddRange(System.Collections.IList alistUserNotifications, IProgressIndicator progressIndicator)
      {
         return AddRange(alistUserNotifications);
      }

      public void Clear()
      {
         Notifs.Clear();
      }

      public void Delete(int id)
      {
      }

      public System.Collections.IList Elements()
      {
         // The live list itself is returned, so changes made through it change Notifs.
         return Notifs;
      }

      public void PostRead()
      {
      }

      public void Read(IStorageReadStream astream, int aiVersion)
      {
      }

      public void Refresh()
      {
      }

      public void RemoveRange(int[] aintIndices)
      {
      }

      public void RemoveRange(string astringSourceKey, int aintScenarioId)
      {
      }

      public void RemoveRange(int aintScenarioId)
      {
      }

      public int Version
      {
         get => 0;
      }

      public void Write(IStorageWriteStream astream)
      {
      }

      public void Dispose()
      {
      }
   }
}
