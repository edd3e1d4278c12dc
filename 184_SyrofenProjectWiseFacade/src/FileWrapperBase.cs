/*
 * Holds the state shared by the open and save dialog wrappers: a FileFilterParser that turns the
 * Filter string into extension and description lists, a forced open mode, and whether a project is
 * associated. Callers set the mode through ForceLocalOnly, ForceProjectWiseOnly or
 * ForceSpecificOpenType, and derived classes ask ShouldShowProjectWisePrompt and
 * ShouldShowLocalPrompt which prompt to show. In Either mode both questions go to
 * ProjectWiseManager. GetDefaultExtension combines the subclass's explicit DefaultExt with the
 * parsed filter list, so the Filter must be set before it can give a filter-based answer.
 */
using System;
using System.Collections;

namespace Syrofen.ProjectWiseFacade
{
   /// <summary>
   /// Base class for all classes that wrap classes in the System.Windows.Forms.OpenFileDialog and
   /// System.Windows.Forms.SaveFileDialog class trees.
   /// </summary>
   public abstract class FileWrapperBase
   {
      #region Constructors

      public FileWrapperBase()
      {
         // Starts in Either mode, so the prompt choice is left to ProjectWiseManager until a Force
         // method is called; a project is assumed associated until the setter says otherwise.
         m_ForceOpenType = ForceOpenTypes.Either;
         m_HasAProjectAssociated = true;
         m_FileFilterParser = new FileFilterParser();
      }

      #endregion Constructors

      #region Methods

      public void ForceProjectWiseOnly()
      {
         m_ForceOpenType = ForceOpenTypes.ProjectWise;
      }

      /// <summary>
      /// Forces local file only mode.
      /// </summary>
      public void ForceLocalOnly()
      {
         m_ForceOpenType = ForceOpenTypes.Local;
      }

      /// <summary>
      /// Maps the tri-state argument this way: null gives Either, true gives Local, and false gives
      /// ProjectWise.
      /// </summary>
      public void ForceSpecificOpenType(bool? fromLocalFileOnly)
      {
         bool runLocalFilesOnlyMode = true;

         if(!fromLocalFileOnly.HasValue)
         {
            m_ForceOpenType = ForceOpenTypes.Either;
         }
         else if (fromLocalFileOnly == runLocalFilesOnlyMode)
         {
            ForceLocalOnly();
         }
         else
         {
            ForceProjectWiseOnly();
         }
      }

      #endregion Methods

      #region Protected Methods

      protected bool ShouldShowProjectWisePrompt()
      {
         bool shouldShopProjectWisePrompt;
         if(m_ForceOpenType == ForceOpenTypes.Local)
         {
            shouldShopProjectWisePrompt = false;
         }
         else if ((m_ForceOpenType == ForceOpenTypes.ProjectWise) && ProjectWiseManager.Current.IsProjectWiseAvailable)
         {
            shouldShopProjectWisePrompt = true;
         }
         else
         {
            // Reached in Either mode, and also when ProjectWise is forced but ProjectWiseManager
            // reports it unavailable, so a forced ProjectWise mode does not by itself guarantee
            // this prompt.
            shouldShopProjectWisePrompt = ProjectWiseManager.ShouldShowProjectWisePrompt(this.HasAProjectAssociated);
         }

         return shouldShopProjectWisePrompt;
      }

      protected bool ShouldShowLocalPrompt()
      {
         bool shouldShowLocalPrompt;
         if(m_ForceOpenType == ForceOpenTypes.ProjectWise)
         {
            shouldShowLocalPrompt = false;
         }
         else if(m_ForceOpenType == ForceOpenTypes.Local)
         {
            shouldShowLocalPrompt = true;
         }
         else
         {
            // Only Either mode reaches here; forced Local always shows the local prompt whatever
            // ProjectWiseManager would say.
            shouldShowLocalPrompt = ProjectWiseManager.ShouldShowLocalPrompt();
         }
         return shouldShowLocalPrompt;
      }

      protected abstract String ExplicitelySetDefaultExt{get;}

      protected String GetDefaultExtension()
      {
         string defaultExtension;
         // An explicit DefaultExt wins; otherwise the first parsed extension is used verbatim. For
         // example, Filter "Drawings|*.dgn;*.dwg" with no DefaultExt yields "*.dgn", wildcard
         // included.
         if(this.ExplicitelySetDefaultExt.Length > 0)
         {
            defaultExtension = this.ExplicitelySetDefaultExt;
         }
         else if(this.FileExtensionList.Count > 0)
         {
            defaultExtension = (String)this.FileExtensionList[0];
         }
         else
         {
            defaultExtension = string.Empty;
         }

         return defaultExtension;
      }

      #endregion Protected Methods

      #region Protected Properties

      protected ArrayList FileExtensionList
      {
         get{return m_FileFilterParser.FileExtensionList;}
      }

      protected ArrayList FileExtensionDescriptionList
      {
         get{return m_FileFilterParser.FileExtensionDescriptionList;}
      }

      /// <summary>
      /// Anyone may set it, but only derived classes can read it; it is the argument passed to
      /// ProjectWiseManager.ShouldShowProjectWisePrompt.
      /// </summary>
      public bool HasAProjectAssociated
      {
         protected get
         {
            bool hasAProjectAssociated = m_HasAProjectAssociated;
            return hasAProjectAssociated;
         }

         set
         {
            m_HasAProjectAssociated = value;
         }
      }

      protected FileFilterParser FileFilterParser
      {
         get{return m_FileFilterParser;}
      }

      #endregion Protected Properties

      #region Member Variables

      private FileFilterParser m_FileFilterParser;
      private ForceOpenTypes m_ForceOpenType;
      private bool m_HasAProjectAssociated;

      #endregion Member Variables
   }
}
