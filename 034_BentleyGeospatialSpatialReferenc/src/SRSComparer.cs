/*
 * Keeps two process-wide registries in static ArrayLists: one of SRSComparer objects and one of
 * coordinate transformation factories. Every public accessor first calls Initialize when the flag
 * is clear, so callers need no explicit start-up call. The first entry in each list serves as its
 * default. GetTransformation asks each registered factory in turn until one yields a
 * transformation. Terminate only clears the flag, so the next accessor call builds fresh empty
 * lists and earlier registrations are lost.
 */
using System.Collections;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Subclasses decide when two coordinate reference systems count as equal; the registry holds
    /// instances of them in the order they were added.
    /// </summary>
    public abstract class SRSComparer
    {
        public abstract bool CompareCoordinateReferenceSystems (IOgcCoordinateReferenceSystem coordinateReferenceSystem1, IOgcCoordinateReferenceSystem coordinateReferenceSystem2);
    }

    public class SRSMasterRepository
    {
        public static void Initialize ()
        {
            // The guard keeps the lists that are already filled when Initialize is called again;
            // only after Terminate are they replaced with empty ones.
            if (!m_Initialized)
            {
                m_listOfComparers           = new ArrayList ();

                m_listOfTransformFactories  = new ArrayList ();

                m_Initialized = true;
            }
        }//  Initialize()



        public static bool IsInitialized ()
        {
            return m_Initialized;
        }//  IsInitialized()



        public static void Terminate ()
        {
            // The lists are not cleared here; they are replaced on the next Initialize.
            if (m_Initialized)
                m_Initialized = false;
        }//  Terminate()


        // Comparer oriented methods...


        public static SRSComparer  GetDefaultComparer ()
        {
            if (!m_Initialized)
                Initialize ();

            // The default is whichever comparer was added first; with none added the result is
            // null rather than an exception.
            if (m_listOfComparers.Count > 0)
                return (SRSComparer) m_listOfComparers[0];

            return null;

        }//  GetDefaultComparer()


        public static SRSComparer GetComparer (uint index)
        {
            if (!m_Initialized)
                Initialize ();

            // No range check is made: an index equal to or beyond CountComparers makes the
            // ArrayList indexer throw ArgumentOutOfRangeException, e.g. index 2 when two comparers
            // are registered.
            return (SRSComparer) m_listOfComparers[(int) index];
        }//  GetComparer

        public static uint CountComparers ()
        {
            if (!m_Initialized)
                Initialize ();

            return (uint)m_listOfComparers.Count;
        }//  CountComparers




        public static bool AddComparer (SRSComparer comparer)
        {
            if (!m_Initialized)
                Initialize ();

            // Duplicates and null are stored as given, and the result is true in every case.
            m_listOfComparers.Add (comparer);

            return true;

        }//  AddComparer

        // Transformation oriented methods...


        public static ISRSCoordinateTransformationFactory  GetDefaultTransformFactory ()
        {
            if (!m_Initialized)
                Initialize ();

            if (m_listOfTransformFactories.Count > 0)
                return (ISRSCoordinateTransformationFactory) m_listOfTransformFactories[0];

            return null;

        }//  GetDefaultTransformFactory()


        public static ISRSCoordinateTransformationFactory  GetTransformationFactory (uint index)
        {
            if (!m_Initialized)
                Initialize ();

            return (ISRSCoordinateTransformationFactory) m_listOfTransformFactories[(int) index];
        }//  GetTransformationFactory

        public static uint CountTransformationFactories ()
        {
            if (!m_Initialized)
                Initialize ();

            return (uint)m_listOfTransformFactories.Count;
        }//  CountTransformationFactories

        public static bool AddTransformationFactory (ISRSCoordinateTransformationFactory factory)
        {
            if (!m_Initialized)
                Initialize ();

            m_listOfTransformFactories.Add (factory);

            return true;

        }//  AddTransformationFactory

        public static IOgcCoordinateTransformation  GetTransformation (IOgcSpatialReference fromSpatialReference,IOgcSpatialReference toSpatialReference)
        {
            IOgcCoordinateTransformation transformation = null;
            
            // CountTransformationFactories is re-read on each pass and also performs the lazy
            // initialization. Factories are tried in registration order and the first non-null
            // transformation wins; with no factories the loop never runs and null is returned.
            for (uint factInd=0; factInd < CountTransformationFactories (); factInd++)
            {
                transformation = GetTransformationFactory (factInd).CreateCoordinateTransformation (fromSpatialReference,toSpatialReference,0.0);
                if (null != transformation)
                    break;
            }

            return transformation;

        }//  GetTransformation

        static ArrayList m_listOfComparers;
        static ArrayList m_listOfTransformFactories;

        /// <summary>
        /// Stays false until the first accessor or Initialize call; Terminate sets it back to
        /// false.
        /// </summary>
        static bool m_Initialized = false;
    }//  SRSMasterRepository
}//  namespace Bentley.Geospatial.SpatialReferenceSystems
