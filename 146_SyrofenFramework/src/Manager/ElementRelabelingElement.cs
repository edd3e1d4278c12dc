/*
 * Holds one row of relabeling settings for the relabeling manager: a label, an integer operation
 * code, a preview text, and the parameters for the append, find/replace and renumber operations,
 * plus a settings stream. All parameters except the match-case flag are kept as plain strings and
 * are not parsed here. The manager exposes these properties as list fields by their exact property
 * names, so renaming a property also requires changing the name strings in the manager.
 */
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// This is the subject element similar to a Node or Link.
    /// </summary>
    public class ElementRelabelingElement: ElementListManagerElementBase
    {
        /// <summary>
        /// Read by the manager's duplicate-name check and assigned by its new-element labeling; a
        /// fresh element starts with "".
        /// </summary>
        private string m_Label = string.Empty;
        private int m_relabelOperation;
        /// <summary>
        /// Every element gets its own empty MemoryStream; the SettingsStream setter can replace it
        /// with any stream.
        /// </summary>
        private Stream m_SettingStream = new MemoryStream();
        private string m_preview = string.Empty;
        private string m_appendprefix = string.Empty;
        private string m_appendsuffix = string.Empty;
        private string m_replacefind = string.Empty;
        private string m_replacewith = string.Empty;
        private bool m_matchcase = false;
        /// <summary>
        /// Renumber values such as the next number and the increment are stored as text, so no
        /// range or format check happens on assignment.
        /// </summary>
        private string m_renumbernext = string.Empty;
        private string m_renumberincrement = string.Empty;
        private string m_renumberprefix = string.Empty;
        private string m_renumberdigits = string.Empty;
        private string m_renumbersuffix = string.Empty;

        /// <summary>
        /// The id and the owning manager are passed straight to the base element.
        /// </summary>
        public ElementRelabelingElement(int id, ElementRelabelingElementManager manager)
            : base(id, manager)
		{
		}

        public void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            
        }

        public void WriteElement(IStorageWriteStream astream)
        {
            
        }

        /// <summary>
        /// Copies only the label; the operation code, the parameters and the settings stream keep
        /// the target's own values.
        /// </summary>
        public void Copy(ElementRelabelingElement source)
        {
            this.m_Label = source.Label;
        }

        /// <summary>
        /// The manager compares this value with == when it searches for unused untitled names, so
        /// the match is exact and case-sensitive.
        /// </summary>
        public override string Label
        {
            get
            {
                return m_Label;
            }
            set
            {
                m_Label = value;
            }
        }

        /// <summary>
        /// Kept as an int, matching the typeof(int) attribute definition that the manager registers
        /// for this property.
        /// </summary>
        public int RelabelOperation
        {
            get
            {
                return m_relabelOperation;
            }
            set
            {
                m_relabelOperation = value;
            }
        }

        public string Preview
        {
            get
            {
                return m_preview;
            }
            set
            {
                m_preview = value;
            }
        }
        public string AppendPrefix
        {
            get
            {
                return m_appendprefix;
            }
            set
            {
                m_appendprefix = value;
            }
        }
        public string AppendSuffix
        {
            get
            {
                return m_appendsuffix;
            }
            set
            {
                m_appendsuffix = value;
            }
        }
        public string ReplaceFind
        {
            get
            {
                return m_replacefind;
            }
            set
            {
                m_replacefind = value;
            }
        }
        /// <summary>
        /// The manager binds this property through the string "ReplaceReplaceWith", so the doubled
        /// wording must stay as it is.
        /// </summary>
        public string ReplaceReplaceWith
        {
            get
            {
                return m_replacewith;
            }
            set
            {
                m_replacewith = value;
            }
        }
        /// <summary>
        /// The only boolean parameter; it defaults to false.
        /// </summary>
        public bool ReplaceMatchCase
        {
            get
            {
                return m_matchcase;
            }
            set
            {
                m_matchcase = value;
            }
        }
        public string RenumberIncrement
        {
            get
            {
                return m_renumberincrement;
            }
            set
            {
                m_renumberincrement = value;
            }
        }
        public string RenumberPrefix
        {
            get
            {
                return m_renumberprefix;
            }
            set
            {
                m_renumberprefix = value;
            }
        }
        public string RenumberDigits
        {
            get
            {
                return m_renumberdigits;
            }
            set
            {
                m_renumberdigits = value;
            }
        }
        public string RenumberSuffix
        {
            get
            {
                return m_renumbersuffix;
            }
            set
            {
                m_renumbersuffix = value;
            }
        }
        public string RenumberNext
        {
            get
            {
                return m_renumbernext;
            }
            set
            {
                m_renumbernext = value;
            }
        }

        /// <summary>
        /// The getter returns the stored stream itself, so writes through it change this element's
        /// settings in place.
        /// </summary>
        public Stream SettingsStream
        {
            get 
            { 
                return m_SettingStream; 
            }
            set 
            { 
                m_SettingStream = value; 
            }
        }
    }
}
