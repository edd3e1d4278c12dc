using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// The models of an open model file: opening and creating the file, the models read from its
    /// model table, and adding models to it.
    /// </summary>
    public partial class File
    {
        private readonly List<MXModel> _items = new List<MXModel>();

        /// <summary>
        /// The model file that the CAD host has active (none without the host).
        /// </summary>
        public static string CurrentModelFile
        {
            get { return mdlMXModelFile_getCurrentModelFileName(); }
        }

        /// <summary>
        /// Opens the model file (for writing or reading) and reads its model table. The MMD file,
        /// when given, holds the file's model descriptions.
        /// </summary>
        unsafe public void Open(String filePath, bool write, String mmdFile)
        {
            if (_modelFile == null)
                throw new FileException(ErrorStatus.FILENULL);
            ErrorStatus status = MXModelFileOpen(_modelFile, filePath, write, mmdFile);
            if (status != ErrorStatus.Success)
                throw new FileException(status);
            _fileName = filePath;
            _mmdFile = mmdFile;
            _metric = MXModelFileIsMetric(_modelFile);
            _items.Clear();
            ModelTableIterator* iterator = MXModelFileNewModelTableIterator(_modelFile);
            using (ModelEnumerator models = new ModelEnumerator(iterator))
            {
                while (models.MoveNext())
                    _items.Add(models.Current);
            }
        }

        /// <summary>
        /// Creates an empty model file (replacing one of the same name).
        /// </summary>
        unsafe public void Create(String filePath, String mmdFile)
        {
            if (_modelFile == null)
                throw new FileException(ErrorStatus.FILENULL);
            ErrorStatus status = MXModelFileCreate(_modelFile, filePath, mmdFile);
            if (status != ErrorStatus.Success)
                throw new FileException(status);
        }

        public bool Contains(String modelName)
        {
            return this[modelName] != null;
        }

        /// <summary>
        /// The model of the name given, or null.
        /// </summary>
        public MXModel this[String modelName]
        {
            get
            {
                foreach (MXModel model in _items)
                {
                    if (string.Equals(model.ModelName, modelName, StringComparison.OrdinalIgnoreCase))
                        return model;
                }
                return null;
            }
        }

        /// <summary>
        /// Adds the model to the file under the name given.
        /// </summary>
        unsafe public void Add(MXModel modelObj, String modelName)
        {
            ErrorStatus status = MXModelFileAddModel(_modelFile, modelObj._ModelTableRecord(), modelName);
            if (status != ErrorStatus.Success)
                throw new FileException(status);
            _items.Add(modelObj);
            OnModelAdded(modelObj);
        }

        public IEnumerator<MXModel> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        unsafe private void Free()
        {
            if (_modelFile != null)
            {
                delete(_modelFile);
                _modelFile = null;
            }
        }
    }

    internal partial class ModelEnumerator
    {
        /// <summary>
        /// The model at the iterator, wrapped as a triangulation model when it holds triangles.
        /// </summary>
        unsafe public MXModel Current
        {
            get
            {
                ModelTableRecord* record = mdlMXModelFile_modelTableIterator_model(_iterator);
                if (record->IsTriangulationModel())
                    return new MXTriangulationModel(record);
                return new MXModel(record);
            }
        }
    }
}
