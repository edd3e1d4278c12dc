// The other half of BaseGeoCoordinateSystem: making a coordinate system from
// the library by its key name, releasing its native peer, the full-text score LibrarySearcher ranks by and
// the validation the property panes' status lines show.
using System;
using System.Collections.Generic;
using Bentley.Interop;

namespace Bentley.GeoCoordinates
    {
    /// <summary>Callback that decides whether a coordinate system may be selected.</summary>
    public delegate bool GCSFilterDelegate (BaseGeoCoordinateSystem gcs);

    /// <summary>Callback of a library search with the percentage done; true stops the search.</summary>
    public delegate bool SearchProgressDelegate (UInt32 percentComplete, Object userArg);

    /// <summary>Callback for each member of a group node; true stops the traversal.</summary>
    internal delegate bool MemberTraverseDelegate (string keyName, MemberTreeNode memberNode, GroupTreeNode groupNode, object userArg);

    /// <summary>How a datum converts to WGS84 (the library's conversion codes).</summary>
    public enum GeoDatumToWGS84Method
        {
        None = 0, Molodensky = 1, MultipleRegression = 2, BursaWolf = 3, NAD27 = 4, NAD83 = 5, WGS84 = 6, WGS72 = 7,
        HPGN = 8, SevenParameter = 9, AGD66 = 10, ThreeParameter = 11, SixParameter = 12, FourParameter = 13, AGD84 = 14,
        NZGD49 = 15, ATS77 = 16, GDA94 = 17, NZGD2000 = 18, CSRS = 19, TOKYO = 20, RGF93 = 21, ED50 = 22, DHDN = 23,
        ETRF89 = 24, Geocentric = 25, CHENYX = 26,
        }

    public class GeoCoordinateException : Exception
        {
        public GeoCoordinateException (string message) : base (message) { }

        /// <summary>Thrown when a coordinate system cannot be made (no such key name in the library).</summary>
        public class ConstructorFailure : GeoCoordinateException
            {
            public ConstructorFailure (string keyName) : base (String.Format ("No coordinate system named '{0}' in the library.", keyName)) { }
            }
        }

    public partial class BaseGeoCoordinateSystem
        {
        /// <summary>The coordinate system of that key name in the library (user library first).</summary>
        public unsafe BaseGeoCoordinateSystem (string keyName)
            {
            using (ScopedString ssKeyName = new ScopedString (keyName))
                {
                m_baseGCSPeer = Module1.cs_GCRIcreateFromKeyName (ssKeyName.Ansi ());
                }
            if (null == m_baseGCSPeer)
                throw new GeoCoordinateException.ConstructorFailure (keyName);
            }

        private unsafe void InternalDispose ()
            {
            if (null != m_baseGCSPeer)
                {
                Module1.cs_GCRIdestroy (m_baseGCSPeer);
                m_baseGCSPeer = null;
                }
            }

        /// <summary>
        /// Full-text score against the search words (0: no match). A word counts in the key name (4; 8 when it is
        /// the whole name), the description (2) and the group, location, projection, datum or source (1); the
        /// upper-case copies match anywhere in the upper-cased texts. Unless anyWord is set, every word must match.
        /// </summary>
        internal int Matches (List<string> matchStrings, List<string> wildMatchStrings, bool anyWord)
            {
            string name = Name.ToUpperInvariant ();
            string description = Description.ToUpperInvariant ();
            string others = String.Join ("\n", new string[] { Group, Location, Projection, DatumName, Source }).ToUpperInvariant ();
            int score = 0;
            for (int i = 0; i < wildMatchStrings.Count; i++)
                {
                string word = wildMatchStrings[i].ToUpperInvariant ();
                int wordScore = 0;
                if (name == word)
                    wordScore += 8;
                else if (name.Contains (word))
                    wordScore += 4;
                if (description.Contains (word))
                    wordScore += 2;
                if (others.Contains (word))
                    wordScore += 1;
                if (0 == wordScore && !anyWord)
                    return 0;
                score += wordScore;
                }
            return score;
            }

        /// <summary>Checks the definition; false with the reasons when it can't be saved.</summary>
        public bool Validate (out string[] errors)
            {
            List<string> messages = new List<string> ();
            if (0 == Name.Trim ().Length)
                messages.Add ("The coordinate system has no name.");
            if (ProjectionCodeValue.pcvInvalid == ProjectionCode)
                messages.Add ("The projection is not set.");
            if (0 == UnitCode)
                messages.Add ("The units are not set.");
            if (0 == DatumName.Length && 0 == EllipsoidName.Length)
                messages.Add ("Neither a datum nor an ellipsoid is set.");
            if (MinimumLongitude > MaximumLongitude || MinimumLatitude > MaximumLatitude)
                messages.Add ("The minimum of the useful range exceeds its maximum.");
            errors = messages.ToArray ();
            return 0 == errors.Length;
            }
        }

    public partial class LibrarySearcher
        {
        /// <summary>Every coordinate system of the libraries (kept until FreeAllCoordinateSystems).</summary>
        private List<BaseGeoCoordinateSystem> GetAllCoordinateSystems (SearchProgressDelegate progressIndicator, Object progressArg)
            {
            if (null == m_allCoordinateSystems)
                {
                List<BaseGeoCoordinateSystem> all = new List<BaseGeoCoordinateSystem> ();
                unsafe
                    {
                    foreach (Library* library in new Library*[] { Module1.cs_getSystemLibrary (), Module1.cs_getUserLibrary () })
                        {
                        GCSMemberEnumerator members = new GCSMemberEnumerator (library);
                        while (members.MoveNext ())
                            all.Add (members.Current);
                        }
                    }
                m_allCoordinateSystems = all;
                }
            return m_allCoordinateSystems;
            }
        }
    }
