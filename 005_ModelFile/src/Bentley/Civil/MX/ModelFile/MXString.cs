using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
    #region Classes

    [Serializable()]
    public partial class MXString : IModelObjectNotifyHandler, IDisposable, ISerializable
    {
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(info, context);
        }

        /// <summary>
        /// The string is opened for write around the read, so the opening and closing calls must
        /// stay paired here.
        /// </summary>
        public void Deserialize(SerializationInfo info, StreamingContext context)
        {
            OpenString(ModelObject.OpenStatus.OpenForWrite);
            DoDeserialize(info, context);
            CloseString();
        }

        public event StringModifiedEventHandler StringModified;
        /// <summary>
        /// The handler is copied to a local first so a handler removed between the null check and
        /// the call cannot cause a null reference.
        /// </summary>
        protected void raise_StringModified(object value0, EventArgs value1)
        {
            StringModifiedEventHandler valStringModifiedEventHandler = StringModified;
            if (valStringModifiedEventHandler != null)
                valStringModifiedEventHandler(value0, value1);
        }

        public event StringErasedEventHandler StringErased;
        protected void raise_StringErased(object value0, EventArgs value1)
        {
            StringErasedEventHandler valStringErasedEventHandler = StringErased;
            if (valStringErasedEventHandler != null)
                valStringErasedEventHandler(value0, value1);
        }

        public event StringRenamingEventHandler StringRenaming;
        protected void raise_StringRenaming(object value0, RenameEventArgs value1)
        {
            StringRenamingEventHandler valStringRenamingEventHandler = StringRenaming;
            if (valStringRenamingEventHandler != null)
                valStringRenamingEventHandler(value0, value1);
        }


        private unsafe StringTableRecord* _stringTableRecord;

        private int _CloseCount;

        private bool _disableConvert;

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
            // Suppressing finalization after the native free keeps the finalizer from freeing the
            // same native memory a second time.
            Free();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual object Object()
        {
            return this;
        }

        /// <summary>
        /// Detaches from the native C object,
        /// does not delete the underlying native C object.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual unsafe void Detach()
        {
            // Only the pointer is dropped; later members that dereference the record must not be
            // used after this.
            _stringTableRecord = null;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return new StringEnum(this);
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringModified()
        {
            raise_StringModified(this, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringErased()
        {
            raise_StringErased(this, new EventArgs());
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        internal void OnStringRenaming(string newName)
        {
            raise_StringRenaming(this, new RenameEventArgs(newName));
        }

        public int Count
        {
            get
            {
                return NumPoints;
            }
        }

        public unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
	        get
	        {
                // With no owning model file, the string is reported as read-only.
                bool isReadOnly = true;

                if (_stringTableRecord->ModelFile() != null)
                    isReadOnly = _stringTableRecord->ModelFile()->IsReadOnly();

                return isReadOnly;
	        }
        }

        public unsafe ulong Checksum
        {
            get
            {
                // The string is loaded after it is opened, so the checksum covers its current
                // contents; the signed native value is returned reinterpreted as ulong.
                OpenString(ModelObject.OpenStatus.OpenForRead);

                _stringTableRecord->LoadString();

                long checksum = GetStringChecksum(_stringTableRecord);

                CloseString();

                return (ulong)checksum;
            }
        }

        public StringPoint this[int index]
        {
            get { return GetPoint(index); }
        }

        /// <summary>
        /// Opens the string for read only.
        /// </summary>
        public void Open()
        {
            OpenString(ModelObject.OpenStatus.OpenForRead);
        }

        /// <summary>
        /// Opens the string.
        /// </summary>
        /// <param name="forWrite">true to open for write.</param>
        public void Open([MarshalAs(UnmanagedType.U1)] bool forWrite)
        {
            if (forWrite)
            {
                OpenString(ModelObject.OpenStatus.OpenForWrite);
                return;
            }

            OpenString(ModelObject.OpenStatus.OpenForRead);
        }

        /// <summary>
        /// Closes the string.
        /// </summary>
        public void Close()
        {
            CloseString();
        }

        /// <summary>
        /// String name
        /// </summary>
        public virtual unsafe string StringName
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                string name = new string(_stringTableRecord->Name());

                CloseString();

                return name;
            }
            set { SetStringName(value); }
        }

        /// <summary>
        /// SOS subreference string
        /// </summary>
        public virtual unsafe string SubReference
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                string subRef = "";

                // The sub-reference is read only when IAMGSC returns null; otherwise an empty
                // string is returned.
                if (((MXRunTimeObject*)_stringTableRecord)->IAMGSC() == null)
                    subRef = new string(_stringTableRecord->SubReference());

                CloseString();

                return subRef;
            }
        }

        /// <summary>
        /// Number of points in the string
        /// </summary>
        public unsafe int NumPoints
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int npts = NumberOfPoints(_stringTableRecord);

                CloseString();

                return npts;
            }
        }

        /// <summary>
        /// Number of dimensions
        /// </summary>
        public unsafe int NumberDimensions
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                // Keeps the two lowest decimal digits of the dimension ID; for example an ID of
                // 312 gives 12 dimensions.
                int dims = GetDimensionID(_stringTableRecord) % 100;

                CloseString();

                return dims;
            }
        }

        /// <summary>
        /// Dimension ID
        /// </summary>
        public unsafe int DimensionID
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int dimID = GetDimensionID(_stringTableRecord);

                CloseString();

                return dimID;
            }
        }

        /// <summary>
        /// ExtType
        /// </summary>
        public unsafe int ExtType
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int extType = GetExtType(_stringTableRecord);

                CloseString();

                return extType;
            }

            set
            {
                OpenString(ModelObject.OpenStatus.OpenForWrite);

                SetExtType(_stringTableRecord, value);

                CloseString();
            }
        }

        /// <summary>
        /// MinX
        /// </summary>
        public unsafe int MinX
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int minX = GetMinx(_stringTableRecord);

                CloseString();

                return minX;
            }
        }

        /// <summary>
        /// MaxX
        /// </summary>
        public unsafe int MaxX
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int maxX = GetMaxx(_stringTableRecord);

                CloseString();

                return maxX;
            }
        }

        /// <summary>
        /// MinY
        /// </summary>
        public unsafe int MinY
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int minY = GetMiny(_stringTableRecord);

                CloseString();

                return minY;
            }
        }

        /// <summary>
        /// MaxY
        /// </summary>
        public unsafe int MaxY
        {
            get
            {
                OpenString(ModelObject.OpenStatus.OpenForRead);

                int maxY = GetMaxy(_stringTableRecord);

                CloseString();

                return maxY;
            }
        }

        /// <summary>
        /// Returns an array of points representing the string
        /// </summary>
        /// <param name="includeNULLSegments">Flag value indicating whether to include segments no data</param>
        /// <param name="nullValidLevels">If true sets the end levels of null data segments to the null level</param>
        /// <remarks>
        /// If this method is used to interact with the version 8 and 9 surface tools MX strings,
        /// make sure the final argument to true.
        /// </remarks>
        public List<Bentley.Geometry.DPoint3d[]> GetSegmentedToDPoint3dArray([MarshalAs(UnmanagedType.U1)] bool includeNULLSegments, [MarshalAs(UnmanagedType.U1)] bool nullValidLevels)
        {
            int pos;

            int nPts;

            List<Bentley.Geometry.DPoint3d> segment;

            int npts;

            DiscoType[] discoArray = null;

            Bentley.Geometry.DPoint3d[] dpoints = null;

            bool foundDataPts;

            bool firstPtIsDataPt;

            // Splits the points into alternating data and no-data runs. A point with Z below -998
            // counts as no-data, and Start, End and Bearing discos mark the borders between runs.
            List<Bentley.Geometry.DPoint3d[]> segmentedArray = new List<Bentley.Geometry.DPoint3d[]>();

            GetDPoint3dAndDiscos(ref dpoints, ref discoArray);

            npts = dpoints.Length;

            // An empty string gives an empty list; the later discoArray[0] read depends on this
            // check.
            if (npts == 0) return segmentedArray;

            nPts = npts;

            pos = 0;

            segment = new List<Bentley.Geometry.DPoint3d>();

            foundDataPts = false;

            // When the first point carries a Start disco, the walk begins inside a data run.
            firstPtIsDataPt = (discoArray[0] == DiscoType.Start);

            while (pos < nPts)
            {
                while (pos < nPts)  // walk to the end disco
                {
                    if (!firstPtIsDataPt) break;

                    if (discoArray[pos] == DiscoType.End)
                    {
                        firstPtIsDataPt = false;
                        break;
                    }
                    pos++;
                }
                // collect the NULL pts
                if (pos < nPts)
                    while (dpoints[pos].Z < -998.0)
                    {
                        DiscoType d = discoArray[pos];

                        if (d == DiscoType.Start || d == DiscoType.Bearing)
                            break;

                        foundDataPts = true;
                        segment.Add(dpoints[pos]);
                        pos++;
                        if (pos >= nPts)
                            break;
                    }

                // We have found the NULL pts
                if (foundDataPts && includeNULLSegments)
                {
                    // The boundary point after a no-data run closes that segment; a Start disco
                    // there means a data run follows.
                    if (pos < nPts)
                    {
                        segment.Add(dpoints[pos]);
                        if (discoArray[pos] == DiscoType.Start)
                            firstPtIsDataPt = true;
                    }

                    // Both ends of the no-data segment are forced to -999, so the boundary points
                    // added from data runs lose their real levels.
                    if (nullValidLevels)
                    {
                        Bentley.Geometry.DPoint3d tPt = segment[0];
                        tPt.Z = -999d;
                        segment[0] = tPt;

                        Bentley.Geometry.DPoint3d endPt = segment[segment.Count - 1];
                        endPt.Z = -999d;
                        segment[segment.Count - 1] = endPt;
                    }

                    segmentedArray.Add(segment.ToArray());
                    segment.Clear();
                    // When includeNULLSegments is false, the collected no-data points stay in the
                    // segment buffer and are emitted with the next data points.
                    foundDataPts = false;
                }

                // If this is a continuation from a NULL portion, we need to increment to the next
                // and find the second disco
                if (firstPtIsDataPt)
                {
                    pos++;
                }
                else
                {
                    // find the second disco (start)
                    while (pos < nPts)
                    {
                        // Stops at the first no-data level so the outer loop can gather the
                        // following no-data run.
                        if (dpoints[pos].Z < -998d)
                            break;

                        segment.Add(dpoints[pos]);
                        if (discoArray[pos] == DiscoType.Start)
                        {
                            firstPtIsDataPt = true;
                            break;
                        }
                        pos++;
                    }

                    // We have found the second disco
                    if (segment.Count > 0)
                    {
                        segmentedArray.Add(segment.ToArray());
                        segment.Clear();
                    }
                }
            }

            return segmentedArray;
        }

        /// <summary>
        /// Returns an array of points representing the string, setting the end levels
        /// of segments with no data to the null level
        /// </summary>
        /// <remarks>
        /// If this method is used to interact with the version 8 and 9 surface tools MX strings,
        /// use the GetSegmentedToDPoint3dArray(bool incudeNULLSegments, bool nullValidLevels) method
        /// and make sure the second to false.
        /// </remarks>
        public List<Bentley.Geometry.DPoint3d[]> GetSegmentedToDPoint3dArray([MarshalAs(UnmanagedType.U1)] bool includeNULLSegments)
        {
            // This overload always sets no-data end levels to -999.
            return GetSegmentedToDPoint3dArray(includeNULLSegments, true);
        }

        /// <summary>
        /// Get the points of the string
        /// </summary>
        /// <remarks>
        /// This method does not distinguish between disco and points.
        /// Consider calling GetSegmentedToDPoint3dArray to obtain an array of segmented points.
        /// </remarks>
        /// <returns>Array of 3d points</returns>
        public Bentley.Geometry.DPoint3d[] ToDPoint3dArray()
        {
            DiscoType[] discoArray = null;

            Bentley.Geometry.DPoint3d[] dpoints = null;

            GetDPoint3dAndDiscos(ref dpoints, ref discoArray);

            return dpoints;
        }

        /// <summary>
        /// Get the list of disco info, i.e the list of disco type and point index pairs
        /// </summary>
        /// <remarks>
        /// This method can be used to determine whether a model contains a renamed string. Please see the
        /// Surface Tools VBA SDK for more information.
        /// </remarks>
        public unsafe DiscoInfo[] GetDiscoInfo()
        {
            DiscoType[] discoArray = null;

            Bentley.Geometry.DPoint3d[] dpoints = null;

            GetDPoint3dAndDiscos(ref dpoints, ref discoArray);

            // Sized by the point count, which is the most markers there can be; the result is then
            // trimmed to the markers actually found.
            DiscoInfo[] temp = new DiscoInfo[NumberOfPoints(_stringTableRecord)];

            DiscoInfo[] returnArray;

            int discoCnt = 0;

            for (int i = 0; i < discoArray.Length; i++)
            {
                if (discoArray[i] != DiscoType.None)
                {
                    DiscoInfo pointDisco = new DiscoInfo(i, discoArray[i]);

                    temp[discoCnt++] = pointDisco;
                }
            }

            returnArray = new DiscoInfo[discoCnt];
            Array.Copy(temp, returnArray, discoCnt);

            return returnArray;
        }

        public unsafe bool IsErased
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isErased = false;

                OpenString(ModelObject.OpenStatus.OpenForRead);

                isErased = _stringTableRecord->IsErased() != 0;

                CloseString();

                return isErased;
            }
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        internal unsafe StringTableRecord* _StringTableRecord()
        {
            return _stringTableRecord;
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal virtual unsafe StringTableRecord* CreateNew()
        {
            unsafe
            {
                MX3dString* t3dString = null;

                bool ownsMemory = false;

                try
                {
                    // The finally block frees the allocation only when construction fails, through
                    // an exception or a null record; on success the constructed record owns the
                    // memory.
                    t3dString = (MX3dString*)@new(124u);

                    if (t3dString != null)
                    {
                        StringTableRecord* record = (StringTableRecord*)t3dString->Construct();
                        ownsMemory = true;
                        return record;
                    }
                    else
                        return null;
                }
                finally
                {
                    if (ownsMemory == false)
                        delete(t3dString);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        internal virtual StringPoint[] getArray(int numPoints)
        {
            // Returns an array of nulls, so callers have to fill each slot.
            return new StringPoint[numPoints];
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Both paths free the native record and suppress finalization through FreeNative.
                InnerFinalize();
                return;
            }

            FreeNative();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    #endregion
}
