/*
 * Abstract base for actions that save the project to a package file. It reports
 * FileSaveToPackageFile as its feature tracking mark and offers overridable hooks for collecting
 * additional referenced files and posting user notifications.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Support.Actions
{ 
   /// <summary> Action for saving the current project to a SQLite File Database </summary>
   /// <include file='Documentation\code_comments.xml' path='//class[@name="SavePackageFileActionImplBase"]/overview/*'/>
   public abstract class SavePackageFileActionImplBase : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
      #region ' Constructors '
         
      protected SavePackageFileActionImplBase(string name, IQueryApplicationState queryApplicationState)
			: base(name, queryApplicationState)
		{

		}

		#endregion

		#region ' FeatureTrackingActionBase<bool, IQueryApplicationState> Members '
      /// <summary>
      /// By default no entries are returned and both flags are ignored. Each entry pairs a
      /// MessageKeys value with a string.
      /// </summary>
      public virtual List<KeyValuePair<MessageKeys, string>> GetAllAdditionalReferencedFiles(bool existingFilesOnly = false, bool reportMissingFiles = false)
      {
         return new List<KeyValuePair<MessageKeys, string>>();
      }

      /// <summary>
      /// Does nothing unless a derived action overrides it.
      /// </summary>
      public virtual void PostUserNotifications() 
      {      
      }

      protected override System.Guid FeatureTrackingMark
      {
         get
         {
            return FeatureTrackingGUIDs.FileSaveToPackageFile;
         }
      }

		#endregion
}
}
