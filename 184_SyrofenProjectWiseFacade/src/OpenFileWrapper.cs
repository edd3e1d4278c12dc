/*
 * Wraps a System.Windows.Forms.OpenFileDialog so callers configure it through write-only
 * pass-through properties, while the base class decides between ProjectWise and local prompting.
 * Setting Filter feeds the inherited FileFilterParser as well as the dialog. That lets DefaultExt
 * fall back to the first parsed extension and lets HasMultiFileFilter count the choices.
 * ShowPrompt passes the request on with no owner window, and the chosen files come back through
 * FileProxies, with FileProxy giving the first one. The wrapper owns the dialog and releases it in
 * Dispose.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
   /// <summary>
   /// Provides System.Windows.Forms OpenFileDialog features for IFileProxy objects
   /// </summary>
   public partial class OpenFileWrapper : FileWrapperBase, IDisposable
   {
      #region Constructors

      public OpenFileWrapper() : base()
      {
         m_OpenDialog = new OpenFileDialog();
         // No selection exists until a prompt has filled this array.
         m_FileProxies = null;
      }

      #endregion Constructors

      #region IDisposable Members

      #region virtual dispose
      /// <summary>
      /// Disposes the owned dialog and nothing else; proxies held in m_FileProxies are not disposed
      /// here.
      /// </summary>
      public virtual void Dispose()
      {
         m_OpenDialog.Dispose();
      }
      #endregion

      #endregion

      #region Methods

      /// <summary>
      /// Opens a ProjectWise Open File dialog
      /// </summary>
      /// <param name="shouldBeWritable">True if ProjectWise check out should be forced</param>
      /// <returns>Result returned by the underlying System.Windows.Forms.. class</returns>
      public DialogResult ShowPrompt(bool shouldBeWritable)
      {
         // Passes a null owner to the two-argument overload, so the dialog gets no explicit parent
         // window.
         DialogResult result = ShowPrompt(null, shouldBeWritable);
         return result;
      }

      #endregion Methods

      #region Interface

      public bool AddExtension
      {
         set{m_OpenDialog.AddExtension = value;}
      }

      public bool AutoUpgradeEnabled
      {
         set{m_OpenDialog.AutoUpgradeEnabled = value;}
      }

      public bool CheckFileExists
      {
         set{m_OpenDialog.CheckFileExists = value;}
      }
   
      public bool CheckPathExists
      {
         set{m_OpenDialog.CheckPathExists = value;}
      }
   
      public string DefaultExt
      {
         get
         {
            // Reads back the resolved extension rather than what was assigned: the explicit value
            // if it is non-empty, else the first Filter extension, else an empty string.
            string defaultExt = GetDefaultExtension();
            return defaultExt;
         }

         set
         {
            m_OpenDialog.DefaultExt = value;
         }
      }

      public string InitialDirectory
      {
         set{m_OpenDialog.InitialDirectory = value;}
      }

      public string FileName
      {
         set{m_OpenDialog.FileName = value;}
      }
   
      public bool ReadOnlyChecked
      {
         set{m_OpenDialog.ReadOnlyChecked = value;}
      }
   
      public bool RestoreDirectory
      {
         set{m_OpenDialog.RestoreDirectory = value;}
      }
   
      public bool ShowHelp
      {
         set{m_OpenDialog.ShowHelp = value;}
      }
   
      public bool ShowReadOnly
      {
         set{m_OpenDialog.ShowReadOnly = value;}
      }
   
      public bool SupportMultiDottedExtensions
      {
         set{m_OpenDialog.SupportMultiDottedExtensions = value;}
      }
   

      public string Title
      {
         set{m_OpenDialog.Title = value;}
      }
   
      public bool ValidateNames
      {
         set{m_OpenDialog.ValidateNames = value;}
      }
   
      public int FilterIndex
      {
         set{m_OpenDialog.FilterIndex = value;}
      }
   
      public bool Multiselect
      {
         set{m_OpenDialog.Multiselect = value;}
      }
   
      public bool DereferenceLinks
      {
         set{m_OpenDialog.DereferenceLinks = value;}
      }
   
      public string Filter
      {
         set
         {
            // Parses before assigning so the extension lists track the new filter; if the dialog
            // rejects the string, the lists already hold its parsed contents.
            FileFilterParser.ExtractFileExtensionsAndDescriptions(value);
            m_OpenDialog.Filter = value;
         }
      }

      public IFileProxy FileProxy
      {
         get
         {
            IFileProxy fileProxy;
            // Returns the first proxy of the selection, or null when the selection array is empty.
            if (m_FileProxies.Length > 0)
            {
               fileProxy = m_FileProxies[0];
            }
            else
            {
               fileProxy = null;
            }

            return fileProxy;
         }
      }

      public IFileProxy[] FileProxies
      {
         get
         {
            IFileProxy[] fileProxies = m_FileProxies;
            return fileProxies;
         }
      }

      #endregion Interface

      #region Protected Properties

      protected override String ExplicitelySetDefaultExt
      {
         get
         {
            string defaultExt = m_OpenDialog.DefaultExt;
            return defaultExt;
         }
      }

      #endregion Protected Properties

      #region Private Methods

      /// <summary>
      /// Returns true if the User will be presented with list of Filter extensions to pick from
      /// </summary>
      /// <returns>True if the User will be presented with list of Filter extensions to pick from</returns>
      private bool HasMultiFileFilter()
      {
         // Counts distinct extensions, not filter entries. "Text|*.txt|All|*.*" gives two and
         // returns true, and "Text|*.txt;*.TXT" also gives two, because the duplicate check is
         // case-sensitive.
         bool hasMultiFileFilter = (this.FileExtensionList.Count > 1);
         return hasMultiFileFilter;
      }

      #endregion Private Methods

      #region Member Variables

      private OpenFileDialog m_OpenDialog;
      private IFileProxy[] m_FileProxies;

      #endregion Member Variables
   }
}
