/*
 * Wraps a System.Windows.Forms.SaveFileDialog the way the open wrapper does. Write-only properties
 * pass settings to the dialog, Filter also feeds the inherited FileFilterParser, and DefaultExt
 * reads back the resolved extension. Every ShowPrompt overload funnels into the three-argument
 * form taking an owner, a save delegate and a save parameter, and fills the absent ones with null.
 * AddMasterDocumentSupport records which child extensions go with a master extension, and the
 * resulting proxy is exposed as FileProxy.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
   /// <summary>
   /// Provides System.Windows.Forms SaveFileDialog features for IFileProxy objects
   /// </summary>
   public partial class SaveFileWrapper : FileWrapperBase, IDisposable
   {
      #region Constructors

      public SaveFileWrapper() : base()
      {
         m_SaveDialog = new SaveFileDialog();
         m_FileProxy = null;
         // This is the class's own field; the base class keeps a separate private mode field that
         // this assignment does not touch.
         m_ForceOpenType = ForceOpenTypes.Either;
         m_MasterFileExtensionsOfPWSetToChildExtensions = new Hashtable();
      }

      #endregion Constructors

      #region IDisposable Members

      #region virtual dispose
      public virtual void Dispose()
      {
         m_SaveDialog.Dispose();
      }
      #endregion

      #endregion

      #region Methods
   
      /// <summary>
      /// Opens a Save File dialog
      /// </summary>
      /// <param name="owner">Window that will own the dialog</param>
      /// <param name="saveDelegate">Delegate called when the user has decided to save a file</param>
      /// <returns>Result returned by the underlying System.Windows.Forms.. class</returns>
      public DialogResult ShowPrompt(IWin32Window owner, SaveDelegate saveDelegate)
      {
         // Each shorter overload fills its missing arguments with null: this one the save
         // parameter, the next one the owner, and the delegate-only form both.
         DialogResult result = ShowPrompt(owner, saveDelegate, null);
         return result;
      }

      public DialogResult ShowPrompt(SaveDelegate saveDelegate, Object saveParam)
      {
         DialogResult result = ShowPrompt(null, saveDelegate, saveParam);
         return result;
      }

      public DialogResult ShowPrompt(SaveDelegate saveDelegate)
      {
         DialogResult result = ShowPrompt(saveDelegate, null);
         return result;
      }

      /// <summary>
      /// Hides the base method of the same name and sets this class's m_ForceOpenType. It does not
      /// set the base field that ForceSpecificOpenType and the inherited prompt checks use.
      /// </summary>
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

      #endregion Methods

      #region Public Methods
      /// <summary>
      /// Hashtable.Add throws ArgumentException when the master extension is already registered and
      /// ArgumentNullException for a null one. The child array reference is stored under that key,
      /// e.g. ".dgn" mapped to {".cel"}.
      /// </summary>
      public void AddMasterDocumentSupport(String masterFileExtension, String[] childFileExtensions)
      {
         m_MasterFileExtensionsOfPWSetToChildExtensions.Add(masterFileExtension, childFileExtensions);
      }
      #endregion Public Methods

      #region Interface
      public bool AddExtension
      {
         set{m_SaveDialog.AddExtension = value;}
      }

      public bool AutoUpgradeEnabled
      {
         set{m_SaveDialog.AutoUpgradeEnabled = value;}
      }
      
      public bool CheckFileExists
      {
         set{m_SaveDialog.CheckFileExists = value;}
      }

      public bool CheckPathExists
      {
         set{m_SaveDialog.CheckPathExists = value;}
      }
     
      public bool CreatePrompt
      {
         set{m_SaveDialog.CreatePrompt = value;}
      }
   
      public string DefaultExt
      {
         get
         {
            // Returns the resolved extension: the explicitly set value if it is non-empty,
            // otherwise the first extension parsed from Filter, e.g. "*.xml", otherwise an empty
            // string.
            string defaultExt = GetDefaultExtension();
            return defaultExt;
         }

         set
         {
            m_SaveDialog.DefaultExt = value;
         }
      }
   
      public string InitialDirectory
      {
         set{m_SaveDialog.InitialDirectory = value;}
      }
   
      public bool OverwritePrompt
      {
         set{m_SaveDialog.OverwritePrompt = value;}
      }
   
      public bool RestoreDirectory
      {
         set{m_SaveDialog.RestoreDirectory = value;}
      }
   
      public bool ShowHelp
      {
         set{m_SaveDialog.ShowHelp = value;}
      }
   
      public bool SupportMultiDottedExtensions 
      {
         set{m_SaveDialog.SupportMultiDottedExtensions = value;}
      }
   
      public string Title
      {
         set{m_SaveDialog.Title = value;}
      }
   
      public bool ValidateNames
      {
         set{m_SaveDialog.ValidateNames = value;}
      }
   
      public int FilterIndex
      {
         set{m_SaveDialog.FilterIndex = value;}
      }
   
      public bool DereferenceLinks
      {
         set{m_SaveDialog.DereferenceLinks = value;}
      }
   
      public string FileName
      {
         set{m_SaveDialog.FileName = value;}
      }
   
      public string Filter
      {
         set
         {
            // Parsing comes first so GetDefaultExtension sees the new list; a filter the dialog
            // rejects still replaces the parsed lists.
            FileFilterParser.ExtractFileExtensionsAndDescriptions(value);
            m_SaveDialog.Filter = value;
         }
      }
   
      public IFileProxy FileProxy
      {
         get
         {
            // Starts null from the constructor.
            IFileProxy fileProxy = m_FileProxy;
            return fileProxy;
         }
      }
     
      #endregion Interface

      #region Protected Properties

      protected override String ExplicitelySetDefaultExt
      {
         get
         {
            string defaultExt = m_SaveDialog.DefaultExt;
            return defaultExt;
         }
      }

      #endregion Protected Properties

      #region Member Variables

      private SaveFileDialog m_SaveDialog;
      private IFileProxy m_FileProxy;
      private ForceOpenTypes m_ForceOpenType;

      /// <summary>
      /// Maps each master extension string to its array of child extensions, as added through
      /// AddMasterDocumentSupport.
      /// </summary>
      private IDictionary m_MasterFileExtensionsOfPWSetToChildExtensions;

      #endregion Member Variables
   }
}
