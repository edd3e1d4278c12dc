/*
 * Answers per-element ground and invert elevation queries for directed nodes. The first query for
 * an attribute loads that attribute's whole id-to-value dictionary from the domain, and later
 * lookups are served from that cached dictionary. Each public getter reads through a private lazy
 * property. The per-attribute Dispose methods drop one cached dictionary so the next query reloads
 * it, and Dispose drops both before calling the base Dispose.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// This is a wrapper class for querying the domain to get inps.
    /// </summary>
	public class BaseDirectedNodeInput : DomainElementInput
	{
		#region Private Members

        /// <summary>
        /// Cached id-to-ground-elevation map; null means it is not loaded yet or was released, and
        /// the property below reloads it on demand.
        /// </summary>
        private IHmIDToDoubleDictionary m_dictionaryPhysical_GroundElevation;
        private IHmIDToDoubleDictionary m_dictionaryPhysical_InvertElevation;
    
		#endregion Private Members

        public BaseDirectedNodeInput()
            : base(DomainElementType.BaseDirectedNodeElementManager)
		{
		}


        /// <summary>
        /// Gets the physical_ ground elevation.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double</returns>
        public double Physical_GroundElevation(int aintId)
        {
            // An id that is absent from the dictionary falls back to the value NameToField holds
            // under the same field name, not to zero as the invert getter does.
            if (Physical_GroundElevationDictionary.Contains(aintId))
            {
                return (double)Physical_GroundElevationDictionary[aintId];
            }
            else
            {
                return (double)NameToField["Physical_GroundElevation"];
            }


        }
        /// <summary>
        /// Clears the Physical_GroundElevation dictionary.
        /// </summary>
        public void Physical_GroundElevationDispose()
        {
            this.m_dictionaryPhysical_GroundElevation = null;
        }

        /// <summary>
        /// Gets the physical_ invert elevation.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double</returns>
        public double Physical_InvertElevation(int aintId)
        {
            if (Physical_InvertElevationDictionary.Contains(aintId))
            {
                return (double)Physical_InvertElevationDictionary[aintId];
            }
            else
            {
                // A missing id yields 0.0, so a caller cannot tell an unset invert from one stored
                // as zero.
                return 0.0;
            }
        }
        /// <summary>
        /// Clears the Physical_InvertElevation dictionary.
        /// </summary>
        public void Physical_InvertElevationDispose()
        {
            this.m_dictionaryPhysical_InvertElevation = null;
        }

        public override void Dispose()
        {
            this.m_dictionaryPhysical_GroundElevation = null;
            this.m_dictionaryPhysical_InvertElevation = null;
            // Both cached dictionaries are released before the base class disposes, so neither
            // outlives this object's Dispose call.
            base.Dispose();
        }

		#region Private Dictionary Properties

        private IHmIDToDoubleDictionary Physical_GroundElevationDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_GroundElevation == null)
				{
                    m_dictionaryPhysical_GroundElevation = (IHmIDToDoubleDictionary)(this.GetFieldValues("Physical_GroundElevation"));
				}

				return this.m_dictionaryPhysical_GroundElevation;
			}
		}
        private IHmIDToDoubleDictionary Physical_InvertElevationDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_InvertElevation == null)
				{
                      m_dictionaryPhysical_InvertElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_InvertElevation");
				}

				return this.m_dictionaryPhysical_InvertElevation;
			}	
		}
	
		#endregion Private Dictionary Properties
	
	}
}
