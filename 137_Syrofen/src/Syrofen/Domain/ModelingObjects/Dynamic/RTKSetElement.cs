/*
 * Gives typed access to nine double-valued parameters of a support element, grouped as three sets
 * (ModInfiltration, RapidInflow, SlowInfiltration) of K, R and T values. RTKSetElement keeps only
 * its Id. Each property reads or writes through the matching field object owned by
 * RTKSetElementManager, so the values live in the manager's field store, keyed by element Id. The
 * manager looks each field up by name through SupportElementField the first time it is asked for,
 * then reuses it. It also offers bulk reads of one field for all elements via GetValues, and
 * creates elements through NewModelingElement, which binds each new element to that manager.
 */
using System.Collections;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Holds no values itself: two RTKSetElement instances with the same Id and manager read and
    /// write the same stored values.
    /// </summary>
    public class RTKSetElement : SupportElementBase
    {
        /// <summary>
        /// The manager passed here must be an RTKSetElementManager, because every property goes
        /// through the private RTKSetElementManager cast below.
        /// </summary>
        public RTKSetElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {

        }

        /// <summary>
        /// Each of the nine properties follows one pattern: the getter unboxes the value stored for
        /// this Id, so the stored value must be a boxed double, and the setter stores the new value
        /// under the same Id.
        /// </summary>
        public double RTKSet_ModInfiltrationK
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_ModInfiltrationKField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_ModInfiltrationKField.SetValue(Id, value);
            }
        }

        public double RTKSet_ModInfiltrationR
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_ModInfiltrationRField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_ModInfiltrationRField.SetValue(Id, value);
            }
        }

        public double RTKSet_ModInfiltrationT
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_ModInfiltrationTField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_ModInfiltrationTField.SetValue(Id, value);
            }
        }

        public double RTKSet_RapidInflowK
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_RapidInflowKField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_RapidInflowKField.SetValue(Id, value);
            }
        }

        public double RTKSet_RapidInflowR
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_RapidInflowRField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_RapidInflowRField.SetValue(Id, value);
            }
        }

        public double RTKSet_RapidInflowT
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_RapidInflowTField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_RapidInflowTField.SetValue(Id, value);
            }
        }

        public double RTKSet_SlowInfiltrationK
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_SlowInfiltrationKField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_SlowInfiltrationKField.SetValue(Id, value);
            }
        }

        public double RTKSet_SlowInfiltrationR
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_SlowInfiltrationRField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_SlowInfiltrationRField.SetValue(Id, value);
            }
        }

        public double RTKSet_SlowInfiltrationT
        {
            get
            {
                return (double)RTKSetElementManager.RTKSet_SlowInfiltrationTField.GetValue(Id);
            }
            set
            {
                RTKSetElementManager.RTKSet_SlowInfiltrationTField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Casts the base Manager on each access; this is the only link from the element to its
        /// field objects.
        /// </summary>
        private RTKSetElementManager RTKSetElementManager
        {
            get
            {
                return (RTKSetElementManager)Manager;
            }
        }
    }

	/// <summary>
	/// Owns the nine field objects that the RTKSetElement properties use, and creates the element
	/// instances.
	/// </summary>
	public class RTKSetElementManager : SupportElementManagerBase
	{
		public RTKSetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
			// AssignFields does nothing, so no field is looked up during construction; each one is
			// resolved on first use by the lazy getters below.
			AssignFields();
		}

		/// <summary>
		/// Bulk accessors: each returns the GetValues result of one field, covering every element
		/// at once instead of one GetValue call per Id. Each also triggers that field's lookup if
		/// it has not run yet.
		/// </summary>
		public IDictionary RTKSet_ModInfiltrationKs()
		{
			return RTKSet_ModInfiltrationKField.GetValues();
		}
		public IDictionary RTKSet_ModInfiltrationRs()
		{
			return RTKSet_ModInfiltrationRField.GetValues();
		}
		public IDictionary RTKSet_ModInfiltrationTs()
		{
			return RTKSet_ModInfiltrationTField.GetValues();
		}
		public IDictionary RTKSet_RapidInflowKs()
		{
			return RTKSet_RapidInflowKField.GetValues();
		}
		public IDictionary RTKSet_RapidInflowRs()
		{
			return RTKSet_RapidInflowRField.GetValues();
		}
		public IDictionary RTKSet_RapidInflowTs()
		{
			return RTKSet_RapidInflowTField.GetValues();
		}
		public IDictionary RTKSet_SlowInfiltrationKs()
		{
			return RTKSet_SlowInfiltrationKField.GetValues();
		}
		public IDictionary RTKSet_SlowInfiltrationRs()
		{
			return RTKSet_SlowInfiltrationRField.GetValues();
		}
		public IDictionary RTKSet_SlowInfiltrationTs()
		{
			return RTKSet_SlowInfiltrationTField.GetValues();
		}

		/// <summary>
		/// Cached field; null means not looked up yet. The getter calls SupportElementField with
		/// the field name only while this is null. The setter replaces the cache, so an assigned
		/// field redirects that property for every element, and assigning null makes the next get
		/// look the field up again.
		/// </summary>
		private IEditField rtkset_modinfiltrationkfield;
		public IEditField RTKSet_ModInfiltrationKField
		{
			get
			{
				if (rtkset_modinfiltrationkfield == null)
				{
					rtkset_modinfiltrationkfield = (IEditField)SupportElementField("RTKSet_ModInfiltrationK");
				}

				return rtkset_modinfiltrationkfield;
			}
			set
			{
				rtkset_modinfiltrationkfield = value;
			}
		}

		/// <summary>
		/// Same lazy lookup and cache as the K field above, here for the R value of the
		/// ModInfiltration set; the other seven fields repeat this pattern with their own names.
		/// </summary>
		private IEditField rtkset_modinfiltrationrfield;
		public IEditField RTKSet_ModInfiltrationRField
		{
			get
			{
				if (rtkset_modinfiltrationrfield == null)
				{
					rtkset_modinfiltrationrfield = (IEditField)SupportElementField("RTKSet_ModInfiltrationR");
				}

				return rtkset_modinfiltrationrfield;
			}
			set
			{
				rtkset_modinfiltrationrfield = value;
			}
		}

		private IEditField rtkset_modinfiltrationtfield;
		public IEditField RTKSet_ModInfiltrationTField
		{
			get
			{
				if (rtkset_modinfiltrationtfield == null)
				{
					rtkset_modinfiltrationtfield = (IEditField)SupportElementField("RTKSet_ModInfiltrationT");
				}

				return rtkset_modinfiltrationtfield;
			}
			set
			{
				rtkset_modinfiltrationtfield = value;
			}
		}

		private IEditField rtkset_rapidinflowkfield;
		public IEditField RTKSet_RapidInflowKField
		{
			get
			{
				if (rtkset_rapidinflowkfield == null)
				{
					rtkset_rapidinflowkfield = (IEditField)SupportElementField("RTKSet_RapidInflowK");
				}

				return rtkset_rapidinflowkfield;
			}
			set
			{
				rtkset_rapidinflowkfield = value;
			}
		}

		private IEditField rtkset_rapidinflowrfield;
		public IEditField RTKSet_RapidInflowRField
		{
			get
			{
				if (rtkset_rapidinflowrfield == null)
				{
					rtkset_rapidinflowrfield = (IEditField)SupportElementField("RTKSet_RapidInflowR");
				}

				return rtkset_rapidinflowrfield;
			}
			set
			{
				rtkset_rapidinflowrfield = value;
			}
		}

		private IEditField rtkset_rapidinflowtfield;
		public IEditField RTKSet_RapidInflowTField
		{
			get
			{
				if (rtkset_rapidinflowtfield == null)
				{
					rtkset_rapidinflowtfield = (IEditField)SupportElementField("RTKSet_RapidInflowT");
				}

				return rtkset_rapidinflowtfield;
			}
			set
			{
				rtkset_rapidinflowtfield = value;
			}
		}

		private IEditField rtkset_slowinfiltrationkfield;
		public IEditField RTKSet_SlowInfiltrationKField
		{
			get
			{
				if (rtkset_slowinfiltrationkfield == null)
				{
					rtkset_slowinfiltrationkfield = (IEditField)SupportElementField("RTKSet_SlowInfiltrationK");
				}

				return rtkset_slowinfiltrationkfield;
			}
			set
			{
				rtkset_slowinfiltrationkfield = value;
			}
		}

		private IEditField rtkset_slowinfiltrationrfield;
		public IEditField RTKSet_SlowInfiltrationRField
		{
			get
			{
				if (rtkset_slowinfiltrationrfield == null)
				{
					rtkset_slowinfiltrationrfield = (IEditField)SupportElementField("RTKSet_SlowInfiltrationR");
				}

				return rtkset_slowinfiltrationrfield;
			}
			set
			{
				rtkset_slowinfiltrationrfield = value;
			}
		}

		private IEditField rtkset_slowinfiltrationtfield;
		public IEditField RTKSet_SlowInfiltrationTField
		{
			get
			{
				if (rtkset_slowinfiltrationtfield == null)
				{
					rtkset_slowinfiltrationtfield = (IEditField)SupportElementField("RTKSet_SlowInfiltrationT");
				}

				return rtkset_slowinfiltrationtfield;
			}
			set
			{
				rtkset_slowinfiltrationtfield = value;
			}
		}

        /// <summary>
        /// Factory used by the base manager to wrap an id. Passing this manager and its data broker
        /// binds the new element to this manager, which the element's property cast depends on.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new RTKSetElement(aid, this, SupportElementManagerDataBroker);
        }
		/// <summary>
		/// Left empty: fields are bound lazily in their getters rather than here.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
