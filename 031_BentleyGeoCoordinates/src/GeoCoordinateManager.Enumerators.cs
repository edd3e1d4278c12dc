// The other halves of the library's enumerators: stepping through the
// groups of the library, and the names and coordinate systems of a group or a library, by index.
using System;
using System.Collections.Generic;
using Bentley.Interop;

namespace Bentley.GeoCoordinates
    {
    public partial class GCSGroupEnumerator
        {
        public virtual unsafe bool MoveNext ()
            {
            sbyte* name = stackalloc sbyte[128];
            sbyte* description = stackalloc sbyte[128];
            if (0 == Module1.CS_csGrpEnum (m_currentIndex + 1, name, 128, description, 128))
                {
                m_current = null;
                return false;
                }
            ++m_currentIndex;
            m_current = new GCSGroup (new string (name), new string (description));
            return true;
            }
        }

    public partial class GCSNameEnumerator
        {
        public virtual unsafe bool MoveNext ()
            {
            string name = GCSEnumeration.NameAt (m_group, m_library, m_currentIndex + 1);
            m_current = name;
            if (null == name)
                return false;
            ++m_currentIndex;
            return true;
            }
        }

    public partial class GCSMemberEnumerator
        {
        /// <summary>Moves to the next member that the library can make (one it can't is skipped).</summary>
        public virtual unsafe bool MoveNext ()
            {
            for (;;)
                {
                string name = GCSEnumeration.NameAt (m_group, m_library, m_currentIndex + 1);
                if (null == name)
                    {
                    m_current = null;
                    return false;
                    }
                ++m_currentIndex;
                try
                    {
                    m_current = new BaseGeoCoordinateSystem (name);
                    return true;
                    }
                catch (GeoCoordinateException.ConstructorFailure)
                    {
                    }
                }
            }
        }

    internal static class GCSEnumeration
        {
        /// <summary>The key name at the index in the group (when given) or the library; null past the last.</summary>
        internal static unsafe string NameAt (GCSGroup group, Library* library, int index)
            {
            sbyte* keyName = stackalloc sbyte[128];
            int found;
            if (null != group)
                using (ScopedString ssGroup = new ScopedString (group.Name))
                    found = Module1.CS_csEnumByGroup (index, ssGroup.Ansi (), keyName, 128);
            else
                found = Module1.cs_libraryEnum (library, index, keyName, 128);
            return 0 == found ? null : new string (keyName);
            }
        }
    }
