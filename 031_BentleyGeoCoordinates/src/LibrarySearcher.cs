using System;
using System.Runtime.InteropServices;

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
#pragma warning disable 1591 //disable warnings on XML comments not being present
namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Performs full-text searches over the coordinate systems of the library.
    /// </summary>
    public partial class LibrarySearcher : IDisposable
    {
        private void DisposeHelper()
        {
            FreeAllCoordinateSystems();
        }

        /// <summary>
        /// Filled by GetAllCoordinateSystems and owned here until FreeAllCoordinateSystems disposes
        /// it.
        /// </summary>
        private List<BaseGeoCoordinateSystem> m_allCoordinateSystems;       // all coordinate systems, cached for full-text seach

        /// <summary>
        /// Frees all cached coordinate systems.
        /// </summary>
        public void FreeAllCoordinateSystems()
        {
            if (null != m_allCoordinateSystems)
            {
                foreach (IDisposable item in m_allCoordinateSystems)
                {
                    if (null != item)
                    {
                        item.Dispose();
                    }
                }
                // Cleared so a later search reloads rather than reusing disposed objects.
                m_allCoordinateSystems = null;
            }
        }

        /// <summary>
        /// Search the library and return a list of entries that match the criteria in a full-text search, ordered from best to worst.
        /// Returns null if the coordinate systems of the library could not be obtained.
        /// </summary>
        public List<BaseGeoCoordinateSystem> FindInLibrary(String[] matchStrings, [MarshalAs(UnmanagedType.U1)] Boolean anyWord, SearchProgressDelegate progressIndicator, Object progressArg)
        {
            Int32 matchStringCount = matchStrings.Length;
            // Empty strings are dropped; a null array or null entry throws.
            List<String> actualMatchStrings = new List<String>(matchStringCount);      // may be smaller - empty strings removed
            List<String> wildMatchStrings = new List<String>(matchStringCount);
            for (int i = 0; i < matchStringCount; ++i)
            {
                if (0 != matchStrings[i].Length)
                {
                    actualMatchStrings.Add(matchStrings[i]);
                }
            }
            
            for (int i = 0; i < matchStringCount; ++i)
            {
                if (0 != matchStrings[i].Length)
                {
                    // ToUpper uses the current culture for the wildcard copies; the exact list
                    // keeps the original case.
                    String upperString = matchStrings[i].ToUpper();
                    wildMatchStrings.Add(upperString);
                }
            }

            List<ScoreMember> scoreSheet = new List<ScoreMember>();

            List<BaseGeoCoordinateSystem> allCoordinateSystems = GetAllCoordinateSystems(progressIndicator, progressArg);

            if (null == allCoordinateSystems)
            {
                return null;
            }

            UInt32 coordinateSystemCount = (UInt32)(allCoordinateSystems.Count);
            // Calls progress about every 5 percent; e.g. 1000 systems give a step of 50, and under
            // 20 systems it steps on every item.
            UInt32 onePercent = coordinateSystemCount / 20;     // one step every 5 percent
            if (0 == onePercent)
            {
                onePercent = 1;
            }
            UInt32 innerCnt = 0;
            UInt32 outerCnt = 0;

            foreach (BaseGeoCoordinateSystem curGcs in allCoordinateSystems)
            {
                Int32 score = curGcs.Matches(actualMatchStrings, wildMatchStrings, anyWord);
                if (0 < score)
                {
                    ScoreMember member = new ScoreMember(score, curGcs);        // create score member.
                    scoreSheet.Add(member);
                }

                if ((null != progressIndicator) &&
                    ((0 == (innerCnt % onePercent)) && (true == progressIndicator(outerCnt / coordinateSystemCount, progressArg))))
                {
                    break;
                }

                ++innerCnt;
                outerCnt += 100;
            }

            // done
            scoreSheet.Sort(new ScoreComparer());
            List<BaseGeoCoordinateSystem> results = new List<BaseGeoCoordinateSystem>(scoreSheet.Count);
            foreach (ScoreMember member in scoreSheet)
            {
                // Results are new objects built by name, so they stay valid after the cached list
                // is freed and the caller must dispose them.
                results.Add(new BaseGeoCoordinateSystem(member.m_member.Name));
            }

            if (null != progressIndicator)
            {
                // Always reports 100 at the end, even after a cancel.
                progressIndicator(100, progressArg);
            }
            
            return results;
        }

        /// <summary>
        /// Responsible for holding the scores and corresponding coordinate system.
        /// </summary>
        public class ScoreMember
        {
            /// <summary>
            /// The score of the member in the search.
            /// </summary>
            public Int32                   m_score;

            /// <summary>
            /// The member object.
            /// </summary>
            public BaseGeoCoordinateSystem m_member;

            /// <summary>
            /// Constructor. Initializes the members accordingly.
            /// </summary>
            public ScoreMember(Int32 score, BaseGeoCoordinateSystem member)
            {
                m_score = score;
                m_member = member;
            }
        }

        /// <summary>
        /// Responsible for comparing members of ScoreMember.
        /// </summary>
        public class ScoreComparer : IComparer<ScoreMember>
        {
            /// <summary>
            /// Compares member of type score member, ordering higher scores first.
            /// </summary>
            virtual public Int32 Compare(ScoreMember first, ScoreMember second)
            {
                // Descending by score; subtraction cannot overflow as long as scores stay
                // positive.
                return second.m_score - first.m_score;
            }
        }

        #region IDisposable Members

        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Frees the cached coordinate systems; with no finalizer, they live until Dispose
                // or FreeAllCoordinateSystems.
                DisposeHelper();
            }
        }
        /// <summary>
        /// clean up unmanaged resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion          
    }

}
#pragma warning restore 1591 //disable warnings on XML comments not being present
