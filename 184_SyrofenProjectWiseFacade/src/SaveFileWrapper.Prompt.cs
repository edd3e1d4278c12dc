using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
   public partial class SaveFileWrapper
   {
      /// <summary>
      /// Opens the document server's save dialogs or the local Save File dialog; this class's own
      /// forced type decides first, then the base class and ProjectWiseManager. The delegate writes
      /// the file; on the server the file is first written to the temporary directory and then
      /// becomes a new document, left checked out.
      /// </summary>
      /// <param name="owner">Window that will own the dialog</param>
      /// <param name="saveDelegate">Delegate called when the user has decided to save a file</param>
      /// <param name="saveParam">Handed to the delegate</param>
      /// <returns>OK when FileProxy holds the saved file; Cancel also when the delegate failed</returns>
      public DialogResult ShowPrompt(IWin32Window owner, SaveDelegate saveDelegate, Object saveParam)
      {
         bool showProjectWisePrompt = m_ForceOpenType == ForceOpenTypes.ProjectWise || (m_ForceOpenType == ForceOpenTypes.Either && ShouldShowProjectWisePrompt());
         bool showLocalPrompt = m_ForceOpenType == ForceOpenTypes.Local || (m_ForceOpenType == ForceOpenTypes.Either && ShouldShowLocalPrompt());

         if (showProjectWisePrompt)
         {
            // The server's dialogs take bare extensions, such as "dxf" for "*.dxf".
            ArrayList extensions = new ArrayList();
            ArrayList descriptions = new ArrayList();
            for (int index = 0; index < FileExtensionList.Count; index++)
            {
               string extension = ((string)FileExtensionList[index]).TrimStart('*', '.');
               if (extension.Length > 0 && extension.IndexOf('*') < 0)
               {
                  extensions.Add(extension);
                  descriptions.Add(FileExtensionDescriptionList[index]);
               }
            }

            string fileName = Path.GetFileName(m_SaveDialog.FileName);
            string localPath = Path.Combine(ProjectWiseManager.Current.TempDirectory, fileName.Length > 0 ? fileName : "Untitled." + GetDefaultExtension().TrimStart('*', '.'));
            Document document = ProjectWiseManager.Current.NewDocument();
            if (!document.CreateInteractiveEx(ref localPath, saveDelegate, saveParam, m_SaveDialog.Title, extensions, descriptions, true, true, null))
            {
               return DialogResult.Cancel;
            }
            m_FileProxy = new ProjectWiseFileProxy(document, document.OwningDatasource.Name, document.FolderNamePath, document.Name, document.DocumentGuid);
            return DialogResult.OK;
         }

         if (showLocalPrompt)
         {
            DialogResult result = m_SaveDialog.ShowDialog(owner);
            if (result != DialogResult.OK)
            {
               return result;
            }
            string fileName = m_SaveDialog.FileName;
            if (saveDelegate != null && !saveDelegate(ref fileName, saveParam, new SaveOptions()))
            {
               return DialogResult.Cancel;
            }
            m_FileProxy = new LocalFileProxy(fileName, false);
            return DialogResult.OK;
         }

         return DialogResult.Cancel;
      }
   }
}
