/*
 * Holds the settings of one background map layer and builds the map object from them only when it
 * is first needed. Subclasses supply the tile provider through GetVirtualMapProvider, which is
 * cached once in VirtualMapsProvider. The first read of VirtualMaps builds the map in feet with a
 * cache capacity of 2048, then pushes the control points into it. Loading runs Read, then
 * ReadImpl, then PostRead, and Write runs WriteImpl in the same field order. Mementos swap in a
 * control point manager and reapply it, and Dispose or Reset drops the map so the next access
 * builds it again.
 */
#region

using System;
using Syrofen.Framework.Application;
using Syrofen.Maps;
using Syrofen.Maps.Application;
using Syrofen.Maps.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    ///   A <see cref="BackgroundLayerVirtualMapsDefinitionDataBase" /> is a single BingMap background layer by WaterCAD.
    /// </summary>
    public abstract class BackgroundLayerVirtualMapsDefinitionDataBase :
        IBackgroundLayerVirtualMapsDefinitionData,
        IBackgroundLayerVirtualMapDefinitionDataMemento
    {
        /// <summary>
        /// Built on first read of VirtualMaps and set back to null by Dispose, which makes the next
        /// read build a new map.
        /// </summary>
        private VirtualMaps m_virtualMap;
        /// <summary>
        /// Filled on the first read of VirtualMapsProvider; nothing here clears it, so the same
        /// provider outlives Dispose and Reset.
        /// </summary>
        private IVirtualMapsProvider _mapsProvider;
        /// <summary>
        /// Created on demand by ControlPointManager, or replaced as a whole by SetBingMapMemento.
        /// </summary>
        private VirtualMapControlPointManager _controlPointManager;
        private IBackgroundLayerVirtualMapsLogo m_virtualMapLogo;

        /// <summary>
        /// Called at most once for each instance, because VirtualMapsProvider caches the result in
        /// _mapsProvider.
        /// </summary>
        protected abstract IVirtualMapsProvider GetVirtualMapProvider();
        protected abstract void UpdateProvider(IVirtualMapsProvider virtualMapsProvider);

        public BackgroundLayerVirtualMapsDefinitionDataBase(
            EnumVirtualMapsType virtualMapsType,
            IGlobalUserOptions globalUserOptions,
            ILicensedFeatureSet licensedFeatureSet,
            GetDrawingDelegate drawingDelegate)
        {
            GlobalUserOptions = globalUserOptions;
            LicensedFeatureSet = licensedFeatureSet;
            VirtualMapsType = virtualMapsType;
            LayerDefinitionDataType = EnumBackgoundLayerDefinitionDataType.VirtualMaps;
            DrawingDelegate = drawingDelegate;

            Visible = false;
            Active = false;
            // Name is virtual, so a subclass override of Name picks the label text even here in
            // the base constructor.
            Label = TextManager.Current[Name];
            Notes = string.Empty;
            ParentID = -2;
            Index = 0;
            // Reading ControlPointManager creates the manager. Three points selects the
            // three-point branch of UpdateControlPoints, unless a point is blank.
            ControlPointManager.NumberOfControlPoints = 3;
            m_virtualMapLogo = new BackgroundLayerVirtualMapsLogo("bingmapsmediumgraybmp");
        }

        /// <summary>
        /// UpdateVirtualMaps reads VirtualMaps, so this call may build the map as a side effect. It
        /// pushes control points only once the map reports IsInitialized.
        /// </summary>
        public void ApplyChanges()
        {
            UpdateVirtualMaps();
        }

        /// <summary>
        /// Only the map object is released; notes, flags and control points stay, and the next
        /// VirtualMaps read builds a fresh map.
        /// </summary>
        public void Reset()
        {
            this.Dispose();
        }

        public VirtualMapsDefinitionDataMemento CreateBingMapMemento()
        {
            // The virtual factory lets a subclass return its own memento type before SetState
            // captures this layer.
            VirtualMapsDefinitionDataMemento memento = this.NewVirtualMapsDefinitionDataMemento();
            memento.SetState(this);
            return memento;
        }

        public virtual void SetBingMapMemento(VirtualMapsDefinitionDataMemento memento)
        {
            // Only the control point manager is taken from the memento; label, flags and other
            // fields keep their current values.
            _controlPointManager = memento.ControlPointManager;
            this.ApplyChanges();
            return;
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            // The stream must be a binary stream, because the as cast gives null otherwise and
            // ReadImpl reads straight from it.
            IStorageBinaryReadStream reader = astream as IStorageBinaryReadStream;
            ReadImpl(reader, aiVersion);
        }

        public void PostRead()
        {
            // Reading VirtualMaps may already build the map, but that inner update returns early
            // while the map is not initialized, so the points are pushed again after Initialize.
            if (Active && Visible && VirtualMaps.IsInitialized == false)
            {
                VirtualMaps.Initialize();
                UpdateVirtualMaps();
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writer = astream as IStorageBinaryWriteStream;
            WriteImpl(writer);
        }

        public void UpdateProvider()
        {
            // Hands the cached provider, creating it if needed, to the subclass's abstract
            // overload.
            UpdateProvider(VirtualMapsProvider);
        }

        #region IBackgroundLayerVirtualMapsDefinitionData Members

        public int Id { get { return 4; } set { } }

        public EnumVirtualMapsType VirtualMapsType { get; private set; }

        public IVirtualMaps VirtualMaps
        {
            get
            {
                if (m_virtualMap == null)
                {
                    InitializeVirtualMapDefinition();
                }

                return m_virtualMap;
            }
        }

        #endregion IBackgroundLayerVirtualMapsDefinitionData Members

        #region IBackgoundLayerDefinition Members

        public EnumBackgoundLayerDefinitionDataType LayerDefinitionDataType { get; private set; }

        #endregion IBackgoundLayerDefinition Members

        #region IBackgoundLayer Members

        public string Notes { get; set; }

        public bool Visible { get; set; }

        public bool Active { get; set; }

        public int ParentID { get; set; }

        public int Index { get; set; }

        #endregion IBackgoundLayer Members

        #region IEditLabeled Members

        public string Label { get; set; }

        public virtual string Name
        {
            get { return "BackgroundLayerVirtualMapsDefinitionData"; }
        }

        #endregion IEditLabeled Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get
            {
                // ReadImpl handles versions 1 and 2 by turning their single point into the manager
                // format, and version 3 through ControlPointManager.Read.
                return 3; // convert to new control points
            }
        }


        #region IBackgroundLayerVirtualMapDefinitionDataMemento

        public VirtualMapControlPointManager ControlPointManager
        {
            get
            {
                if (_controlPointManager == null)
                {
                    _controlPointManager = new VirtualMapControlPointManager();
                }
                return _controlPointManager;
            }
        }

        public IBackgroundLayerVirtualMapsLogo VirtualMapLogo
        {
            get
            {
                return m_virtualMapLogo;
            }
        }

        #endregion

        #region PROTECTED

        /// <summary>
        /// The reference is set to null even when disposing is false, but the map is disposed only
        /// on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_virtualMap != null)
            {
                m_virtualMap.Dispose();
            }

            m_virtualMap = null;
        }

        protected virtual VirtualMapsDefinitionDataMemento NewVirtualMapsDefinitionDataMemento()
        {
            return new VirtualMapsDefinitionDataMemento();
        }

        /// <summary>
        /// The field order here must match ReadImpl exactly. Control points come last, in the
        /// current Version 3 format.
        /// </summary>
        protected virtual void WriteImpl(IStorageBinaryWriteStream writer)
        {
            writer.Write((int)LayerDefinitionDataType);
            writer.Write(Notes);
            writer.Write(Visible);
            writer.Write(Active);
            writer.Write(ParentID);
            writer.Write(Index);
            writer.Write(Label);
            ControlPointManager.Write(writer);
        }

        protected virtual void ReadImpl(IStorageBinaryReadStream reader, int aiVersion)
        {
            LayerDefinitionDataType = (EnumBackgoundLayerDefinitionDataType)reader.ReadInt();
            Notes = reader.ReadString();
            Visible = reader.ReadBoolean();
            Active = reader.ReadBoolean();
            ParentID = reader.ReadInt();
            Index = reader.ReadInt();
            Label = reader.ReadString();
            // The header fields above are the same in every version; only the control point data
            // depends on aiVersion.
            if (aiVersion == 1)
            {
                // Version 1 stored two ints, and each is used as both drawing coordinate and
                // geographic value: stored 500 and 700 give X=500, Latitude=500, Y=700,
                // Longitude=700.
                double x = reader.ReadInt();
                double y = reader.ReadInt();
                ControlPointManager.NumberOfControlPoints = 1;
                VirtualMapControlPointElement controlPoint = ControlPointManager.Elements()[0] as VirtualMapControlPointElement;
                controlPoint.X = x;
                controlPoint.Y = y;
                controlPoint.Latitude = x;
                controlPoint.Longitude = y;

                controlPoint.Update();
            }
            else if (aiVersion == 2)
            {
                double x = reader.ReadDouble();
                double y = reader.ReadDouble();
                double la1 = reader.ReadDouble();
                double lo1 = reader.ReadDouble();
                // These four doubles are read and discarded only to move past them; just the first
                // point's X, Y, latitude and longitude are kept.
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                ControlPointManager.NumberOfControlPoints = 1;
                VirtualMapControlPointElement controlPoint = ControlPointManager.Elements()[0] as VirtualMapControlPointElement;
                controlPoint.X = x;
                controlPoint.Y = y;
                controlPoint.Latitude = la1;
                controlPoint.Longitude = lo1;

                controlPoint.Update();
            }
            else if (aiVersion == 3)
            {
                // Any other version leaves the manager as the constructor set it, with three
                // points.
                ControlPointManager.Read(reader, aiVersion);
            }
        }

        protected IGlobalUserOptions GlobalUserOptions { get; private set; }

        protected ILicensedFeatureSet LicensedFeatureSet { get; private set; }

        protected IVirtualMapsProvider VirtualMapsProvider
        {
            get
            {
                if (_mapsProvider == null)
                {
                    _mapsProvider = GetVirtualMapProvider();
                }
                return _mapsProvider;
            }
        }

        void InitializeVirtualMapDefinition()
        {
            Unit virtualMapsUnit = Unit.Feet;
            // The map is assigned to the field before UpdateVirtualMaps runs, so the VirtualMaps
            // getter inside it returns this map instead of starting a second build.
            m_virtualMap = new VirtualMaps(
                VirtualMapsProvider,
                GetCacheManagerCapacity(),
                virtualMapsUnit);

            UpdateVirtualMaps();
        }

        void UpdateControlPoints()
        {
            // One-point mode is used when the manager holds one point or any point is blank. A
            // blank first point falls back to the default latitude and longitude, but its X and Y
            // are still sent.
            if (ControlPointManager.NumberOfControlPoints == 1 || ControlPointManager.HasAnyBlankControlPoints())
            {
                VirtualMaps.SetNumberOfControlPoints(1);
                VirtualMapControlPointElement cp = (VirtualMapControlPointElement)ControlPointManager.Elements()[0];
                double initialLatitude = VirtualMapControlPointElement.DEFAULT_LATITUDE;
                double initialLongitude = VirtualMapControlPointElement.DEFAULT_LONGITUDE;
                if (!cp.IsBlank())
                {
                    initialLatitude = cp.Latitude;
                    initialLongitude = cp.Longitude;
                }

                // UpdateControlPoint takes longitude before latitude, the reverse of the element's
                // property order.
                VirtualMaps.UpdateControlPoint(0, initialLongitude, initialLatitude, cp.X, cp.Y);
            }
            else
            {
                // The map is fixed at three points, while the loop runs to the manager's count, so
                // both counts are expected to match here.
                VirtualMaps.SetNumberOfControlPoints(3);
                for (int i = 0; i < ControlPointManager.NumberOfControlPoints; ++i)
                {
                    VirtualMapControlPointElement cp = (VirtualMapControlPointElement)ControlPointManager.Elements()[i];
                    VirtualMaps.UpdateControlPoint(i, cp.Longitude, cp.Latitude, cp.X, cp.Y);
                }
            }
        }

        int GetCacheManagerCapacity()
        {
            return 2048;
        }

        protected void UpdateVirtualMaps()
        {
            // Reading VirtualMaps builds the map when it is missing, so this check mostly stops on
            // a map that is not yet initialized.
            if (VirtualMaps == null || !VirtualMaps.IsInitialized)
            {
                return;
            }

            UpdateControlPoints();
        }

        #endregion

        #region PRIVATE

        private GetDrawingDelegate DrawingDelegate
        {
            get;
            set;
        }

        #endregion
    }
}
