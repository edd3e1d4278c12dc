/*
 * Manages the junction elements of a domain data set and gives typed access to six fire-flow
 * fields. Each field object is looked up by name within the "FireFlow" group through the inherited
 * DomainElementField, cast to IEditField and cached on first use. The plural methods then hand
 * back all of a field's values through GetValues. The manager also builds the element object for a
 * given ID, and it picks a dedicated list manager for unit demand load collections while passing
 * every other field type to the base class.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Builds on DomainElementManagerBase, which supplies the DomainElementField lookup,
    /// DomainDataSet and DomainElementManagerDataBroker used below.
    /// </summary>
    public class IdahoJunctionElementManager : DomainElementManagerBase
    {
        /// <summary>
        /// Cached field objects stay null until the matching property getter first resolves them.
        /// </summary>
        private IEditField fireflow_fireflowupperlimitfield;
        private IEditField fireflow_haslocalfireflowconstraintsfield;
        private IEditField fireflow_minimumsystempressurefield;
        private IEditField fireflow_minimumzonepressurefield;
        private IEditField fireflow_neededfireflowfield;
        private IEditField fireflow_residualpressurefield;

        /// <summary>
        /// The field caches are not filled here; each one is resolved on first access through its
        /// property.
        /// </summary>
        public IdahoJunctionElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        /// <summary>
        /// Reads through the property, not the backing field, so the first call triggers the name
        /// lookup. The explicit IEditField cast there throws InvalidCastException if the looked-up
        /// field is of another kind.
        /// </summary>
        public IDictionary FireFlow_FireFlowUpperLimits()
        {
            return FireFlow_FireFlowUpperLimitField.GetValues();
        }

        public IDictionary FireFlow_HasLocalFireFlowConstraintss()
        {
            return FireFlow_HasLocalFireFlowConstraintsField.GetValues();
        }

        public IDictionary FireFlow_MinimumSystemPressures()
        {
            return FireFlow_MinimumSystemPressureField.GetValues();
        }

        public IDictionary FireFlow_MinimumZonePressures()
        {
            return FireFlow_MinimumZonePressureField.GetValues();
        }

        public IDictionary FireFlow_NeededFireFlows()
        {
            return FireFlow_NeededFireFlowField.GetValues();
        }

        public IDictionary FireFlow_ResidualPressures()
        {
            return FireFlow_ResidualPressureField.GetValues();
        }

        /// <summary>
        /// The lookup goes by text, so the field name and the "FireFlow" group string must match
        /// the data set's field definitions. The five properties below follow the same pattern with
        /// their own names.
        /// </summary>
        public IEditField FireFlow_FireFlowUpperLimitField
        {
            get
            {
                if (fireflow_fireflowupperlimitfield == null)
                {
                    fireflow_fireflowupperlimitfield = (IEditField)DomainElementField("FireFlow_FireFlowUpperLimit", "FireFlow");
                }
                return fireflow_fireflowupperlimitfield;
            }
            // Assigning a field object replaces the cached one for every later call. Assigning
            // null makes the next get look the field up again.
            set
            {
                fireflow_fireflowupperlimitfield = value;
            }
        }

        public IEditField FireFlow_HasLocalFireFlowConstraintsField
        {
            get
            {
                if (fireflow_haslocalfireflowconstraintsfield == null)
                {
                    fireflow_haslocalfireflowconstraintsfield = (IEditField)DomainElementField("FireFlow_HasLocalFireFlowConstraints", "FireFlow");
                }
                return fireflow_haslocalfireflowconstraintsfield;
            }
            set
            {
                fireflow_haslocalfireflowconstraintsfield = value;
            }
        }

        public IEditField FireFlow_MinimumSystemPressureField
        {
            get
            {
                if (fireflow_minimumsystempressurefield == null)
                {
                    fireflow_minimumsystempressurefield = (IEditField)DomainElementField("FireFlow_MinimumSystemPressure", "FireFlow");
                }
                return fireflow_minimumsystempressurefield;
            }
            set
            {
                fireflow_minimumsystempressurefield = value;
            }
        }

        public IEditField FireFlow_MinimumZonePressureField
        {
            get
            {
                if (fireflow_minimumzonepressurefield == null)
                {
                    fireflow_minimumzonepressurefield = (IEditField)DomainElementField("FireFlow_MinimumZonePressure", "FireFlow");
                }
                return fireflow_minimumzonepressurefield;
            }
            set
            {
                fireflow_minimumzonepressurefield = value;
            }
        }

        public IEditField FireFlow_NeededFireFlowField
        {
            get
            {
                if (fireflow_neededfireflowfield == null)
                {
                    fireflow_neededfireflowfield = (IEditField)DomainElementField("FireFlow_NeededFireFlow", "FireFlow");
                }
                return fireflow_neededfireflowfield;
            }
            set
            {
                fireflow_neededfireflowfield = value;
            }
        }

        public IEditField FireFlow_ResidualPressureField
        {
            get
            {
                if (fireflow_residualpressurefield == null)
                {
                    fireflow_residualpressurefield = (IEditField)DomainElementField("FireFlow_ResidualPressure", "FireFlow");
                }
                return fireflow_residualpressurefield;
            }
            set
            {
                fireflow_residualpressurefield = value;
            }
        }


        /// <summary>
        /// Factory override: every element this manager builds for an ID is an IdahoJunctionElement
        /// tied to this manager and its data broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoJunctionElement(aid, this, DomainElementManagerDataBroker);
        }

        protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
        {
            // The match is an exact, case-sensitive comparison on the field type name, so any
            // other name falls through to the base class.
            if (fieldType.Name == "UnitDemandLoadCollection")
            {
                // The list manager also receives the field type of the ElementID modeling field,
                // looked up for ModelingElementType.All with index 0. The IDomainField cast throws
                // if that lookup yields another kind of field.
                return new UnitDemandCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker);
            }
            return base.NewCrossElementFieldListManager(fieldType, broker);
        }

        /// <summary>
        /// Runs once, from the constructor; the fire-flow fields themselves are filled lazily by
        /// their properties.
        /// </summary>
        private void AssignFields()
        {
        }
    }
}
