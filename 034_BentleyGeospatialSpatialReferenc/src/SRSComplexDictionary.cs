/*
 * Combines several ISRSDictionary instances into one dictionary. Each lookup asks the children in
 * the order they were added and returns the first non-null result. Every Get method uses the same
 * loop over m_dictionaries, skips entries that are not ISRSDictionary, and returns null when no
 * child matches or the list is empty. GetCoordinateReferenceSystem layers three of these searches:
 * projected, then geographic, then local. The opened flag and the dictionary name are separate
 * from the children: Open and Close only toggle the flag, lookups never check it, and subclasses
 * set the name through the protected setters.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{       
    public abstract partial class SRSComplexDictionary : CDescribedObject, 
                                                 ISRSDictionary, 
                                                 ISRSCartographicProjectionParameterTypeProvider
    {
        /// <summary>
        /// Child dictionaries in priority order; an earlier entry shadows a later one that holds
        /// the same code.
        /// </summary>
        ArrayList m_dictionaries;
        /// <summary>
        /// Changed only through SetOpened; no lookup reads it.
        /// </summary>
        bool m_Opened;
        /// <summary>
        /// Stays null until a subclass calls SetDictionaryName.
        /// </summary>
        string m_dictionaryName;

        public SRSComplexDictionary ()
        {
            m_Opened = false;
            m_dictionaryName = null;

            m_dictionaries = new ArrayList ();
        }//  SRSComplexDictionary

        /// <summary>
        /// Appends to the end, so the new dictionary is consulted last. A null is stored but later
        /// skipped by the is checks; the result is always true.
        /// </summary>
        public virtual bool AddDictionary (ISRSDictionary dictionary)
        {
            m_dictionaries.Add (dictionary);
            return true;

        }//  AddDictionary

        public virtual string GetDictionaryName ()
        {
            return m_dictionaryName;
        }//  GetDictionaryName

        public virtual IOgcCoordinateReferenceSystem GetCoordinateReferenceSystem (string pi_Key)
        {
            // Each kind is searched across all children before the next kind is tried. Example: if
            // the first child holds geographic code X and the second holds projected code X, the
            // projected one from the second child is returned.
            IOgcCoordinateReferenceSystem  crs = GetProjectedCoordinateReferenceSystem (pi_Key);

            if (null == crs)
            {
                crs = GetGeographicCoordinateReferenceSystem (pi_Key);
                if (null == crs)
                {
                    crs = GetLocalCoordinateReferenceSystem (pi_Key); 
                }
            }

            return crs;
        }//  GetCoordinateReferenceSystem

        public virtual bool Open (string pi_Dictionary)
        {
            // The argument is not read and no child is opened; the result reflects the flag just
            // set, so it is true.
            SetOpened (true);
            return IsOpened ();
        }//  Open

        public virtual bool Close ()
        {
            // Returns true once the flag has been cleared.
            SetOpened (false);
            return ! IsOpened ();    
        }//  Close

        public virtual bool IsOpened ()
        {
            return m_Opened;
        }//  IsOpened

        public virtual IOgcProjectedCoordinateReferenceSystem  GetProjectedCoordinateReferenceSystem (string pi_Key)
        {
            IOgcProjectedCoordinateReferenceSystem key = null;
           
            // Stops at the first child that returns non-null. When an entry fails the is test, key
            // keeps its previous value, which is still null because any non-null value would
            // already have ended the loop.
            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetProjectedCoordinateReferenceSystem (pi_Key);
                if (key != null)
                    break;
            }

            return key;
        }//  GetProjectedCoordinateReferenceSystem()
       
        public virtual IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem (string pi_Code)
        {
            IOgcGeographicCoordinateReferenceSystem key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetGeographicCoordinateReferenceSystem (pi_Code);
                if (key != null)
                    break;
            }
            return key;
        }//  GetGeographicCoordinateReferenceSystem()

        /// <summary>
        /// Local systems are the last fallback of GetCoordinateReferenceSystem, so a code found
        /// here is returned there only when no child has a projected or geographic system under
        /// that code.
        /// </summary>
        public virtual IOgcLocalCoordinateReferenceSystem GetLocalCoordinateReferenceSystem (string key)
        {
            IOgcLocalCoordinateReferenceSystem value = null;
            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    value = ((ISRSDictionary)m_dictionaries[j]).GetLocalCoordinateReferenceSystem (key);
                if (value != null)
                    break;
            }
                    
            return value;
        }//  GetLocalCoordinateReferenceSystem()
        
        /// <summary>
        /// Projections, projection methods and parameter types use the same child order, so a child
        /// added earlier overrides a later child's entry for the same code.
        /// </summary>
        public virtual IOgcCartographicProjection  GetProjection (string pi_Code)
        {
            IOgcCartographicProjection key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetProjection (pi_Code);
                if (key != null)
                    break;
            }

            return key;        
        }//  GetProjection()

        public virtual IOgcCartographicProjectionMethod  GetProjectionMethod (string pi_Code)
        {
            IOgcCartographicProjectionMethod key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetProjectionMethod (pi_Code);
                if (key != null)
                    break;
            }

            return key;        
        }//  GetProjectionMethod()

        /// <summary>
        /// The class also declares ISRSCartographicProjectionParameterTypeProvider, so an instance
        /// can be passed as the paramTypeProvider argument that the projection-method constructors
        /// accept.
        /// </summary>
        public virtual IOgcCartographicProjectionParameterType  GetProjectionParameterType (string pi_Code)
        {
            IOgcCartographicProjectionParameterType key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetProjectionParameterType (pi_Code);
                if (key != null)
                    break;
            }
            
            return key;
        }//  GetProjectionParameterType()



        /// <summary>
        /// Horizontal and local datums are looked up separately; a code that exists only as a local
        /// datum gives null here.
        /// </summary>
        public virtual IOgcHorizontalDatum GetHorizontalDatum (string pi_Code)
        {
            IOgcHorizontalDatum key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetHorizontalDatum (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetHorizontalDatum()

        public virtual IOgcLocalDatum GetLocalDatum (string key)
        {
            IOgcLocalDatum value = null;
            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    value = ((ISRSDictionary)m_dictionaries[j]).GetLocalDatum (key);
                if (value != null)
                    break;
            }
                    
            return value;
        }//  GetLocalDatum()



        /// <summary>
        /// Ellipsoid, prime meridian and unit lookups return the first child's non-null answer.
        /// Nothing is merged or cached between calls, so each call repeats the full search.
        /// </summary>
        public virtual IOgcEllipsoid GetEllipsoid (string pi_Code)
        {
            IOgcEllipsoid key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetEllipsoid (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetEllipsoid()



        public virtual IOgcMeridian GetPrimeMeridian (string pi_Code)
        {
            IOgcMeridian key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetPrimeMeridian (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetPrimeMeridian()



        public virtual IOgcUnit GetUnit (string pi_Code)
        {
            IOgcUnit key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetUnit (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetUnit()

        /// <summary>
        /// Domains are fetched, not computed: the result is whatever a child dictionary stores
        /// under the code.
        /// </summary>
        public virtual IOgcCartesianDomain GetCartesianDomain (string pi_Code)
        {
            IOgcCartesianDomain key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetCartesianDomain (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetCartesianDomain()

        public virtual IOgcGeographicDomain GetGeographicDomain (string pi_Code)
        {
            IOgcGeographicDomain key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetGeographicDomain (pi_Code);
                if (key != null)
                    break;
            }

            return key;        
        }// GetGeographicDomain()



        public virtual IOgcCoordinateSystemAxis GetCoordinateSystemAxis (string pi_Code)
        {
            IOgcCoordinateSystemAxis key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetCoordinateSystemAxis (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetCoordinateSystemAxis()



        public virtual IOgcCoordinateSystemKind GetCoordinateSystemKind (string pi_Code)
        {
            IOgcCoordinateSystemKind key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetCoordinateSystemKind (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetCoordinateSystemKind()



        /// <summary>
        /// Datum transformations, their methods and their parameter types follow the same
        /// first-match rule across children.
        /// </summary>
        public virtual IOgcHorizontalDatumTransformation GetHorizontalDatumTransformation (string pi_Code)
        {
            IOgcHorizontalDatumTransformation key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetHorizontalDatumTransformation (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetHorizontalDatumTransformation()

        public virtual IOgcHorizontalDatumTransformationMethod GetHorizontalDatumTransformationMethod (string pi_Code)
        {
            IOgcHorizontalDatumTransformationMethod key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetHorizontalDatumTransformationMethod (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetHorizontalDatumTransformationMethod()

        public virtual IOgcHorizontalDatumTransformationParameterType GetHorizontalDatumTransformationParameterType (string pi_Code)
        {
            IOgcHorizontalDatumTransformationParameterType key = null;

            for (int j=0; j<m_dictionaries.Count; j++)
            {
                if (m_dictionaries[j] is ISRSDictionary) 
                    key = ((ISRSDictionary)m_dictionaries[j]).GetHorizontalDatumTransformationParameterType (pi_Code);
                if (key != null)
                    break;
            }

            return key;
        }//  GetHorizontalDatumTransformationParameterType()

        //=======================================================================================
        // Protected Members
        //=======================================================================================
        protected void SetDictionaryName (string name)
        {
            // The value is not checked; null is accepted and GetDictionaryName returns it
            // unchanged.
            m_dictionaryName = name;
        }//  SetDictionaryName()


        protected void SetOpened  (bool pi_Opened)
        {
            // Lets subclasses mark the dictionary open or closed without going through Open or
            // Close.
            m_Opened = pi_Opened;
        }//  SetOpened()

        
        protected void ValidateInvariants ()
        {
        }//  ValidateInvariants
    } //  class SRSComplexDictionary
} //  namespace Bentley.Geospatial.SpatialReferenceSystems
