using System;
using System.Runtime.InteropServices;
using Bentley.Interop;
#pragma warning disable 1591 //disable warnings on XML comments not being present
namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Provides geo-datum services. The GeoDatum object is used to access and create the datum definition that are found in a library.
    /// You can access the name, description, source, epsg code and other fields of the datum, through its properties.
    /// </summary>
    public partial class GeoDatum : IDisposable
    {
        /// <summary>
        /// Native datum owned by this wrapper and freed on Dispose; it is null when the keyed load
        /// gave an invalid datum, and every property other than Error then dereferences it unchecked.
        /// </summary>
        unsafe private Datum* m_datum;
        private bool m_canEdit;
        private Int32 m_loadError;

        /// <summary>
        /// De-serialize a datum from the library using its keyname.
        /// </summary>
        unsafe public GeoDatum(string keyName)
        {
            // The using block below disposes the scoped string once the native load has read its
            // ANSI text.
            ScopedString keyName_scoped = null;
            Datum* newDatum;

            using (keyName_scoped = new ScopedString(keyName))
            {

                newDatum = Interop.LibGeoCoord.Datum_load(keyName_scoped.Ansi());
            
                m_datum = newDatum;
                // A datum that failed validation is dropped, so a bad key name leaves m_datum null
                // rather than holding a half-loaded object.
                if (!m_datum->_isValid())
                {
                    m_loadError = m_datum->getError();
                    m_datum = null;
                }

                // Loaded datums start read-only; callers must set CanEdit to get the editable type
                // list.
                m_canEdit = false;
            }       
        }

        /// <summary>
        /// Create a copy of source datum.
        /// </summary>
        unsafe internal GeoDatum(GeoDatum sourceDatum)
        {
            // Takes a native copy, so this wrapper and the source each free their own datum.
            m_datum = Interop.LibGeoCoord.Datum_copy(sourceDatum.m_datum);
            m_canEdit = false;
        }

        /// <summary>
        /// Wrap a native Datum.
        /// </summary>
        unsafe internal GeoDatum(Datum* datum)
        {
            // Takes ownership of the pointer: Dispose frees it, so the caller must not free it
            // too.
            m_datum = datum;
            m_canEdit = false;
        }

        /// <summary>
        /// Construct by converting from datum definition.
        /// </summary>
        unsafe internal GeoDatum(cs_Dtdef_* datumDef, Library* library)
        {
            // Unlike the key-name constructor, this result is not validity-checked.
            m_datum = Interop.LibGeoCoord.Datum_load(datumDef, library);
            m_canEdit = false;
        }

        private void DisposeHelper()
        {
            unsafe
            {
                // Runs only from Dispose(true); there is no finalizer, so an undisposed GeoDatum
                // keeps its native datum. The pointer is cleared so a second Dispose frees nothing.
                if (m_datum != null)
                {
                    Interop.LibGeoCoord.Datum_free(m_datum);
                    m_datum = null;
                }
            }
        }

        /// <summary>
        /// Add this datum to the library and use property values from this GeoDatum.
        /// </summary>
        unsafe internal Int32 AddToLibrary()
        {
            // Returns the native status code unchanged; the properties set on this object are what
            // get written.
            return Interop.LibGeoCoord.Datum_addToLibrary(m_datum);
        }

        /// <summary>
        /// Replace the datum in the library using its keyname with data from replacement.
        /// </summary>
        unsafe internal Int32 ReplaceInLibrary(GeoDatum replacement)
        {
            // The library entry named by this datum's key is overwritten with the replacement's
            // data; replacement keeps ownership of its own datum.
            return Interop.LibGeoCoord.Datum_addToLibraryReplace(m_datum, replacement.m_datum);
        }

        /// <summary>
        /// Indicates that the properties of the object should be editable.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                // Read by DatumTypeTypeConverter to decide whether only non-file-based datum types
                // are offered.
                return m_canEdit;
            }
            set
            {
                m_canEdit = value;
            }
        }

        /// <summary>
        /// Standard error reporting property. If the GeoDatum constructor fails to de-serialize the specified datum key name, this Error property will be set.
        /// </summary>
        unsafe public Int32 Error { get { return m_datum != null ? m_datum->getError() : m_loadError; } }

        /// <summary>
        /// The name of the datum. This is usually a few character string that would identify the datum uniquely, when its displayed to the user. e.g. "HARN".
        /// </summary>
        unsafe public string Name
        {
            get
            {
                // Copies the native character buffer into a new managed string on each read.
                return new string(m_datum->getName());
            }
            set
            {
                using (ScopedString str = new ScopedString(value))
                {
                    // The scoped ANSI buffer is freed when the using block ends, so the native
                    // setter must copy it.
                    m_datum->setName(str.Ansi());
                }
            }
        }

        /// <summary>
        /// The description of the datum. This usually is a long string that describes the datum in more details. e.g. "NC-Polk County, HARN".
        /// </summary>
        unsafe public string Description
        {
            get
            {
                return new string(m_datum->getDescription());
            }
            set
            {
                using (ScopedString str = new ScopedString(value))
                {
                    m_datum->setDescription(str.Ansi());
                }
            }
        }

        /// <summary>
        /// The source associated with the datum. This usually gives information pertaining to the creator organization. e.g. "Horizontal NAD83 datum from NGS, realized by the county".
        /// </summary>
        unsafe public string Source
        {
            get
            {
                return new string(m_datum->getSource());
            }
            set
            {
                using (ScopedString str = new ScopedString(value))
                {
                    m_datum->setSource(str.Ansi());
                }
            }
        }

        /// <summary>
        /// The EPSG ellipsoid code that is used by the datum. This is an integer that identifies the code.  e.g. 7019 for GRS-80.
        /// </summary>
        unsafe public int EllipsoidCode
        {
            get
            {
                return m_datum->getEllipsoidEPSGCode();
            }
            set
            {
                m_datum->setEllipsoidEPSGCode(value);
            }
        }

        /// <summary>
        /// The name of the ellipsoid associated with the datum. This is particularly useful if the datum has been
        /// de-serialized from a library. e.g. "Clarke 1866"
        /// </summary>
        unsafe public string EllipsoidDescription { get { return new string(m_datum->getEllipsoidDescription()); } }

        /// <summary>
        /// The source for the ellipsoid description.
        /// </summary>
        unsafe public string EllipsoidSource { get { return new string(m_datum->getEllipsoidSource()); } }

        /// <summary>
        /// The method used when converting this datum to WGS84 datum.
        /// </summary>
        unsafe public GeoDatumToWGS84Method ConvertToWGS84Method
        {
            get
            {
                // Cast by value between the managed and native enums, so both must keep matching
                // numeric values.
                return (GeoDatumToWGS84Method) m_datum->getWGS84ConvertMethod();
            }
            set
            {
                m_datum->setWGS84ConvertMethod((WGS84ConvertCode) value);
            }
        }

        /// <summary>
        /// The scale to use when performing the WGS84 calculations. This is used for seven parameter datum transformations.
        /// It performs no function if the conversion to WGS84 datum does not use seven parameter datum transformations.
        /// </summary>
        unsafe public double Scale
        {
            get
            {
                return m_datum->getScale();
            }
            set
            {
                m_datum->setScale(value);
            }
        }

        /// <summary>
        /// The epsg code associated with the datum. This is a standard value associated with datums which makes it possible to
        /// identify a datum uniquely.
        /// </summary>
        unsafe public int EPSGCode { get { return m_datum->getEPSGCode(); } }

        /// <summary>
        /// The library associated with this datum. This is only relevant if this datum has been de-serialized from a file.
        /// Otherwise it is null.
        /// </summary>
        unsafe public Library* SourceLibrary { get { return m_datum->getSourceLibrary(); } }

        /// <summary>
        /// The name of the ellipsoid.
        /// </summary>
        unsafe public string EllipsoidName { get { return new string(m_datum->getEllipsoidName()); } }

        /// <summary>
        /// The polar radius of the ellipsoid.
        /// </summary>
        unsafe public double EllipsoidPolarRadius { get { return m_datum->getEllipsoidPolarRadius(); } }

        /// <summary>
        /// The equatorial radius of the ellipsoid.
        /// </summary>
        unsafe public double EllipsoidEquatorialRadius { get { return m_datum->getEllipsoidEquatorialRadius(); } }

        /// <summary>
        /// The ellipsoidal eccentricity.
        /// </summary>
        unsafe public double EllipsoidEccentricity { get { return m_datum->getEllipsoidEccentricity(); } }

        /// <summary>
        /// Creates a GeoEllipsoid that corresponds to the datum.
        /// </summary>
        unsafe public GeoEllipsoid Ellipsoid { get { return new GeoEllipsoid(new string(m_datum->getEllipsoidName())); } }

        #region IDisposable Members

        /// <summary>
        /// Native cleanup runs only for disposing == true; a finalizer call would do nothing.
        /// </summary>
        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeHelper();
            }

        }
        /// <summary>
        /// clean up unmanaged resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared, so this call has no effect beyond the contract.
            GC.SuppressFinalize(this);
        }
#endregion        
    }

}
#pragma warning restore 1591 //disable warnings on XML comments not being present
