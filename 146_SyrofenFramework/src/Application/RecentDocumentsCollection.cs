/*
 * Keeps an observable list of recent documents for a menu. The list is rebuilt wholesale from two
 * parallel lists, one of display texts and one of document tags, and each entry derives its folder
 * and tooltip from its document specification's tag label.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Syrofen.Framework.Application
{
    using Syrofen.Support.Support;

    public class RecentDocumentsCollection : ObservableCollection<IRecentDocument>, IMenuItemEditor
    {
        public RecentDocumentsCollection(IGlobalUserOptions globalUserOptions)
        {
            GlobalUserOptions = globalUserOptions;
        }

        ////////////////
        // Properties
        ////////////////

        private IGlobalUserOptions GlobalUserOptions { get; set; }
        
        ////////////////
        // Metods
        ////////////////

        public void ReplaceItems(IList textItems, IList tagItems)
        {
            // Clearing first means that when the text list is empty, or recent files are hidden in
            // the global options, the collection ends up empty rather than keeping the previous
            // entries.
            ClearItems();

            if (textItems.Count > 0 && GlobalUserOptions.RecentFilesVisible)
            {
                // The tag list must have at least as many items as the text list. A tag that is
                // not an SyrofenDocumentSpecification becomes null, and the RecentDocument
                // constructor then throws.
                for (int i = 0; i < textItems.Count; i++)
                {
                    // Entry i pairs text i with tag i; for example, texts ["site.x"] and tags
                    // [spec] give one RecentDocument labelled "site.x".
                    Add(NewDocument(tagItems[i] as SyrofenDocumentSpecification, (string)textItems[i]));
                }
            }
        }

        private IRecentDocument NewDocument(SyrofenDocumentSpecification recentDocumentSpecification, string text)
        {
            return new RecentDocument(recentDocumentSpecification, text);
        }
    }

    public class RecentDocument : IRecentDocument, ILabeled
    {
        public const int MAXIMUMLENGTH = 45;

        public RecentDocument(SyrofenDocumentSpecification document, string text)
        {
            DocumentSpecification = document;
            Label = text;
            // The folder is the directory part of the tag label; for example, a tag label of
            // "C:\\Models\\site.x" gives "C:\\Models".
            DocumentPath = Path.GetDirectoryName(document.TagLabel());
        }

        public SyrofenDocumentSpecification DocumentSpecification { get; private set; }

        public string Label { get; private set; }

        public string DocumentPath { get; private set; }

        public string Tooltip
        {
            get { return DocumentSpecification.TagLabel(); }
        }
    }    
}
