/*
 * Resolves a serialized document specification to a local file name, sometimes backed by a file
 * proxy. FromSpecification builds one of three shapes. A string without the prefix is kept as a
 * plain path. When ProjectWise is in use and the deserialized proxy is local or carries a
 * non-empty GUID, the wrapper holds that proxy. Otherwise it holds the re-serialized specification
 * text. GetLocalFileName resolves the chosen name once against the relative and anchor paths and
 * caches it.
 */
using System;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   public class DocumentSpecificationWrapper
   {
      private const string DOCUMENTSPECIFICATION_PREFIX = "DocumentSpecification";

      private DocumentSpecificationWrapper(IFileProxy fileProxy, string proxySpecification, string relativePath, string anchorPath)
      {
         FileProxy = fileProxy;
         ProxySpecification = proxySpecification;
         RelativePath = relativePath;
         AnchorPath = anchorPath;
      }

      public string GetLocalFileName()
      {
         // The name is cached after the first call, so later changes to the proxy's local file
         // name are not picked up.
         if (LocalFileName != null)
         {
            return LocalFileName;
         }

         string localFileName = this.FileProxy == null ? this.ProxySpecification : this.FileProxy.LocalFileName;

         this.LocalFileName = DirectoryLibrary.GetFilenameRelativeToBase(localFileName, RelativePath, AnchorPath);
         return LocalFileName;
      }

      public string GetFullyQualifiedFileName()
      {
         // For a ProjectWise proxy the proxy's own text form is returned instead of the resolved
         // local path.
         if (FileProxy is ProjectWiseFileProxy)
         {
            return FileProxy.ToString();
         }
         else
         {
            return GetLocalFileName();
         }
      }

      static public DocumentSpecificationWrapper FromSpecification(string proxySpecification, string relativePath, string anchorPath, bool inProjectWise, bool refresh)
      {
         if (!proxySpecification.StartsWith(DOCUMENTSPECIFICATION_PREFIX))
         {
            return new DocumentSpecificationWrapper(null, proxySpecification, relativePath, anchorPath);
         }

         #region Convert file to ProjectWise file

         if (inProjectWise)
         {
            IFileProxy fileProxy = FileProxyFactory.CreateAndDeserialize(proxySpecification, downloadIfNeeded: false, forceDownload: refresh);
            if (fileProxy is LocalFileProxy)
            {
               return new DocumentSpecificationWrapper(fileProxy, proxySpecification, relativePath, anchorPath);
            }

            // Any proxy that is not a LocalFileProxy is treated as a ProjectWiseFileProxy, and
            // another type would make this cast throw. An empty GUID falls through to
            // re-serializing the plain specification below.
            ProjectWiseFileProxy projectWiseFileProxy = (ProjectWiseFileProxy)fileProxy;
            if (projectWiseFileProxy.GUID != Guid.Empty)
            {
               return new DocumentSpecificationWrapper(fileProxy, proxySpecification, relativePath, anchorPath);
            }
         }

         #endregion

         IDocumentSpecification documentSpecification = SyrofenDocumentSpecification.CreateFromSerializedString(proxySpecification);
         return new DocumentSpecificationWrapper(null, documentSpecification.ToString(), relativePath, anchorPath);
      }

      private IFileProxy FileProxy { get; }

      public string ProxySpecification { get; }

      private string RelativePath { get; }

      private string AnchorPath { get; }

      public string LocalFileName { get; private set; }
   }
}
