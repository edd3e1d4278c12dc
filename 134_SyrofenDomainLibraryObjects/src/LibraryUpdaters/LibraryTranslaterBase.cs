/*
 * Copies the elements of one engineering library into another, leaving element-specific values to
 * a subclass's CopyConcreteData. TranslateFile makes two passes over the source's ElementIDs. The
 * first pass creates a folder or element for each ID, records the old-to-new ID and copies Label
 * and Notes. The second pass sets each new element's parent through that map, and the new library
 * is then committed. The current old and new IDs live in fields, so the protected helpers act on
 * the element being copied.
 */
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.Domain.LibraryObjects.LibraryUpdaters
{
    public interface ILibraryTranslater
    {
        void TranslateFile(IEngineeringLibrary oldLibrary, IEngineeringLibrary newLibrary);
    }

	public abstract class LibraryTranslaterBase : ILibraryTranslater
	{
        #region fields
        /// <summary>
        /// Filled in the first pass and read in the second; it is never cleared, so a repeated old
        /// ID, including one from a second TranslateFile on this instance, makes Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<int, int> _OldElementToNewElementMap = new Dictionary<int, int>();
        /// <summary>
        /// GetSourceValue reads at _oldID and SetNewValue writes at _newID.
        /// </summary>
        int _oldID;
        int _newID;
        private IEngineeringLibrary _SourceLibrary;
        private IEngineeringLibrary _NewLibrary;
        /// <summary>
        /// Keyed by field name, seeded with Label and Notes and filled lazily by GetSourceField and
        /// GetField.
        /// </summary>
        Dictionary<string, IField> _SourceFieldMap;
        Dictionary<string, IEditField> _FieldMap;
        #endregion

        #region concrete methods
        public void TranslateFile(IEngineeringLibrary oldLibrary, IEngineeringLibrary newLibrary)
        {
            _SourceLibrary = oldLibrary;
            _NewLibrary = newLibrary;
            // The caches must exist before copying, and the hierarchy pass must follow the copy
            // pass because a parent may not have a new ID until every element is created.
            InitializeFieldDictionaries();
            CycleThroughElements();
            BuildOutFolderHierarchy();
            newLibrary.Commit();
        }

        protected abstract void CopyConcreteData();
        #endregion

        #region private methods
        private void InitializeFieldDictionaries()
        {
            _SourceFieldMap = new Dictionary<string, IField>();
            // Label and Notes come from the element-level fields; every other name is resolved
            // through EngineeringLibraryField.
            IField label = _SourceLibrary.ModelingElementField("Label");
            IField notes = _SourceLibrary.ModelingElementField("Notes");
            _SourceFieldMap.Add("Label", label);
            _SourceFieldMap.Add("Notes", notes);
            _FieldMap = new Dictionary<string, IEditField>();
            label = _NewLibrary.ModelingElementField("Label");
            notes = _NewLibrary.ModelingElementField("Notes");
            _FieldMap.Add("Label", (IEditField)label);
            _FieldMap.Add("Notes", (IEditField)notes);
        }
     
        private void CycleThroughElements()
        {
            HmIDCollection ids = _SourceLibrary.ElementIDs();
            foreach (int id in ids)
            {
                _oldID = id;
                CopyElement();
            }
        }

        private void CopyElement()
        {
            IModelingElement modElement = _SourceLibrary.Element(_oldID);
            // Folders get only a label and notes; CopyConcreteData runs for non-folder elements
            // alone.
            if (modElement is GenericEngineeringFolder)
            {
                AddFolder();
                return;
            }
            AddElement();
        }

        private void AddFolder()
        {
            _newID = _NewLibrary.AddFolder();
            _OldElementToNewElementMap.Add(_oldID, _newID);
            MapValue("Label", "Label");
            MapValue("Notes", "Notes");
        }

        private void AddElement()
        {
            _newID = _NewLibrary.Add();
            _OldElementToNewElementMap.Add(_oldID, _newID);
            MapValue("Label", "Label");
            MapValue("Notes", "Notes");
            CopyConcreteData();
        }

        private void BuildOutFolderHierarchy()
        {
            HmIDCollection ids = _SourceLibrary.ElementIDs();
            foreach (int id in ids)
            {
                _oldID = id;
                ITreeElement sourceElement = (ITreeElement)_SourceLibrary.Element(_oldID);
                _newID = _OldElementToNewElementMap[_oldID];
                ITreeElement newElement = (ITreeElement)_NewLibrary.Element(_newID);
                // Example: old folder 5 became 12 and old element 7, whose parent is 5, became 13;
                // element 13 gets parent 12.
                newElement.ParentID = GetNewParentID(sourceElement.ParentID);
            }
        }

        private int GetNewParentID(int oldParentID)
        {
            // Parent 0 means top level and stays 0; any other parent ID missing from the map
            // throws KeyNotFoundException.
            if (oldParentID == 0)
            {
                return 0;
            }
            return _OldElementToNewElementMap[oldParentID];
        }
        #endregion

        public IEngineeringLibrary SourceLibrary
        {
            get 
            { 
                return _SourceLibrary; 
            }
        }

        public IEngineeringLibrary NewLibrary
        {
            get 
            {
                return _NewLibrary;
            }
        }

        /// <summary>
        /// Reads the field at the current old element and writes it at the current new element, as
        /// with Label to Label.
        /// </summary>
        protected void MapValue(string sourceField, string newField)
        {
            object sourceValue = GetSourceValue(sourceField);
            SetNewValue(newField, sourceValue);
        }

        protected object GetSourceValue(string field)
        {
            IField sourceField = GetSourceField(field);
            return sourceField.GetValue(_oldID);
        }

        private IField GetSourceField(string field)
        {
            // Each field is looked up in the library once and reused for later elements.
            if (_SourceFieldMap.ContainsKey(field))
            {
                return _SourceFieldMap[field];
            }
            else
            {
                IField sourceField = _SourceLibrary.EngineeringLibraryField(field);
                _SourceFieldMap.Add(field, sourceField);
                return sourceField;
            }
        }

        private IEditField GetField(string field)
        {
            if (_FieldMap.ContainsKey(field))
            {
                return _FieldMap[field];
            }
            else
            {
                // The cast requires every target field to be an IEditField, otherwise it throws
                // InvalidCastException.
                IEditField commonField = (IEditField)_NewLibrary.EngineeringLibraryField(field);
                _FieldMap.Add(field, commonField);
                return commonField;
            }
        }

        protected void SetNewValue(string field, object val)
        {
            IEditField commonField = GetField(field);
            commonField.SetValue(_newID, val);
        }

        protected ICollectionFieldListManager GetNewCollection(string collectionName)
        {
            // Hands a subclass the new element's collection to fill and then store with
            // SetNewValue.
            return (ICollectionFieldListManager)GetField(collectionName).GetValue(_newID);
        }
	}
}
