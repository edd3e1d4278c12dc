/*
 * Starts the native geographic coordinate library with a data directory. It also serves localized
 * strings to native callers by copying lookup results into caller-owned buffers, and defines two
 * enumerators, one over coordinate system objects and one over names. Each enumerator draws from
 * either a native Library pointer or a GCSGroup, depending on which constructor was used. It
 * starts positioned before the first item with no current value, and Reset returns it to that
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime;
using Bentley.Geometry;

using Bentley.Interop;
using System.Resources;

namespace Bentley.GeoCoordinates
    {
    public class GeoCoordinateManager
        {
        static public unsafe void Initialize(string dataDirectory)
        {
            using (ScopedString ssDataDirectory = new ScopedString (dataDirectory))
                {
                // The ANSI copy of dataDirectory lives only until the using block ends; a null
                // directory is passed as a null pointer.
                Module1.cs_Initialize (ssDataDirectory.Ansi ());
                }
        }
        
		static private ResourceManager s_stringResourceManager;
       
        static public unsafe char* GetLocalizedString(char* outString, char* inKey, int outSize)
            {
            // now lookup in required locale
            using (ScopedString lookupString = new ScopedString (Bentley.GeoCoordinates.GeoCoordinateLocalization.GetLocalizedString (new string (inKey))))
                {
                // Copies at most outSize characters, following wcsncpy rules. A translation of
                // outSize or more characters leaves outString without a terminating null, so the
                // buffer needs room for the text plus its terminator.
                Module1.wcsncpy(outString, lookupString.Uni (), (UInt64)outSize);
                }
            // Returns the caller's own buffer, so the result can be used inline by native code.
            return outString;
            }
        static public unsafe sbyte* GetLocalizedString(sbyte* outString, sbyte* inKey, int outSize)
            {
            // now lookup in required locale
            using (ScopedString lookupString = new ScopedString (Bentley.GeoCoordinates.GeoCoordinateLocalization.GetLocalizedString (new string (inKey))))
                {
                sbyte* buffer = lookupString.Ansi ();
                // ANSI counterpart: the key is read as ANSI text, and the translation is converted
                // to ANSI before strncpy copies at most outSize bytes. The same terminator rule
                // applies as in the wide overload.
                Module1.strncpy (outString, buffer, outSize);
                }
            return outString;
            }
        }
    /// <summary>
    /// Enumerator that returns all GCS from a named GCSGroup
    /// </summary>
    public partial class GCSMemberEnumerator : IEnumerator <BaseGeoCoordinateSystem>
        {
        private int                 m_currentIndex;
        private BaseGeoCoordinateSystem  m_current;
        private GCSGroup            m_group;
        private unsafe Library*     m_library;
        public unsafe GCSMemberEnumerator(Library* library)
            {
            // -1 marks the position before the first member. The library constructor leaves
            // m_group null, and the group constructor leaves m_library null.
            m_currentIndex = -1;
            m_current = null;
            m_group = null;
            m_library = library;
            }
        public unsafe GCSMemberEnumerator(GCSGroup group)
            {
            m_currentIndex = -1;
            m_current = null;
            m_group = group;
            m_library = null;
            }
        public virtual BaseGeoCoordinateSystem Current
            {
            get
                {
                // Null before the enumerator has moved onto a member, and again after Reset.
                return m_current;
                }
            }
            
        object System.Collections.IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }
        public virtual unsafe void Reset()
            {
            // Clears only the position and current item. The library or group is kept, so
            // enumeration can restart over the same source.
            m_currentIndex = -1;
            m_current = null;
            }
        private unsafe void InternalDispose ()
            {
            }
        private unsafe void InternalFinalize ()
            {
            }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal goes to InternalDispose, and a disposing value of false goes to
            // InternalFinalize. Neither method touches m_group or m_library.
            if (disposing)
                {
                InternalDispose();
                }
            else
                {            
                InternalFinalize();
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }    
        }
    /// <summary>
    /// Enumerator that returns all CoordinateSystem names for a GCSGroup
    /// </summary>
    public partial class GCSNameEnumerator : IEnumerator <string>
        {
        private int             m_currentIndex;
        private string          m_current;
        private unsafe Library*  m_library;
        private GCSGroup        m_group;

        public unsafe GCSNameEnumerator(Library* library)
            {
            // Same setup as GCSMemberEnumerator, but the items are names rather than coordinate
            // system objects.
            m_currentIndex = -1;
            m_current = null;
            m_library = library;
            m_group   = null;
            }
        public unsafe GCSNameEnumerator(GCSGroup group)
            {
            m_currentIndex = -1;
            m_current = null;
            m_library = null;
            m_group   = group;
           }
            
        public virtual string Current
            {
            get
                {
                // Null until the enumerator has moved onto a name, and again after Reset.
                return m_current;
                }
            }
            
        object System.Collections.IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }
        public virtual unsafe void Reset()
            {
            // Same reset as GCSMemberEnumerator: the source stays, only the position is cleared.
            m_currentIndex = -1;
            m_current = null;
            }
        private unsafe void InternalDispose ()
            {
            }
        private unsafe void InternalFinalize ()
            {
            }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                InternalDispose();
                }
            else
                {            
                InternalFinalize();
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }    
        }
    }
