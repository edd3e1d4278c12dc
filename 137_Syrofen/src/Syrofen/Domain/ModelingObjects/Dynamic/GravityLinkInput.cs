/*
 * Serves per-link physical inputs for gravity links: a material name and four roughness values,
 * one for each friction method. Each value has its own cached dictionary, which GetFieldValues
 * loads in full the first time its getter is called. The cache is kept until its matching Dispose
 * method or the class-wide Dispose sets it back to null, and the next call then reloads it. A
 * getter returns a neutral default when the id is missing or its stored value is null, so callers
 * get no null back.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// This is a wrapper class for querying the domain to get inps.
    /// </summary>
	public class GravityLinkInput : DomainElementInput
	{
		#region Private Members
        /// <summary>
        /// Five independent caches, one per physical attribute; each stays null until it is first
        /// read, so an attribute that is never read costs no domain query.
        /// </summary>
        private IDictionary m_dictionaryPhysical_Material  = null;
        private IDictionary m_dictionaryPhysical_ManningsN  = null;
        private IDictionary m_dictionaryPhysical_KuttersN  = null;
        private IDictionary m_dictionaryPhysical_HazenWilliamsC  = null;
        private IDictionary m_dictionaryPhysical_DarcyWeisbachE  = null;
	
		#endregion Private Members

        public GravityLinkInput()
            : base(DomainElementType.GravityLinkElementManager)
		{
		}


        /// <summary>
        /// Gets the Hazen-Williams 'C' for the given id.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double</returns>
        public double Physical_HazenWilliamsC(int aintId)
        {
            // Both tests are needed: an id may be present with a null entry, and unboxing null to
            // double would throw, so such an id gets 0.0 like a missing one. Example: id 12 mapped
            // to null returns 0.0, and id 12 mapped to 130.0 returns 130.0.
            if ((this.Physical_HazenWilliamsCDictionary.Contains(aintId)) && (Physical_HazenWilliamsCDictionary[aintId] != null))
            {
                return (double)Physical_HazenWilliamsCDictionary[aintId];
            }
            else
            {
                return 0.0;
            }
        }
        /// <summary>
        /// Clears the Physical_HazenWilliamsC dictionary.
        /// </summary>
        public void Physical_HazenWilliamsCDispose()
        {
            // Releases only the Hazen-Williams cache; the other four attributes keep their loaded
            // dictionaries.
            this.m_dictionaryPhysical_HazenWilliamsC = null;
        }

        /// <summary>
        /// Gets the Kutter's 'n' for the given id.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double</returns>
        public double Physical_KuttersN(int aintId)
        {
            if ((this.Physical_KuttersNDictionary.Contains(aintId)) && (Physical_KuttersNDictionary[aintId] != null))
            {
                return (double)Physical_KuttersNDictionary[aintId];
            }
            else
            { 
                return 0.0; 
            }
        }
        /// <summary>
        /// Clears the Physical_KuttersN dictionary.
        /// </summary>
        public void Physical_KuttersNDispose()
        {
            this.m_dictionaryPhysical_KuttersN = null;
        }

        /// <summary>
        /// Gets the ManningsN for the given id.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double </returns>
        public double Physical_ManningsN(int aintId)
        {
            // Manning's n lookups follow the same present-and-non-null rule, and 0.0 comes back
            // otherwise, which is also what an explicitly stored zero looks like.
            if ((this.Physical_ManningsNDictionary.Contains(aintId)) && (Physical_ManningsNDictionary[aintId] != null))
            {
                return (double)Physical_ManningsNDictionary[aintId];
            }
            else
            { 
                return 0.0; 
            }
        }
        /// <summary>
        /// Clears the Physical_ManningsN dictionary.
        /// </summary>
        public void Physical_ManningsNDispose()
        {
            this.m_dictionaryPhysical_ManningsN = null;
        }

        /// <summary>
        /// Gets the material for the given id.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>string </returns>
        public string Physical_Material(int aintId)
        {
            // Material falls back to string.Empty rather than null, so callers can compare or
            // print the result without a null check.
            if ((this.Physical_MaterialDictionary.Contains(aintId)) && (Physical_MaterialDictionary[aintId] != null))
            {
                return (string)Physical_MaterialDictionary[aintId];
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Clears the Physical_Material dictionary.
        /// </summary>
        public void Physical_MaterialDispose()
        {
            this.m_dictionaryPhysical_Material = null;
        }

        /// <summary>
        /// Gets the Darcy-Weisbach 'e' for the given id.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>double </returns>
        public double Physical_DarcyWeisbachE(int aintId)
        {
            if ((this.Physical_DarcyWeisbachEDictionary.Contains(aintId)) && (Physical_DarcyWeisbachEDictionary[aintId] != null))
            {
                return (double)Physical_DarcyWeisbachEDictionary[aintId];
            }
            else
            {
                return 0.0;
            }
        }
        /// <summary>
        /// Clears the Physical_DarcyWeisbachE dictionary.
        /// </summary>
        public void Physical_DarcyWeisbachEDispose()
        {
            this.m_dictionaryPhysical_DarcyWeisbachE = null;
        }

        /// <summary>
        /// Clears all five caches in one step, the same as calling each per-attribute Dispose
        /// method, and then calls the base Dispose.
        /// </summary>
        public override void Dispose()
        {
            this.m_dictionaryPhysical_Material = null;
            this.m_dictionaryPhysical_KuttersN = null;
            this.m_dictionaryPhysical_HazenWilliamsC = null;
            this.m_dictionaryPhysical_DarcyWeisbachE = null;
            this.m_dictionaryPhysical_ManningsN = null;
            base.Dispose();
        }

		#region Private Dictionary Properties

        /// <summary>
        /// Lazy loader behind the Hazen-Williams getter: the null check means a released cache is
        /// fetched again rather than reused.
        /// </summary>
        private IDictionary Physical_HazenWilliamsCDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_HazenWilliamsC == null)
				{
					m_dictionaryPhysical_HazenWilliamsC = this.GetFieldValues("Physical_HazenWilliamsC");
				}

				return this.m_dictionaryPhysical_HazenWilliamsC;
			}
		}
        private IDictionary Physical_KuttersNDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_KuttersN == null)
				{
					m_dictionaryPhysical_KuttersN = this.GetFieldValues("Physical_KuttersN");
				}

				return this.m_dictionaryPhysical_KuttersN;
			}	
		}
        private IDictionary Physical_ManningsNDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_ManningsN == null)
				{
					m_dictionaryPhysical_ManningsN = this.GetFieldValues("Physical_ManningsN");
				}

				return this.m_dictionaryPhysical_ManningsN;
			}
		}
        private IDictionary Physical_MaterialDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_Material == null)
				{
					m_dictionaryPhysical_Material = this.GetFieldValues("Physical_Material");
				}

				return this.m_dictionaryPhysical_Material;
			}
		}
        private IDictionary Physical_DarcyWeisbachEDictionary
		{
			get
			{
				if (this.m_dictionaryPhysical_DarcyWeisbachE == null)
				{
					m_dictionaryPhysical_DarcyWeisbachE = this.GetFieldValues("Physical_DarcyWeisbachE");
				}

				return this.m_dictionaryPhysical_DarcyWeisbachE;
			}
		}
	
		#endregion Private Dictionary Properties
	}
}
