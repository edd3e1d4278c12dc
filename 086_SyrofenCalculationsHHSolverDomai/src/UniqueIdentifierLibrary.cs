/*
 * Hands out random non-negative integers that no earlier NextID call or AddUniqueID registration
 * has used. It tracks them in a static dictionary that either method creates on first use.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
    [ExcludeFromCodeCoverage]
    public static class UniqueIdentifierLibrary
    {
        private static Random m_random;
        private static IDictionary<int, bool> m_idmap;
        private static int m_intID = -1;
        /// <summary>
        /// Serves only as the initial capacity of the id map; it does not bound the ids.
        /// </summary>
        public static int MAX = 1000000;

        ///<summary>
        /// Generates a new unique positive integer
        ///</summary>
        /// <returns>An identifier not yet handed out or added.</returns>
        public static int NextID()
        {
            if (m_random == null)
            {
                m_random = new Random();
                m_idmap = DictionaryLibrary.NewDictionary<int, bool>(UniqueIdentifierLibrary.MAX);
            }

            // Random.Next yields 0 up to Int32.MaxValue - 1, and on a collision the loop draws
            // again until it finds an unused value.
            m_intID = m_random.Next();

            if (m_idmap.ContainsKey(m_intID) == false)
            {
                m_idmap.Add(m_intID, true);
            }
            else
            {
                while (m_idmap.ContainsKey(m_intID))
                {
                    m_intID = m_random.Next();
                }

                m_idmap.Add(m_intID, true);
            }

            return m_intID;
        }

        /// <summary>
        /// This adds an extant unique identifier to the list behind this.
        /// </summary>
        public static void AddUniqueID(int uniqueID)
        {
            if (m_random == null)
            {
                m_random = new Random();
                m_idmap = DictionaryLibrary.NewDictionary<int, bool>(UniqueIdentifierLibrary.MAX);
            }

            // Registering an id that is already present is ignored; once registered, NextID never
            // returns it.
            if (!m_idmap.ContainsKey(uniqueID))
                m_idmap.Add(uniqueID, true);
        }
    }
}
