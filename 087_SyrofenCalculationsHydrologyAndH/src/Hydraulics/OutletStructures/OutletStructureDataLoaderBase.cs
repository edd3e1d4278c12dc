using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using HDM = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// Base class for the OutletStructure data loader classes.  OutletStructure data loaders are
    /// called from CompositeOutletStructureDataLoader.  OutletStructure data loaders are the 
    /// lowest level objects in the heirarchy handling structure input population for an
    /// hydraulic element which utilizes an OutletStructure.
    /// </summary>
    /// <seealso cref="CompositeOutletStructureDataLoader"/>
    public abstract class OutletStructureDataLoaderBase : HHDomainElementLoaderBase
    {
        #region Constants

        /// <summary>
        /// Reserved outlet IDs. They are compared without regard to case, so "hw" and "Headwater"
        /// are rejected too.
        /// </summary>
        protected const string HEADWATER_SHORT = "HW";
        protected const string HEADWATER_LONG = "headwater";
        protected const string TAILWATER_SHORT = "TW";
        protected const string TAILWATER_LONG = "tailwater";
        /// <summary>
        /// Orifice and rating-table structures carry their own IDs and must not take a name from
        /// this list.
        /// </summary>
        protected const int SIGNIFICANTDIGITS = 4;

        #endregion

        /// <summary>
        /// Validates the state of the outlet structure data.  To be specialized by concrete classes.
        /// </summary>
        /// <param name="outletStructure">the data to validate</param>
        protected abstract void ValidateStructure(IOutletStructure outletStructure);

        /// <summary>
        /// Instantiates a new type-specific outlet structure.
        /// </summary>
        /// <returns>a new type-specific outlet structure</returns>
        protected abstract IOutletStructure NewOutletStructure();

        #region Constructor

        /// <summary>
        /// Instantiate an OutletStructureDataLoaderBase
        /// </summary>
        /// <param name="ownerId">the Id of the ModelingLinkElement which owns this OutletStructure</param>
        /// <param name="id">The Id of the OutletStructure element</param>
        /// <param name="dataReader">the data loader factory which created this data loader</param>
        /// <param name="domainDataSet">the dataset owning this OutletStructure and ModelingLinkElement</param>
        /// <param name="engineInput">the support element container of input data for the Numerical Method element</param>
        /// <param name="tag">The tag of the OutletStructure element, which is its index within its owner's collection</param>
        /// <param name="cos">the collection of OutletStructures of which this element is a member</param>
        public OutletStructureDataLoaderBase(int ownerId, int id, int tag, IDataLoaderFactory dataReader, Syrofen.Domain.IDomainDataSet domainDataSet, INumericalEngineInput engineInput, HDM.ICompositeOutletStructure cos, HDM.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
            this.CompositeOutletStructure = cos;
            this.DataReader = dataReader;
            this.Tag = tag;
        }

        #endregion

        #region Properties

        protected int Tag { get; private set; }
        protected HDM.ICompositeOutletStructure CompositeOutletStructure { get; private set; }
        protected IDataLoaderFactory DataReader { get; private set; }
        /// <summary>
        /// Created on first access by the concrete loader, so each loader owns exactly one
        /// structure instance.
        /// </summary>
        protected IOutletStructure OutletStructure
        {
            get
            {
                if (Element == null)
                {
                    SetElement(NewOutletStructure());
                }
                return Element as HHSolver.Domain.IOutletStructure;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a notification message to the error or warning collection of this data loader
        /// to be displayed when the calculation engine runs.  Since the OutletStructureDataLoaderBase
        /// has no particular knowledge of what owns an instance, this method will call the appropriate
        /// method based on the level parameter provided.
        /// </summary>
        /// <param name="level">the level at which this message appears</param>
        /// <param name="messageKey">the message to be used for user display</param>
        /// <param name="parameters">the set of parameters used to display the message</param>
        /// <param name="workingUnits">the set of units which the parameters are displayed in for this user notification</param>
        /// <param name="formatters">the format strings used to display the values</param>
        protected void AddOutletStructureUserNotification(NotificationLevel level, string messageKey, object[] parameters, Unit[] workingUnits, string[] formatters)
        {
            // Only the Fatal and Warning levels are recorded; any other level is silently dropped.
            if (level == NotificationLevel.Error)
            {
                FatalErrorMessages.Add(new CalculationUserNotification(2, level, messageKey, "PreCalculationSource", this.OwnerID, string.Empty,
                                                                       DomainDataSet.ScenarioManager.ActiveScenarioID, parameters, workingUnits, formatters, -1));
            }
            else if (level == NotificationLevel.Warning)
            {
                WarningMessages.Add(new CalculationUserNotification(2, level, messageKey, "PreCalculationSource", this.OwnerID, string.Empty,
                                                                    DomainDataSet.ScenarioManager.ActiveScenarioID, parameters, workingUnits, formatters, -1));
            }

        }

        #endregion

        #region DataLoaderBase members

        /// <summary>
        /// Reads the data first and then checks it; the validation calls inside ReadDataImpl are
        /// skipped when IsValidating is set.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            Syrofen.Domain.ICollectionFieldListManager ownerCFL = this.EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as Domain.ICollectionFieldListManager;
            var os = ReadData() as HHSolver.Domain.IOutletStructure;

            ValidateStructure(os);
            ValidateOutletStructureIDs(os, ownerCFL);
        }

        /// <summary>
        /// An empty ID is fatal, and so is any of the four reserved headwater or tailwater names.
        /// The downstream ID is then checked in every case.
        /// </summary>
        protected virtual void ValidateOutletStructureIDs(IOutletStructure outletStructure, ICollectionFieldListManager cflm)
        {
            // null ID check.
            if (string.IsNullOrEmpty(outletStructure.OutletID))
            {
                AddOutletStructureUserNotification(NotificationLevel.Error, "OutletStructureIDInvalid",
                                                   new object[] { }, new Unit[] { }, new string[] { });
            }

            else if (outletStructure.OutletID.ToUpperInvariant() == HEADWATER_SHORT.ToUpperInvariant()
                  || outletStructure.OutletID.ToUpperInvariant() == TAILWATER_SHORT.ToUpperInvariant()
                  || outletStructure.OutletID.ToUpperInvariant() == HEADWATER_LONG.ToUpperInvariant()
                  || outletStructure.OutletID.ToUpperInvariant() == TAILWATER_LONG.ToUpperInvariant())
            {
                AddOutletStructureUserNotification(NotificationLevel.Error, "OutletStructureIDInvalid",
                                                   new object[] { }, new Unit[] { }, new string[] { });
            }
            ValidateDownstreamOutletID(outletStructure, cflm);
        }

        /// <summary>
        /// An empty downstream ID, or a tailwater name, needs no lookup. Any other value must match
        /// the OutletID of some row in the owner's list, or the result is fatal.
        /// </summary>
        protected virtual void ValidateDownstreamOutletID(IOutletStructure outletStructure, ICollectionFieldListManager cflm)
        {
            if (!string.IsNullOrEmpty(outletStructure.DownstreamOutletID) &&
                outletStructure.DownstreamOutletID.ToUpperInvariant() != TAILWATER_SHORT.ToUpperInvariant() &&
                outletStructure.DownstreamOutletID.ToUpperInvariant() != TAILWATER_LONG.ToUpperInvariant())
            {
                var outletIDField = cflm.Field("OutletStructureList_OutletID");
                var filter = new Syrofen.Support.Support.FilterContextCollection();
                filter.Add(outletIDField, ComparisonOperator.Equals, outletStructure.DownstreamOutletID);
                // this method should never be executed when accepting and continuing with a
                // failed validation; however, to be safe, we should set the return type 
                // properly so we don't blow out of the method with a cast exception
                if (((HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(new SortContextCollection(), filter)).Count == 0)
                {
                    AddOutletStructureUserNotification(NotificationLevel.Error, "OutletStructureDownstreamIDInvalid",
                                                   new object[] { }, new Unit[] { }, new string[] { });

                }
            }
        }

        #endregion

        #region streamlining methods
        /// <summary>
        /// SpotElevations[0] holds a count, and entries 1 to count are elevations. For example, {2,
        /// 98.5, 101} with a Minimum of 99 gives 98.5.
        /// </summary>
        protected double GetMinimumHW()
        {
            double minHW = this.CompositeOutletStructure.Headwater.Minimum;
            // A count of zero or less leaves only the headwater minimum.
            int count = (int)this.CompositeOutletStructure.Headwater.SpotElevations[0];
            if (count > 0)
            {
                for (int i = 1; i <= count; i++)
                {
                    minHW = Math.Min(minHW, this.CompositeOutletStructure.Headwater.SpotElevations[i]);
                }
            }
            return minHW;
        }

        /// <summary>
        /// This mirrors GetMinimumHW. For example, {2, 98.5, 101} with a Maximum of 100 gives 101.
        /// </summary>
        protected double GetMaximumHW()
        {
            double maxHW = this.CompositeOutletStructure.Headwater.Maximum;
            int count = (int)this.CompositeOutletStructure.Headwater.SpotElevations[0];
            if (count > 0)
            {
                for (int i = 1; i <= count; i++)
                {
                    maxHW = Math.Max(maxHW, this.CompositeOutletStructure.Headwater.SpotElevations[i]);
                }
            }
            return maxHW;
        }

        /// <summary>
        /// The casts assume the structure derives from OutletStructureBase. Null IDs are passed
        /// through and are reported later by the ID checks.
        /// </summary>
        protected virtual void SetStructureIDs(ICollectionFieldListManager cflm, IOutletStructure outletStructure)
        {
            string outletID = (string)GetFieldValue(cflm, "OutletStructureList_OutletID", this.ID);
            string downstreamOutletID = (string)GetFieldValue(cflm, "OutletStructureList_DownstreamOutletID", this.ID);
            (outletStructure as OutletStructureBase).OutletID = outletID;
            (outletStructure as OutletStructureBase).DownstreamOutletID = downstreamOutletID;
        }

        protected object GetFieldValue(ICollectionFieldListManager cflm, string fieldName, int rowID)
        {
            return cflm.Field(fieldName).GetValue(rowID);
        }

        protected int GetReferencedFieldvalue(ICollectionFieldListManager cflm, string fieldName, int rowID)
        {
            Syrofen.Support.Support.IEditField fieldValue = cflm.Field(fieldName) as IEditField;
            ReferenceField referenceField = new ReferenceField(fieldValue);
            return (int)referenceField.GetValue(rowID);
        }

        /// <summary>
        /// Setting WorkingUnitIndex changes the shared field's unit for every later read; it is not
        /// scoped to this call.
        /// </summary>
        protected double GetFieldValue(ICollectionFieldListManager cflm, string fieldName, int rowID, UnitConversionManager.UnitIndex unit)
        {
            var unitField = cflm.Field(fieldName) as IUnitizedField;
            unitField.WorkingUnitIndex = unit;
            return unitField.GetDoubleValue(rowID);
        }

        /// <summary>
        /// Sets the value only once. A value that is already set is never replaced, and null is
        /// ignored.
        /// </summary>
        protected void SetCompositeOutletStructure(HDM.ICompositeOutletStructure cos)
        {
            if (this.CompositeOutletStructure == null && cos != null)
            {
                this.CompositeOutletStructure = cos;
            }
        }


        #endregion
    }
}
