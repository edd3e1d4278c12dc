using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Represents a model and gives access to string level information.
    /// </summary>
    public partial class MXModel : IDisposable, System.Collections.Generic.IEnumerable<MXString>, IModelObjectNotifyHandler
    {
        #region Delegates

        public event StringAddedEventHandler StringAdded;

        public event StringAddedEventHandler StringErased;

        public event StringModifiedEventHandler StringModified;

        public event StringRenamingEventHandler StringRenaming;

        public event ModelErasedEventHandler ModelErased;

        public event ModelRenamingEventHandler ModelRenaming;
        #endregion //Delegate

        internal unsafe ModelTableRecord* _modelTableRecord;

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_StringAdded(object value0, EventArgs value1)
        {
            StringAddedEventHandler valStringAddedEventHandler = StringAdded;
            if (valStringAddedEventHandler != null)
                valStringAddedEventHandler(value0, value1);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_StringErased(object value0, EventArgs value1)
        {
            StringAddedEventHandler valStringErasedEventHandler = StringErased;
            if (valStringErasedEventHandler != null)
                valStringErasedEventHandler(value0, value1);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_StringModified(object value0, EventArgs value1)
        {
            StringModifiedEventHandler valStringModifiedEventHandler = StringModified;
            if (valStringModifiedEventHandler != null)
                valStringModifiedEventHandler(value0, value1);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_StringRenaming(object value0, RenameEventArgs value1)
        {
            StringRenamingEventHandler valStringRenamingEventHandler = StringRenaming;
            if (valStringRenamingEventHandler != null)
                valStringRenamingEventHandler(value0, value1);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_ModelErased(object value0, EventArgs value1)
        {
            ModelErasedEventHandler valModelErasedEventHandler = ModelErased;
            if (valModelErasedEventHandler != null)
                valModelErasedEventHandler(value0, value1);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        protected void raise_ModelRenaming(object value0, RenameEventArgs value1)
        {
            ModelRenamingEventHandler valModelRenamingEventHandler = ModelRenaming;
            if (valModelRenamingEventHandler != null)
                valModelRenamingEventHandler(value0, value1);
        }

        private int _CloseCount;

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal unsafe MXModel(ModelTableRecord* modelTableRecord)
        {
            _modelTableRecord = modelTableRecord;
            // Registers this wrapper with the native model so that native change notifications can
            // reach these events.
            modelTableRecord->AIXModel()->SetMXModel(this);
        }

        public unsafe MXModel()
        {
            unsafe
            {
                // If construction throws, the finally block frees the raw allocation; a null
                // allocation leaves the record null, and the SetMXModel call below then
                // dereferences null.
                ModelTableRecord* memF = (ModelTableRecord*)@new(96u);

                bool ownsMemory = false;

                try
                {
                    if (memF != null)
                    {
                        _modelTableRecord = memF->Construct();
                        ownsMemory = true;
                    }
                    else
                    {
                        _modelTableRecord = null;
                        ownsMemory = true;
                    }
                }
                finally
                {
                    if (ownsMemory == false)
                        delete(memF);
                }
            }

            _modelTableRecord->AIXModel()->SetMXModel(this);
        }

        private void InnerFinalize()
        {
            try
            {
                FreeNative();
            }
            finally
            {

            }
        }

        private void FreeNative()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        public unsafe File File
        {
            get
            {
                unsafe
                {
                    MXModelFile* f = _modelTableRecord->ModelFile();

                    if (f == null)
                        return null;

                    // The native file keeps a GCHandle to its managed File, stored as its file id;
                    // that handle is turned back into the object here.
                    IntPtr handle = new IntPtr(f->FileId());

                    GCHandle h = GCHandle.FromIntPtr(handle);

                    if (h.IsAllocated)
                        return (File)h.Target;
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Returns the model name.
        /// </summary>
        public unsafe string ModelName
        {
            get
            {
                OpenModel(ModelObject.OpenStatus.OpenForRead);

                string name = new string(_modelTableRecord->Name());

                CloseModel();

                return name;
            }
        }

        public unsafe bool Secured
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                OpenModel(ModelObject.OpenStatus.OpenForRead);

                bool secured = _modelTableRecord->IsSecured();

                CloseModel();

                return secured;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                OpenModel(ModelObject.OpenStatus.OpenForWrite);

                _modelTableRecord->SetSecured(value);

                CloseModel();
            }
        }

        /// <summary>
        /// The model stays open for write for the whole merge of the delta and checksum streams.
        /// </summary>
        public unsafe void MergeDelta(System.IO.Stream delta, System.IO.Stream checksum)
        {
            OpenModel(ModelObject.OpenStatus.OpenForWrite);
            _modelTableRecord->DoMergeModelFile(delta, checksum);
            CloseModel();
        }

        public unsafe void GetChecksum(System.IO.Stream checksum)
        {
            OpenModel(ModelObject.OpenStatus.OpenForRead);
            _modelTableRecord->DoGetModelFileChecksum(checksum);
            CloseModel();
        }

        /// <summary>
        /// Writes the difference from the state described by the checksum stream into output; the
        /// model is opened for read only.
        /// </summary>
        public unsafe void GetDelta(System.IO.Stream output, System.IO.Stream checksum)
        {
            OpenModel(ModelObject.OpenStatus.OpenForRead);
            _modelTableRecord->DoGetModelFileDelta(output, checksum);
            CloseModel();
        }

        /// <summary>
        /// ReOpens the model for read
        /// </summary>
        /// <remarks>
        /// This method must only be called after first calling the corresponding close method.
        /// This method provides fail safe measures on the client side by reloading the information
        /// from the native side. This method is safe to call even if the model is still open.
        /// </remarks>
        public void Open()
        {
            OpenModel(ModelObject.OpenStatus.OpenForRead);
        }

        /// <summary>
        /// ReOpens this object for read or write
        /// </summary>
        /// <param name="forWrite"></param>
        /// <remarks>
        /// This method must only be called after first calling the corresponding close method.
        /// This method provides fail safe measures on the client side by reloading the information
        /// from the native side. This method is safe to call even if the model is still open.
        /// </remarks>
        public void Open([System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)] bool forWrite)
        {
            if (forWrite)
            {
                OpenModel(ModelObject.OpenStatus.OpenForWrite);
                return;
            }

            OpenModel(ModelObject.OpenStatus.OpenForRead);
        }

        /// <summary>
        /// Closes this object in memory only. No changes will be made to the file.
        /// </summary>
        /// <remarks>
        /// This method must only be called after first calling the corresponding open method.
        /// This method provides fail safe measures on the client side by freeing memory from the
        /// native code. This method must be called explicitly or memory will leak.
        /// </remarks>
        public void Close()
        {
            CloseModel();
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object Object()
        {
            return this;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual unsafe void Detach()
        {
            _modelTableRecord = null;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringAdded(MXString sender)
        {
            raise_StringAdded(sender, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringErased(MXString sender)
        {
            raise_StringErased(sender, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringModified(MXString sender)
        {
            raise_StringModified(sender, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringRenaming(MXString sender, string newName)
        {
            raise_StringRenaming(sender, new RenameEventArgs(newName));
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnModelErased()
        {
            raise_ModelErased(this, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnModelRenaming(string newName)
        {
            raise_ModelRenaming(this, new RenameEventArgs(newName));
        }

        /// <summary>
        /// Adds a string to the model under its own name.
        /// </summary>
        /// <param name="mxString"></param>
        public void Add(MXString mxString)
        {
            // A null string is rejected before its name is read.
            if (mxString == null)
                throw new ArgumentNullException("mxString");

            Add(mxString, mxString.StringName);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        public System.Collections.ICollection Values
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Retreives an MXString object based on the string name
        /// </summary>
        public MXString String(string key)
        {
            return this[key];
        }

        public unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // With no owning model file, the model is reported as read-only.
                bool isReadOnly = true;

                if (_modelTableRecord->ModelFile() != null)
                    isReadOnly = _modelTableRecord->ModelFile()->IsReadOnly();

                return isReadOnly;
            }
        }

        /// <summary>
        /// Retreives the next unused mask label.
        /// </summary>
        /// <param name="mask"> </param>
        /// <returns>A string representing the next mask string label</returns>
        public string GetNextStringLabel(string mask)
        {
            // Uses a starting value of zero for the label search.
            return GetNextStringLabel(mask, 0);
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal unsafe ModelTableRecord* _ModelTableRecord()
        {
            return _modelTableRecord;
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.InnerFinalize();
                return;
            }
            // The disposing and finalizer paths both end in FreeNative, so native memory is freed
            // on either route.
            this.FreeNative();
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents an MX Model that uses triangulation strings.
    /// </summary>
    [DefaultMemberAttribute("Item")]
    public partial class MXTriangulationModel : MXModel
    {
        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal unsafe MXTriangulationModel(ModelTableRecord* mtr)
            : base(mtr)
        {
        }
    } // class MXTriangulationModel

}
