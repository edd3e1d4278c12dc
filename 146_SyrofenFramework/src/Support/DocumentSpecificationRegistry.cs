using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// Caches one wrapper per proxy specification, so a path is resolved once per registry and later
   /// calls reuse it.
   /// </summary>
   public class DocumentSpecificationRegistry : IDocumentSpecificationRegistry
   {
      /// <summary>
      /// Keyed by specification only; a later call with a different relative path or refresh flag
      /// still returns the first cached wrapper.
      /// </summary>
      private Dictionary<string, DocumentSpecificationWrapper> FileProxyWrapperMap { get; } = new Dictionary<string, DocumentSpecificationWrapper>();

      public DocumentSpecificationRegistry(IProject project)
      {
         Project = project;
      }

      /// <summary>
      /// Gets a local path name given a proxy specification and relative path.
      /// </summary>
      /// <param name="proxySpecification">Proxy specification serves as a unique identifier of the document specification.</param>
      /// <param name="relativePath">Relative path is current relative path to document.</param>
      /// <returns>A fully qualified path name.</returns>
      public string GetLocalFileName(string proxySpecification, string relativePath)
      {
          return GetFileProxyWrapper(proxySpecification, relativePath, true).GetLocalFileName();
      }

      /// <summary>
      /// Gets the fully qualified file name given a proxy specification and relative path.
      /// </summary>
      /// <param name="proxySpecification">Proxy specification serves as a unique identifier of the document specification.</param>
      /// <param name="relativePath">Relative path is current relative path to document.</param>
      /// <returns>Fully qualified file name of the document specification.</returns>
      public string GetFullyQualifiedFileName(string proxySpecification, string relativePath)
      {
         return GetFileProxyWrapper(proxySpecification, relativePath, true).GetFullyQualifiedFileName();
      }

      /// <summary>
      /// Registers file proxy.
      /// </summary>
      /// <param name="proxySpecification">Proxy specification serves as a unique identifier of the document specification.</param>
      /// <param name="relativePath">Relative path is current relative path to document.</param>
      /// <param name="refresh">Whether the document is to be fetched anew.</param>
      public void RegisterProxySpecification(string proxySpecification, string relativePath, bool refresh)
      {
         // Called for its side effect: resolving the local name caches it, and with refresh the
         // file may be fetched anew on first registration.
         GetFileProxyWrapper(proxySpecification, relativePath, refresh).GetLocalFileName();
      }

      /// <summary>
      /// Gets a relative path with respect to current project.
      /// </summary>
      /// <param name="fullFileName">A fully qualified path name.</param>
      /// <returns>The path relative to the project directory.</returns>
      public string GetRelativePath(string fullFileName)
      {
         string projectPath = GetProjectDirectoryName();
         return DirectoryLibrary.GetRelativePath(fullFileName, projectPath, System.IO.Path.DirectorySeparatorChar);
      }

      static public OpenFileWrapper NewOpenFileWrapper(string fileFilter)
      {
         OpenFileWrapper openFileWrapper = new OpenFileWrapper();
         openFileWrapper.AddExtension = true;
         openFileWrapper.CheckFileExists = true;
         openFileWrapper.CheckPathExists = true;
         openFileWrapper.DereferenceLinks = true;
         openFileWrapper.Filter = fileFilter;
         openFileWrapper.Multiselect = false;
         openFileWrapper.RestoreDirectory = true;
         return openFileWrapper;
      }

      /// <summary>
      /// Returns null when the user cancels; the dialog is disposed either way.
      /// </summary>
      static public IFileProxy ShowOpenFilePrompt(string fileFilter)
      {
         OpenFileWrapper openFileWrapper = NewOpenFileWrapper(fileFilter);
         return ShowOpenFilePrompt(openFileWrapper);
      }

      /// <summary>
      /// The passed wrapper is disposed here, so callers must not reuse it afterwards.
      /// </summary>
      static public IFileProxy ShowOpenFilePrompt(OpenFileWrapper openFileWrapper)
      {
         using (openFileWrapper)
         {
            if (openFileWrapper.ShowPrompt(null, false) == DialogResult.OK)
            {
               return openFileWrapper.FileProxy;
            }
         }

         return null;
      }

      private DocumentSpecificationWrapper GetFileProxyWrapper(string proxySpecification, string relativePath, bool refresh)
      {
         DocumentSpecificationWrapper fileProxyWrapper;
         if (FileProxyWrapperMap.TryGetValue(proxySpecification, out fileProxyWrapper))
         {
            return fileProxyWrapper;
         }

         // Relative paths resolve against the project folder, or the process current directory
         // when there is no project.
         string projectDirectoryName = GetProjectDirectoryName();

         // Projects that are not ProjectWise-aware are treated as local, so specifications are
         // never converted to ProjectWise proxies for them.
         bool inProjectWise = false;
         var pwProject = Project as IProjectWiseAwareProject;
         if (pwProject != null)
         {
            inProjectWise = pwProject.InProjectWise;
         }

         fileProxyWrapper = DocumentSpecificationWrapper.FromSpecification(proxySpecification, relativePath, projectDirectoryName, inProjectWise, refresh);

         FileProxyWrapperMap[proxySpecification] = fileProxyWrapper;

         return fileProxyWrapper;
      }

      private string GetProjectDirectoryName()
      {
         if (Project == null)
         {
            return Directory.GetCurrentDirectory();
         }

         return Path.GetDirectoryName(Project.FullPath);
      }

      private IProject Project { get; }
   }
}
