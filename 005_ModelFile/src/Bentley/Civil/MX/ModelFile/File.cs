/*
 * Wraps a native MX model file in a managed object that other classes use to reach its models and
 * strings. The constructor builds the native file in raw native memory and gives it a GCHandle
 * back-reference to this wrapper. Properties cache the coordinate-system, unit and scale settings,
 * and every change is pushed straight into the native file. Each coordinate or unit change resends
 * the file system, the use system and a unit factor, so the two settings always combine and never
 * stack. Internal On... methods raise static events for string and model changes, and
 * ModelEnumerator steps through the native model table.
 */
using Bentley.Civil.DTM;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security.Permissions;
using System.IO;

namespace Bentley.Civil.MX.ModelFile
{
    public partial class File : IDisposable, IEnumerable<MXModel>
    {
        // Represents the MX file
        unsafe private MXModelFile* _modelFile;
        // Represents the MX file name
        String _fileName;
        // Represents the MMD File
        String _mmdFile;
        // Whether or not  the file is MXModelFile
        bool _isMXModelFile = false;
        //Coordinate System Enum Type
        CoordSystem _useCoordSystem;
        /// <summary>
        /// The axis order of the data as stored. Every native conversion call passes it as the
        /// source, with _useCoordSystem as the target.
        /// </summary>
        CoordSystem _fileCoordSystem;
        //Coordinate System Scale Value
        double _MXtoCADScale;
        //Unit Type
        bool _metric;
        /// <summary>
        /// Asks for values to be scaled to metric. It only changes the unit factor when _metric is
        /// false.
        /// </summary>
        bool _convertToMetric;

       
        #region EventHandlers

        /// <summary>
        /// Represents the method that handles events relating to string change.
        /// </summary>
        /// <param name="sender">MXString object</param>
        /// <param name="e">Event arguments</param>
        public static event StringModifiedEventHandler StringModified;
        /// <summary>
        /// The events are static, so subscribers hear about strings from every open File, not just
        /// one.
        /// </summary>
        internal static void OnStringModified(MXString sender)
        {
            // Copying the delegate to a local first means that if the last subscriber leaves
            // between the null check and the call, the call does not hit a null reference.
            StringModifiedEventHandler handler = StringModified;
            if (handler != null)
            {
                handler(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to string addition.
        /// </summary>
        /// <param name="sender">MXString object</param>
        /// <param name="e">Event arguments</param>
        public static event StringAddedEventHandler StringAdded;
        internal static void OnStringAdded(MXString sender)
        {
            StringAddedEventHandler handler = StringAdded;
            if (handler != null)
            {
                handler(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to string removal.
        /// </summary>
        /// <remarks>
        /// By the time this event is raised, the string has already been removed from the model table.
        /// That means that the model pointer is disconnected and the MXString object should not be
        /// used for anything other than identifying the string.
        /// </remarks>
        /// <param name="sender">MXString object</param>
        /// <param name="e">Event arguments</param>
        public static event StringErasedEventHandler StringErased;
        internal static void OnStringErased(MXString sender)
        {
            StringErasedEventHandler handler = StringErased;
            if (handler != null)
            {
                handler(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to string name change.
        /// </summary>
        /// <param name="sender">MXString object</param>
        /// <param name="e">Event arguments that contain the new name of the string</param>
        public static event StringRenamingEventHandler StringRenaming;
        /// <summary>
        /// The string still has its old name while the handlers run; the new name is carried only
        /// in RenameEventArgs.
        /// </summary>
        internal static void OnStringRenaming(MXString sender, string newName)
        {
            StringRenamingEventHandler handler = StringRenaming;
            if (handler != null)
            {
                handler(sender, new RenameEventArgs(newName));
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to model removal.
        /// </summary>
        /// <param name="sender">MXModel object</param>
        /// <param name="e">Event arguments</param>
        public static event ModelErasedEventHandler ModelErased;
        internal static void OnModelErased(MXModel sender)
        {
            ModelErasedEventHandler handler = ModelErased;
            if (handler != null)
            {
                handler(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to model addition.
        /// </summary>
        /// <param name="sender">MXModel object</param>
        /// <param name="e">Event arguments</param>
        public static event ModelAddedEventHandler ModelAdded;
        internal static void OnModelAdded(MXModel sender)
        {
            ModelAddedEventHandler handler = ModelAdded;
            if (handler != null)
            {
                handler(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Represents the method that handles events relating to model name change.
        /// </summary>
        /// <param name="sender">MXModel object</param>
        /// <param name="e">Event arguments that contain the new name of the string</param>
        public static event ModelRenamingEventHandler ModelRenaming;
        internal static void OnModelRenaming(MXModel sender, string newName)
        {
            ModelRenamingEventHandler handler = ModelRenaming;
            if (handler != null)
            {
                handler(sender, new RenameEventArgs(newName));
            }
        }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Builds the native file in two steps: raw allocation of 600 bytes, then the native
        /// constructor runs in place on that memory.
        /// </summary>
        unsafe public File()
        {
            MXModelFile* tmp1 = (MXModelFile*)MXModelFile.operatornew(600);
            bool constructed = false;
            try
            {
                if (tmp1 != null)
                {
                    _modelFile = mdlMXModelFile_constructor(tmp1);
                }
                else
                {
                    _modelFile = null;
                }
                constructed = true;
            }
            finally
            {
                // If the native constructor throws, the raw block is deleted here, so a failed
                // construction leaks no native memory.
                if (!constructed && tmp1 != null)
                {
                    delete(tmp1);
                }
            }
            // Create a wrapper object
            GCHandle wrapperPointer = GCHandle.Alloc(this, GCHandleType.Normal);
            // Add a reference to this wrapper
            MXModelFileAddDaRef(_modelFile, (int)(IntPtr)wrapperPointer);
         
    
            // Initialize variables
            _fileName = "";

            //Initalize the coordinate system for North-East-Z Format
            _useCoordSystem = CoordSystem.csXY;
            _fileCoordSystem = CoordSystem.csXY;
            _convertToMetric = false;
            _metric = true;
            _MXtoCADScale = 1;
            mdlState_startUp();
       }
        ~File()
        {
            Dispose(false);
        }
        #endregion


        #region Dispose
        /// <summary>
        /// Frees the native side through Free, then stops the finalizer from running again for this
        /// object.
        /// </summary>
        private void DisposeUnmanagedResources()
        {
            Free();
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                DisposeUnmanagedResources();
            }
        }
        #endregion

        #region Public methods
        
        public void Open(String filePath, bool write)
        {
            Open(filePath, write, null);
        }

        public void Create(String filePath)
        {
            Create(filePath, null);
        }

        /// <summary>
        /// Does nothing if there is no native file. The extra native call and the flag reset happen
        /// only when this wrapper was the active MX file.
        /// </summary>
        unsafe public void Close()
        {
            if (_modelFile != null)
            {
                MXModelFileClose(_modelFile);
                if (_isMXModelFile)
                {
                    mdlMXModelFile_getDefaultModelTableEvenIfNull();
                    _isMXModelFile = false;
                }
            }
        }
        #endregion

        #region Properties
 
        /// <summary>
        /// The getter returns the cached value without asking the native file. The two stay matched
        /// only because every write goes through this setter.
        /// </summary>
        unsafe public double MXtoCADScale
        {
            get
            {
                return _MXtoCADScale;
            }
            set
            {
                _MXtoCADScale = value;
                
                MXModelFileSetMXtoCADscaleFactor(_modelFile,value);
            }
        }

        public bool Metric 
        {
            get
            {
                return _metric;
            }
        }

        /// <summary>
        /// The factor is 0.3048 (metres per foot) only when the file is not metric and conversion
        /// is on; otherwise it is 1.0. For example, an imperial file with ConvertToMetric set to
        /// true sends 0.3048, while a metric file always sends 1.0.
        /// </summary>
        unsafe public bool ConvertToMetric
        {
            get 
            {
                return _convertToMetric;
            }
            set
            {
                _convertToMetric = value;
                double  unit;
                if (!_metric && value)
                {
                    unit = .3048;
                }else
                {
                    unit = 1.0;
                }
                
                // The cached _useCoordSystem is sent along with the new unit factor, so changing
                // units keeps the current axis order.
                MXModelFileChangeCoordSystem(_modelFile ,(eCoordSystems)_fileCoordSystem,(eCoordSystems)_useCoordSystem,unit);
            }
        }


        public CoordSystem FileCoordSystem
        {
            get 
            {
                return _fileCoordSystem;
            }
        }

        unsafe public CoordSystem UseCoordSystem
        {
            get 
            {
                return _useCoordSystem;
            }
            set
            {
                // Works out the same unit factor as ConvertToMetric from the cached flags, so
                // changing the axis order keeps the current unit conversion.
                _useCoordSystem = value;
                double unit;
                if (!_metric && _convertToMetric)
                {
                    unit = .3048;
                }else
                {
                    unit = 1.0;
                }

                MXModelFileChangeCoordSystem(_modelFile ,(eCoordSystems)_fileCoordSystem,(eCoordSystems)value,unit);
            }
        }


        /// <summary>
        /// Not cached: both get and set go straight to the native file.
        /// </summary>
        unsafe public bool SwapXY
        {
            get
            {
                return MXModelFileGetXYSwap(_modelFile);
            }
            set
            {
                MXModelFileSetXYSwap(_modelFile,value);
            }
        }

        public String FileName
        {
            get
            {
                // _fileName starts as "" in the constructor, so this returns an empty string
                // rather than failing before a file is named.
                return _fileName.ToString();
            }
        }

        public String MMDFile
        {
            get
            {
                // _mmdFile has no default value, so null is returned as it is.
                if (_mmdFile == null)
                    return null;
                else
                    return _mmdFile.ToString();
            }
        }

        unsafe public bool ReadOnly
        {
            get
            {
                return mdlMXModelFile_fileIsReadOnly(_modelFile);
            }
        }

        /// <summary>
        /// These static members are thin pass-throughs to the archive routines and need no open
        /// File instance.
        /// </summary>
        static public void GetArchiveDelta(Stream archive, Stream output, Stream checksum)
        {
            doGetArchiveFileDelta(archive, output, checksum);
        }

        static public void GetArchiveChecksum(Stream archive, Stream checksum)
        {
            doGetArchiveChecksum(archive, checksum);
        }

        static public void MergeArchiveFile(Stream archive, Stream delta, Stream output, Stream checksum)
        {
            doMergeArchiveFile(archive, delta, output, checksum);
        }
        #endregion

        public MXModel Model(String modelName)
        {
            return this[modelName];
        }

        public ICollection Values
        {
            get { return _items; }
        }

        /// <summary>
        /// Checks that the native file exists before checking the argument, then stores the model
        /// under its own ModelName.
        /// </summary>
        unsafe public void Add(MXModel modelObj)
        {
            if (_modelFile == null)
                throw new FileException(ErrorStatus.FILENULL);
            if (modelObj == null)
                throw new ArgumentNullException("model");
            Add(modelObj, modelObj.ModelName);
        }

        /// <summary>
        /// Asks the native file every time, through ReadOnly.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return ReadOnly;
            }
        }

        #region Genericals methods

        public bool IsActiveMXFile
        {
            get 
            {
                return _isMXModelFile;
            }
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }

    #region Custom Enumerator

    internal partial class ModelEnumerator: IEnumerator<MXModel>
    {
        unsafe ModelTableIterator* _iterator;
        bool _reset;

        /// <summary>
        /// The enumerator takes ownership of the native iterator and deletes it when disposed.
        /// </summary>
        unsafe public ModelEnumerator(ModelTableIterator* iterator)
        {
            _iterator = iterator;
            // Starting in the reset state makes the first MoveNext rewind to the first model
            // instead of skipping it, as IEnumerator requires.
            _reset = true;
        }

        ~ModelEnumerator()
        {
            Dispose(false);
        }

        #region IEnumerator<MXModel> Members

        unsafe object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Rewinds when a reset is pending and otherwise advances one step. It returns false once
        /// the iterator yields no model. With two models: the first call rewinds and lands on A
        /// (true), the second lands on B (true), and the third finds null (false).
        /// </summary>
        unsafe public virtual bool MoveNext()
        {
            if (_reset)
            {
                mdlMXModelFile_modelTableIterator_reset(_iterator);
                _reset = false;
            }
            else
            {
                mdlMXModelFile_modelTableIterator_next(_iterator);
            }
            return !(mdlMXModelFile_modelTableIterator_model(_iterator) == null);
        }

        /// <summary>
        /// The native iterator is not touched here; the rewind happens on the next MoveNext.
        /// </summary>
        public virtual void Reset()
        {
            _reset = true;
        }
        #endregion

        /// <summary>
        /// The pointer is set to null after deletion, so a second call does nothing.
        /// </summary>
        unsafe private void DisposeUnmanagedResources()
        {
            if (_iterator != null)
            {
                delete(_iterator);
                _iterator = null;
            }
        }

        unsafe protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeUnmanagedResources();
            }
            else
            {
                DisposeUnmanagedResources();
                System.GC.SuppressFinalize(this);
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion
}
