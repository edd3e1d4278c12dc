using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime;
using Bentley.Interop;
using Bentley.Geometry;


namespace Bentley.GeoCoordinates
	{
    /// <summary>
    /// Wraps a native ellipsoid definition. CanEdit is only a managed flag: it starts false in
    /// every constructor, and the native setters below do not check it.
    /// </summary>
    public partial class GeoEllipsoid : IDisposable
        {
        
        /// <summary>
        /// Constructor " Copy " ( really clone ) constructor - creates the Ellipsoid based on the parameters of the template Ellipsoid
        /// </summary>
        /// <remarks>
        ///  This is an uneditable generic ellipsoid, to get on that can be put in the library, clone and set CanEdit to true (note that all static members
        ///     are already in the library with the cannot edit flag set properly)
        /// </remarks>
        /// <remarks>may not be used in recorder (custom marshalers needed)</remarks>
        public unsafe GeoEllipsoid (GeoEllipsoid sourceEllipsoid)
            {

            // Clones the native definition, so disposing the source does not affect this copy.
            // Each instance destroys its own peer.
            m_ellipsoid = Module1.cs_GDLDefinition_cloneEllipsoid(sourceEllipsoid.m_ellipsoid);
            m_canEdit = false;
            }
        /// <summary>
        /// Constructor to create an ellipsoid from the native definition view, this is only used from the GeoEllipsoidDefinitionLibrary iterator
        /// </summary>
        /// <remarks>may not be used in recorder (custom marshalers needed)</remarks>
        public unsafe GeoEllipsoid(cs_Eldef_ *ellipsoidDef, Library* library)
            {
            
            m_ellipsoid = Module1.cs_GDLDefinition_createFromDef(ellipsoidDef, library);
            m_canEdit = false;
            }
        /// <remarks>may not be used in recorder at all</remarks>
        public unsafe GeoEllipsoid(string keyName)
            {
            using (ScopedString ssKeyName = new ScopedString (keyName))
                {
                // An invalid key leaves m_ellipsoid null, not an exception. Every later accessor
                // then passes null to the native side, so callers should check the result after
                // construction.
                Ellipsoid *ellp = Module1.cs_GDLDefinition_createFromKeyname(ssKeyName.Ansi ());
                m_ellipsoid = ellp;
                // The object returned for an invalid key is dropped without being destroyed here.
                if (!Module1.cs_GDLDefinition_isValid (ellp))
                    {
                    m_ellipsoid = null;
                    }
                m_canEdit = false;
                }
            }
        /// <summary>
        /// Reports the native error state, which applies when creation from a key fails.
        /// </summary>
        public unsafe int Error
            {
            get
                {
                return Module1.cs_GDLDefinition_getError (m_ellipsoid);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidName.</remarks>
        public unsafe string Name
            {
            get
                {
                return new string (Module1.cs_GDLDefinition_getName (m_ellipsoid));
                }
            set
                {
                using (ScopedString ssValue = new ScopedString(value))
                    {
                    Module1.cs_GDLDefinition_setName(m_ellipsoid, ssValue.Ansi());
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidDescription.</remarks>
        public unsafe string Description
            {
            get
                {
                return new string(Module1.cs_GDLDefinition_getDescription(m_ellipsoid));
                }
            set
                {
                using (ScopedString ssValue = new ScopedString(value))
                    {
                    Module1.cs_GDLDefinition_setDescription(m_ellipsoid, ssValue.Ansi());
                    }
                }
            }
        public unsafe string Source
            {
            get
                {
                return new string(Module1.cs_GDLDefinition_getSource(m_ellipsoid));
                }
            set
                {
                using (ScopedString ssValue = new ScopedString(value))
                    {
                    Module1.cs_GDLDefinition_setSource(m_ellipsoid, ssValue.Ansi());
                    }
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidPolarRadius.</remarks>
        public unsafe double PolarRadius
            {
            get
                {
                return Module1.cs_GDLDefinition_getPolarRadius(m_ellipsoid);
                }
            set
                {
                Module1.cs_GDLDefinition_setPolarRadius(m_ellipsoid, value);
                }
            }
        /// <remarks>Backing property for GeoCoordinateSystem.EllipsoidEquatorialRadius.</remarks>
        public unsafe double EquatorialRadius
            {
            get
                {
                return Module1.cs_GDLDefinition_getEquatorialRadius(m_ellipsoid);
                }
            set
                {
                Module1.cs_GDLDefinition_setEquatorialRadius(m_ellipsoid, value);
                }
            }
        public unsafe double Eccentricity
            {
            get
                {
                return Module1.cs_GDLDefinition_getEccentricity(m_ellipsoid);
                }
            }
        public unsafe int EPSGCode
            {
            get
                {
                return Module1.cs_GDLDefinition_getEPSGNumber(m_ellipsoid);
                }
            }
            
        /// <summary>
        /// Changing this flag does not change the native definition or the library.
        /// </summary>
        public bool CanEdit
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_canEdit;
                }
            [param:MarshalAs(UnmanagedType.U1)]
            set
                {
                m_canEdit = value;
                }
            }
        /// <remarks>Replaces the ellipse that matches this ellipse in the in the used ellipse library.</remarks> 
        public unsafe int ReplaceInLibrary (GeoEllipsoid replacement)
            {
            // Both peers go to the native side as they are. The replacement keeps its own peer,
            // and the caller still has to dispose it.
            return Module1.cs_GDLDefinition_replaceDuplicateInFile(m_ellipsoid, replacement.m_ellipsoid);
            }
        public unsafe int AddToLibrary ()
            {
            return Module1.cs_GDLDefinition_addToUserLibrary(m_ellipsoid);
            }
            
        private unsafe void InternalDispose ()
            {
            // Called for every disposed instance, including one whose key was invalid, so the
            // native destroy receives null in that case. The pointer is cleared so a second
            // Dispose frees nothing.
            Module1.cs_GDLDefinition_destroy(m_ellipsoid);
            m_ellipsoid = null;
            }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Only an explicit Dispose releases the native peer. There is no finalizer, so an
            // undisposed instance keeps it.
            if (disposing)
                {
                InternalDispose();
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }    

       private unsafe Ellipsoid *  m_ellipsoid;   // This holds the native code peer
       private bool                m_canEdit;
        }
        
    }
