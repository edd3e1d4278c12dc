/*
 * Per-element view of a pressure junction: each property reads or writes one value for this
 * element's Id through a field object held by its PressureJunctionElementManager, so the element
 * itself keeps nothing but the id. Getters cast the stored value directly to bool, double or the
 * list-manager type, so the field must hold a value of that type. X and Y share one point geometry
 * field.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    using System.Data;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;

    public class PressureJunctionElement : DomainElementBase
    {
        #region Constructor

        public PressureJunctionElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        }

        #endregion

        #region Element Fields

        public bool HmiActiveTopologyIsActive
        {
            get { return (bool)(PressureJunctionElementManager.HmiActiveTopologyIsActiveField.GetValue(Id));}
            set { PressureJunctionElementManager.HmiActiveTopologyIsActiveField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager InflowList
        {
            get { return (ICollectionFieldListManager)(PressureJunctionElementManager.InflowListField.GetValue(Id));}
            set { PressureJunctionElementManager.InflowListField.SetValue(Id, value); }
        }

        public double Physical_PressureJunctionElevation
        {
            get { return (double)(PressureJunctionElementManager.Physical_PressureJunctionElevationField.GetValue(Id));}
            set { PressureJunctionElementManager.Physical_PressureJunctionElevationField.SetValue(Id, value); }
        }

        public ICollectionFieldListManager SanitaryLoads
        {
            get { return (ICollectionFieldListManager)(PressureJunctionElementManager.SanitaryLoadsField.GetValue(Id));}
            set { PressureJunctionElementManager.SanitaryLoadsField.SetValue(Id, value); }
        }

        public double Physical_GroundElevation
        {
            get { return (double)(PressureJunctionElementManager.Physical_GroundElevationField.GetValue(Id));}
            set { PressureJunctionElementManager.Physical_GroundElevationField.SetValue(Id, value); }
        }

        #endregion

        public double X
        {
            get
            {
                return PressureJunctionElementManager.GeometryField.GetPoint(Id).X;
            }
            set
            {
                // Rebuilds the point from the new X and the current Y, so the other coordinate is
                // kept: with the point at (3, 4), setting X to 10 stores (10, 4).
                PressureJunctionElementManager.GeometryField.SetPoint(Id, new GeometryPoint(value, this.Y));
            }
        }

        public double Y
        {
            get
            {
                return PressureJunctionElementManager.GeometryField.GetPoint(Id).Y;
            }
            set
            {
                // Mirror of the X setter: the current X is read first, so setting Y to 7 on (3, 4)
                // stores (3, 7).
                PressureJunctionElementManager.GeometryField.SetPoint(Id, new GeometryPoint(this.X, value));
            }
        }

        private PressureJunctionElementManager PressureJunctionElementManager
        {
            get
            {
                // Manager is cast on each call; the cast holds for elements built by
                // PressureJunctionElementManager.NewModelingElement, which passes itself as the
                // manager.
                return (PressureJunctionElementManager)Manager;
            }
        }
    }
}
