using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// The strings of a model: read from the model's string table, looked up by name and added.
    /// </summary>
    public partial class MXModel
    {
        private List<MXString> _itemList;

        private List<MXString> _items
        {
            get
            {
                if (_itemList == null)
                {
                    _itemList = new List<MXString>();
                    foreach (MXString mxString in ReadStrings())
                        _itemList.Add(mxString);
                }
                return _itemList;
            }
        }

        unsafe private IEnumerable<MXString> ReadStrings()
        {
            OpenModel(ModelObject.OpenStatus.OpenForRead);
            StringTableIterator* iterator = _modelTableRecord->NewStringTableIterator();
            List<MXString> strings = new List<MXString>();
            using (StringEnumerator enumerator = new StringEnumerator(iterator))
            {
                while (enumerator.MoveNext())
                {
                    MXString mxString = enumerator.Current;
                    mxString.Model = this;
                    strings.Add(mxString);
                }
            }
            CloseModel();
            return strings;
        }

        /// <summary>
        /// The model's type: four characters, blank for a plain string model.
        /// </summary>
        public unsafe string ModelType
        {
            get
            {
                OpenModel(ModelObject.OpenStatus.OpenForRead);
                string type = new string(_modelTableRecord->ModelType());
                CloseModel();
                return type;
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Contains(string key)
        {
            return this[key] != null;
        }

        /// <summary>
        /// The string of the name given, or null.
        /// </summary>
        public MXString this[string key]
        {
            get
            {
                foreach (MXString mxString in _items)
                {
                    if (string.Equals(mxString.StringName, key, StringComparison.OrdinalIgnoreCase))
                        return mxString;
                }
                return null;
            }
        }

        /// <summary>
        /// Adds the string to the model under the name given.
        /// </summary>
        public unsafe void Add(MXString mxString, string name)
        {
            OpenModel(ModelObject.OpenStatus.OpenForWrite);
            ErrorStatus status = _modelTableRecord->AddString(mxString._StringTableRecord(), name);
            CloseModel();
            if (status != ErrorStatus.Success)
                throw new FileException(status);
            mxString.Model = this;
            _items.Add(mxString);
            OnStringAdded(mxString);
            File.OnStringAdded(mxString);
        }

        /// <summary>
        /// The next free string label of the mask given (its '*' replaced by a number), counting
        /// from the start value.
        /// </summary>
        public string GetNextStringLabel(string mask, int start)
        {
            for (int number = start; ; number++)
            {
                string label = mask.Replace("*", number.ToString());
                if (this[label] == null)
                    return label;
            }
        }

        /// <summary>
        /// Opens the model's record in the file; opens nest, and the last close closes it.
        /// </summary>
        internal unsafe void OpenModel(ModelObject.OpenStatus status)
        {
            if (_CloseCount++ == 0)
                _modelTableRecord->Open(status == ModelObject.OpenStatus.OpenForWrite);
        }

        internal unsafe void CloseModel()
        {
            if (_CloseCount > 0 && --_CloseCount == 0)
                _modelTableRecord->Close();
        }

        public IEnumerator<MXString> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private unsafe void Free()
        {
            _modelTableRecord = null;
        }
    }

    public partial class MXTriangulationModel
    {
        public unsafe MXTriangulationModel()
        {
            _modelTableRecord->SetTriangulationModel();
        }
    }
}
