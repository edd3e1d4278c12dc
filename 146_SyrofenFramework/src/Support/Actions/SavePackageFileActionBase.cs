using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support.Actions
{ 
   /// <summary> Action for saving the current project to a SQLite File Database </summary>
   /// <include file='Documentation\code_comments.xml' path='//class[@name="SavePackageFileActionBase"]/overview/*'/>
   public abstract class SavePackageFileActionBase : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
      #region ' Constructors '
         
      protected SavePackageFileActionBase(string name, IQueryApplicationState queryApplicationState)
			: base(name, queryApplicationState)
		{

		}

		#endregion

		#region ' FeatureTrackingActionBase<bool, IQueryApplicationState> Members '

      /// <summary>
      /// Each use of this action is recorded under the save-to-package feature mark.
      /// </summary>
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
