/*
 * Loads a storm-sewer catchment as a subarea node whose data form depends on the catchment's
 * runoff method and, for unit hydrographs, on the unit hydrograph method. ReadHeaders uses that
 * form only to fetch the matching loader from the factory, and returns that loader's headers.
 * ReadDataImpl stores a header of the same form on the node for later reading. Runoff methods
 * without a case, such as a user-defined hydrograph or no runoff method, give no headers and a
 * node with no subarea header.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using System.Collections.Generic;

namespace Syrofen.Calculations.HandH.Loading.Network.Nodes
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
    public class StormSewerSubareaNodeDataLoader : SubareaNodeDataLoader
    {
        public StormSewerSubareaNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, Syrofen.Calculations.HHSolver.Domain.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        {

        }

        /// <summary>
        /// The header built in the switch is never returned itself. It only selects the loader, so
        /// the result is whatever that loader reports, or an empty list for an unlisted runoff
        /// method.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            List<IDataHeader> headers = new List<IDataHeader>();
            RunoffMethodTypeEnum runOffMethod = (RunoffMethodTypeEnum)EngineInput.GetDomainElementValue("Hydrologic", "Catchment", "RunoffMethodType", ID);

            // Every header here uses the node category as start and this fixed code as stop, and
            // ReadDataImpl uses the same code, so the two stay in step.
            int stop = 6;
            int start = ElementCategory.Node;

            IDataHeader subareaHeader = null;

            // The read types are the catchment forms the storm-sewer loader factory gives each runoff
            // method's loader (the unit hydrograph catchment, RTK, EPA SWMM, ILSAX, modified rational
            // and time-area loaders), as 087's subarea loader reads a unit hydrograph catchment.
            switch (runOffMethod)
            {
                case RunoffMethodTypeEnum.Unit_Hydrograph:
                    subareaHeader = new DataHeader(DataType.FRMHYDSCS0, start, stop, OwnerID, ID, Label, string.Empty);

                    UnitHydrographMethodTypeEnum unitHydrographMethodType = (UnitHydrographMethodTypeEnum) GetDomainElementValue("Catchment", "Hydrologic", "UnitHydrographMethodType", ID);

                    // RTK replaces the unit hydrograph catchment header with the RTK catchment one; any
                    // other unit hydrograph method keeps the unit hydrograph catchment header.
                    switch (unitHydrographMethodType)
                    {
                        case UnitHydrographMethodTypeEnum.RTK:
                            subareaHeader = new DataHeader(DataType.FRMHYDRTK, start, stop, OwnerID, ID, Label, string.Empty);
                            break;
                    }
                    break;
                case RunoffMethodTypeEnum.SWMM_EPA:
                    subareaHeader = new DataHeader(DataType.FRMHYDEPA, start, stop, OwnerID, ID, Label, string.Empty);
                    break;
                case RunoffMethodTypeEnum.ILSAX:
                    subareaHeader = new DataHeader(DataType.FRMHYDILSAX, start, stop, OwnerID, ID, Label, string.Empty);
                    break;
                case RunoffMethodTypeEnum.ModifiedRational:
                case RunoffMethodTypeEnum.Rational:
                    // Rational and modified rational catchments read the same form.
                    subareaHeader = new DataHeader(DataType.FRMRATNETMOD, start, stop, OwnerID, ID, Label, string.Empty);
                    break;
                case RunoffMethodTypeEnum.Time_Area_Method:
                    subareaHeader = new DataHeader(DataType.FRMHYDTIMEAREA, start, stop, OwnerID, ID, Label, string.Empty);
                    break;
            }

            if (subareaHeader != null)
            {
                // The factory result is cast to IDataInput, so the loader registered for this form
                // must implement it, or the cast throws InvalidCastException.
                var reader = DataReader.GetDataLoader(subareaHeader);
                headers.AddRange(((IDataInput)reader).ReadHeaders());
            }

            return headers;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            var node = new SubareaNode(OwnerID, ID);

            RunoffMethodTypeEnum runOffMethod = (RunoffMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "RunoffMethodType", OwnerID);
            IDataHeader subareaHeader = null;
            // Starts at the enum's default value, which an unlisted runoff method leaves
            // unchanged.
            DataType readType = new DataType();

            switch (runOffMethod)
            {
                case RunoffMethodTypeEnum.Unit_Hydrograph:
                    readType = DataType.FRMHYDSCS0;
                    // RTK reads the RTK catchment form, as ReadHeaders does.
                    if ((UnitHydrographMethodTypeEnum)GetDomainElementValue("Catchment", "Hydrologic", "UnitHydrographMethodType", OwnerID) == UnitHydrographMethodTypeEnum.RTK)
                        readType = DataType.FRMHYDRTK;
                    break;
                case RunoffMethodTypeEnum.SWMM_EPA:
                    readType = DataType.FRMHYDEPA;
                    break;
                case RunoffMethodTypeEnum.ILSAX:
                    readType = DataType.FRMHYDILSAX;
                    break;
                case RunoffMethodTypeEnum.ModifiedRational:
                case RunoffMethodTypeEnum.Rational:
                    readType = DataType.FRMRATNETMOD;
                    break;
                case RunoffMethodTypeEnum.Time_Area_Method:
                    readType = DataType.FRMHYDTIMEAREA;
                    break;
            }

            // A header is stored only when a read type other than FRMNONE was chosen; otherwise
            // Subarea is set to null.
            if (readType != DataType.FRMNONE)
            {
                subareaHeader = new DataHeader(readType, ElementCategory.Node, 6, OwnerID, ID, Label, string.Empty);
            }

            // The node keeps only the header; the subarea's own data is not read here.
            node.Subarea = subareaHeader;
            return node;
        }
    }
}
