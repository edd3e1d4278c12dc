using Syrofen.Support.Support;
using System;
using System.Linq;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Framework.Adapting
{
    public interface IDocumentSpecificationFieldDefinition
    {
        bool AllowUserToEnterFilenameDirectly { get; set; }
        IEditField RelativePathField { set;}
        IDocumentSpecificationRegistry DocumentSpecificationRegistry { set;} 
    }


    /// <summary>
    /// Stores a document reference in two fields: the source string in this field and a relative
    /// path in RelativePathField. Reads combine them through the registry, so
    /// DocumentSpecificationRegistry must be set before GetValue or SetValue is called.
    /// </summary>
    public class DocumentSpecificationDomainFieldDefinition : DomainFieldDefinition, IDocumentSpecificationFieldDefinition, IFieldDefinitionInternal, IEditFieldDefinition
    {
        public bool AllowUserToEnterFilenameDirectly { get; set; } = true;
        private IEditField m_relativePathField;
        private IDocumentSpecificationRegistry m_documentSpecificationRegistry;

        private Object m_editvalueRelativePath;
        private Object m_editvalueRelativePathOld;

        private const string PW_FORMAT_SPECIFIER = @"pw:\\";

        public DocumentSpecificationDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue) : base(aeditormodel, anattribute, aname, adefaultValue) { }
        public DocumentSpecificationDomainFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname) : base(aeditormodel, afieldDelegate, aname) { }
        public override object GetValue(int id)
        {
            return GetFullyQualifiedFileName(id);
        }

        /// <summary>
        /// Returns an empty string for NO_ID without touching the registry.
        /// </summary>
        public string GetFullyQualifiedFileName(int id)
        {
            if (id == ElementEditorModelBase.NO_ID)
            {
                return "";
            }
            var documentSpecification = (string)base.GetValue(id);
            var relativePath = (string)GetRelativePathAttributeValue(id);
            return DocumentSpecificationRegistry.GetFullyQualifiedFileName(documentSpecification, relativePath);
        }

        public string GetLocalFileName(int id)
        {
            if (id == ElementEditorModelBase.NO_ID)
            {
                return "";
            }
            var documentSpecification = (string)base.GetValue(id);
            var relativePath = (string)GetRelativePathAttributeValue(id);
            return DocumentSpecificationRegistry.GetLocalFileName(documentSpecification, relativePath);
        }

        /// <summary>
        /// Accepts a file proxy or a plain string; any other value type is ignored and nothing is
        /// stored. The relative path is derived from the local file name and registered before both
        /// parts are written.
        /// </summary>
        public override void SetValue(int id, object value)
        {
            string sourceUri;
            string localFileName;
            if (value is IFileProxy)
            {
                //User selected file for download from a connectproject
                //this is a bit redundant, but no way to avoid it I think. So when reading, now have to remember to read from this file proxy too.
                var fileProxy = (IFileProxy)value;
                sourceUri = fileProxy.Serialize();
                localFileName = fileProxy.LocalFileName;
            }
            else if (value is string s) //allows user to enter either local filename or projectwise document specification, or other file (like website) string.
            {
                //Domain Code called us directly entering a string
                if (!AllowUserToEnterFilenameDirectly)
                {
                    return;
                }

                //This should only ever happen because of user entry, so ok so pass this back to be split into source and local later on
                if (s.StartsWith(PW_FORMAT_SPECIFIER))
                {
                    //don't let user enter PW format specifier? (but can re-enter what is there with filename directly)
                    return;
                }
                else
                {
                    // For a plain string, the source and the local name are the same text.
                    sourceUri = s;
                    localFileName = s;
                }
            }
            else
            {
                return; //haven't set value
            }

            var relativepath = DocumentSpecificationRegistry.GetRelativePath(localFileName);
            DocumentSpecificationRegistry.RegisterProxySpecification(sourceUri, relativepath, false);
            // The source is written before the relative path. While the element is being edited,
            // both go to the pending edit values instead of the stored attributes.
            SetValueBasic(id, sourceUri);
            SetRelativePathValueBasic(id, relativepath);
        }

        public override void SetValues(SetValuesOperation operation, object newValue)
        {
            //It doesn't supports Set Values
        }

        public IEditField RelativePathField { private get { return m_relativePathField; } set { m_relativePathField = value; } }

        public IDocumentSpecificationRegistry DocumentSpecificationRegistry
        {
            private get { return m_documentSpecificationRegistry; }
            set { m_documentSpecificationRegistry = value; }
        }

        public override bool SupportsSetValues
        {
            get { return false; }
        }

        /// <summary>
        /// Captures the stored relative path as the old value the first time an edit value is read,
        /// so undo can restore both parts together.
        /// </summary>
        protected override object GetLocalEditValue(int id)
        {
            if (m_editvalue == null)
            {
                m_editvalueRelativePathOld = GetRelativePathAttributeValue(id);
            }
            return base.GetLocalEditValue(id);
        }

        protected override void SetLocalEditValue(int id, object value)
        {
            base.SetLocalEditValue(id, value);
            if (m_editvalueold == null)
            {
                m_editvalueRelativePathOld = GetRelativePathAttributeValue(id);
            }
        }

        /// <summary>
        /// The relative path is written even when nothing was edited; with no pending path, this
        /// writes the stored path back.
        /// </summary>
        protected override void ApplyEdits()
        {
            base.ApplyEdits();
            //Always done even if there are no edits, to match the former behavior on setvalue.
            SetRelativePathAttributeValue(EditId, m_editvalueRelativePath ?? GetRelativePathAttributeValue(EditId));
        }

        protected override void ClearEdits()
        {
            base.ClearEdits();
            m_editvalueRelativePath = null;
            m_editvalueRelativePathOld = null;
        }

        /// <summary>
        /// Inside an active edit, the value is held locally until ApplyEdits; otherwise it is
        /// written straight to the field.
        /// </summary>
        private void SetRelativePathValueBasic(int aid, Object avalue)
        {
            if (EditId == aid)
            {
                SetLocalRelativePathEditValue(aid, avalue);
            }
            else
            {
                SetRelativePathAttributeValue(aid, avalue);
            }
        }

        private void SetRelativePathAttributeValue(int aid, Object avalue)
        {
            if (RelativePathField != null)
            {
                RelativePathField.SetValue(aid, avalue);
            }
        }

        private void SetLocalRelativePathEditValue(int aid, Object avalue)
        {
            // Only the first change in an edit records the old path, so repeated changes keep the
            // original.
            if (m_editvalueRelativePathOld == null)
            {
                m_editvalueRelativePathOld = GetRelativePathAttributeValue(aid);
            }
            m_editvalueRelativePath = avalue;
        }

        private object GetRelativePathAttributeValue(int aid)
        {
            // With no relative path field, the path reads as an empty string.
            if (RelativePathField == null)
            {
                return "";
            }
            else
            {
                return RelativePathField.GetValue(aid);
            }
        }


        #region DomainFieldDefinition Internal Member Implementations

        /// <summary>
        /// Expects "source|path", as produced by OldValue and NewValue. Without a '|', the second
        /// part is missing and indexing fails.
        /// </summary>
        void IFieldDefinitionInternal.SetValueInternal(int id, bool makeLocal, object value)
        {

            string[] results = ((string)value).Split('|');

            SetAttributeValue(id, makeLocal, results[0]);
            SetRelativePathAttributeValue(id, results[1]);
        }


        #endregion
        #region IEditFieldDefinition Internal Member Implementations

        object IEditFieldDefinition.OldValue
        {
            get
            {
                // A null part becomes empty text, so a null source with path "a\b.dat" gives
                // "|a\b.dat".
                return m_editvalueold?.ToString() + "|" + m_editvalueRelativePathOld?.ToString();
            }
        }

        object IEditFieldDefinition.NewValue
        {
            get
            {
                return m_editvalue?.ToString() + "|" + m_editvalueRelativePath?.ToString();
            }
        }
        #endregion
    }
}
