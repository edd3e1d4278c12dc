using System;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
   public partial class OpenFileWrapper
   {
      /// <summary>
      /// Opens the document server's document browser or the local Open File dialog, as the open
      /// type and ProjectWiseManager decide. A document chosen on the server is checked out, or only
      /// copied out, and reported to the ProjectWiseOpen listeners.
      /// </summary>
      /// <param name="owner">Window that will own the dialog</param>
      /// <param name="shouldBeWritable">True if ProjectWise check out should be forced</param>
      /// <returns>OK when FileProxies holds the chosen files</returns>
      public DialogResult ShowPrompt(IWin32Window owner, bool shouldBeWritable)
      {
         DialogResult result = DialogResult.Cancel;
         if (ShouldShowProjectWisePrompt())
         {
            Document document = ProjectWiseManager.Current.NewDocument();
            if (document.CheckOutInteractive(null, shouldBeWritable, m_OpenDialog.ShowReadOnly, m_OpenDialog.Filter))
            {
               ProjectWiseFileProxy fileProxy = new ProjectWiseFileProxy(document, document.OwningDatasource.Name, document.FolderNamePath, document.Name, document.DocumentGuid);
               m_FileProxies = new IFileProxy[] { fileProxy };
               ProjectWiseManager.NotifyProjectWiseOpen(fileProxy);
               result = DialogResult.OK;
            }
         }
         else if (ShouldShowLocalPrompt())
         {
            result = m_OpenDialog.ShowDialog(owner);
            if (result == DialogResult.OK)
            {
               m_FileProxies = new IFileProxy[m_OpenDialog.FileNames.Length];
               for (int index = 0; index < m_FileProxies.Length; index++)
               {
                  m_FileProxies[index] = new LocalFileProxy(m_OpenDialog.FileNames[index], false);
               }
            }
         }

         return result;
      }
   }
}
