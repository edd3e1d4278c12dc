/*
 * Writes the pump block of a dynamic calculation input file. CreateInput walks the parser's pump
 * links, and WriteOnePumpCollection turns each link into one or more pumps. WriteOneSinglePump
 * then validates each pump and writes one data row followed by two curve rows. A negative link ID
 * stands for a pump station found in FileCreator.PumpStationList, while a non-negative one is a
 * single pump. Each written pump ID is appended to NetworkParser.PumpList in the same order as its
 * rows.
 */
using System;
using System.IO;

using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public class PumpInputCreator
        : InputCreatorBase
    {
        #region Constructors

        public PumpInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
            : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        { }

        #endregion //Constructors

        #region Methods

        public override void CreateInput()
        {
            int numberOfPumps = NetworkParser.NumberOfPumpLinks;

            if (numberOfPumps > 0)
            {
                // The column header is written once, and only when there is at least one pump
                // link, so a network without pumps adds nothing to the file.
                SW.WriteLine("Pump Data: From Br  From Sec  To Br  To Sec  Type  Points   Ini Set   Elev    On Elev   Off Elev");
            }

            for (int i = 0; i < numberOfPumps; i++)
            {
                IHPumpLink pumpLink = NetworkParser.GetPumpLink(i);
                WriteOnePumpCollection(pumpLink);
            }
        }

        private void WriteOnePumpCollection(IHPumpLink pumpLink)
        {
            int pumpLinkId = pumpLink.PumpLinkID;

            int fromBranch = pumpLink.UpStreamBranchNumber;
            int fromSection = pumpLink.UpStreamNodeUpSectionNumber;
            
            int toBranch = pumpLink.DownStreamBranchNumber;
            int toSection = pumpLink.DownStreamNodeUpSectionNumber;

            // A negative ID marks a pump station, and its absolute value is matched against each
            // station's first pump ID. For example, link ID -12 selects the station whose
            // PumpIds[0] is 12. Every pump in the station gets its own row with the link's from/to
            // branch and section, and the station's upstream node is used as the supplied node. If
            // no station matches, the link writes nothing and adds nothing to PumpList.
            if (pumpLinkId < 0)
            {
                PumpStation pumpStation = GetPumpStation(-pumpLinkId);
                if (pumpStation != null)
                {
                    for (int pumpIndex = 0; pumpIndex < pumpStation.PumpIds.Count; pumpIndex++)
                    {
                        int pumpId = (int)pumpStation.PumpIds[pumpIndex];
                        NetworkParser.PumpList.Add(pumpId);

                        // The Elev column is the invert elevation looked up by the pump ID through
                        // the directed node input.
                        double elevation = NetworkInput.BaseDirectedNodeInput().Physical_InvertElevation(pumpId);
                        int suppliedNodeId = pumpStation.PumpUpstreamNodeId;

                        WriteOneSinglePump(fromBranch, fromSection, toBranch, toSection, pumpId, elevation, suppliedNodeId);
                    }
                }
            }
            else
            {
                NetworkParser.PumpList.Add(pumpLinkId);

                double elevation = NetworkInput.BaseDirectedNodeInput().Physical_InvertElevation(pumpLinkId);
                // For a single pump, the supplied node is its suction node from PumpData.
                int suppliedNodeId = InputData.PumpData.GetPumpSuctionNodeId(pumpLinkId);

                WriteOneSinglePump(fromBranch, fromSection, toBranch, toSection, pumpLinkId, elevation, suppliedNodeId);
            }
        }

        private void WriteOneSinglePump(int fromBranch, int fromSection, int toBranch, int toSection, int pumpId, double elevation, int suppliedNodeId)
        {
            PumpDefinitionTypeEnum definitionType;
            PumpInitialSettingEnum initialSetting;
            double pumpOnElevation, pumpOffElevation;
            int pumpDefinitionId;

            // Reads the initial setting, the on/off elevations and the ID of the pump definition
            // that holds the curve.
            PumpData.GetSinglePumpData(pumpId, out initialSetting, out pumpOnElevation, out pumpOffElevation, out pumpDefinitionId);

            //Validate pump definition
            PumpValidation.ValidatePumpElevationsAndPumpDefinition(ScenarioId, NetworkInput, InputData, pumpId, "", pumpOnElevation, pumpOffElevation, suppliedNodeId, pumpDefinitionId, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);            

            double[] volumeDepthOrHead;
            double[] discharge;

            PumpDefinitionLibrary pumpDefinitionLibrary = new PumpDefinitionLibrary(NetworkInput.DomainDataSet);
            // The curve arrays come from the pump definition rather than the pump. The definition
            // type decides below whether the first array is offset.
            pumpDefinitionLibrary.GetPumpDefinitionData(pumpDefinitionId, out definitionType, out volumeDepthOrHead, out discharge);

            //Validate pump curve data
            PumpValidation.ValidatePumpCurveTypeAndSuppliedNodeType(ScenarioId, InputData, pumpId, "", definitionType, suppliedNodeId, FileCreator.UserNotificationList, true);
            PumpValidation.ValidatePumpCurve(ScenarioId, pumpId, "", definitionType, volumeDepthOrHead, discharge, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

            // Each pump row holds four location integers, the curve-type code, the point count and
            // the 0/1 initial setting, each right-aligned in 7 characters. The point count is
            // taken from the discharge array length. Elevation, on elevation and off elevation
            // follow in 9-character fields, and the last one ends the line.
            SW.Write(" {0, 7:G}", fromBranch);
            SW.Write(" {0, 7:G}", fromSection);
            SW.Write(" {0, 7:G}", toBranch);
            SW.Write(" {0, 7:G}", toSection);
            SW.Write(" {0, 7:G}", GetCurveType(definitionType));
            SW.Write(" {0, 7:G}", discharge.Length);
            SW.Write(" {0, 7:G}", GetInitialSetting(initialSetting));

            WriteDouble(" {0, 9:G}", elevation);

            WriteDouble(" {0, 9:G}", pumpOnElevation);
            WriteDoubleLine(" {0, 9:G}", pumpOffElevation);

            // The offset is applied after the data row is written and before the curve rows, so it
            // only affects the curve values.
            volumeDepthOrHead = GetVolumeDepthOrHeadCurve(definitionType, volumeDepthOrHead, suppliedNodeId);

            // The second row holds the depth, volume or head values and the third row holds the
            // discharge values; each row is closed by WriteLine.
            for (int i = 0; i < volumeDepthOrHead.Length; i++)
            {
                WriteDouble(" {0, 9:G}", volumeDepthOrHead[i]);
            }
            SW.WriteLine();

            for (int i = 0; i < discharge.Length; i++)
            {
                WriteDouble(" {0, 9:G}", discharge[i]);
            }
            SW.WriteLine();
        }

        /// <summary>
        /// Searches FileCreator.PumpStationList linearly and identifies a station by its first pump
        /// ID only. Returns null when no station matches.
        /// </summary>
        private PumpStation GetPumpStation(int pumpId)
        {
            for (int i = 0; i < FileCreator.PumpStationList.Count; i++)
            {
                PumpStation ps = (PumpStation)FileCreator.PumpStationList[i];

                if ((int)ps.PumpIds[0] == pumpId)
                    return ps;
            }

            return null;
        }

        /// <summary>
        /// Translates the definition type into the numeric code written in the Type column. Any
        /// type not listed throws NotSupportedException.
        /// </summary>
        private int GetCurveType(PumpDefinitionTypeEnum pumpCurveType)
        {
            switch (pumpCurveType)
            {
                case PumpDefinitionTypeEnum.DepthFlow:
                    return 1;
                case PumpDefinitionTypeEnum.VolumeFlow:
                    return 2;
                case PumpDefinitionTypeEnum.FlowHead:
                    return 4;
                case PumpDefinitionTypeEnum.FlowStatic:
                    return 3;
                default:
                    throw new NotSupportedException("Pump curve type not supported.");
            }
        }

        /// <summary>
        /// For VolumeFlow and FlowHead curves, adds the supplied node's invert to every value in
        /// place. For example, head values 1.0 and 2.5 with an invert of 100.0 become 101.0 and
        /// 102.5. DepthFlow and FlowStatic curves are returned unchanged.
        /// </summary>
        private double[] GetVolumeDepthOrHeadCurve(PumpDefinitionTypeEnum pumpCurveType, double[] volumeDepthOrHead, int suppliedNodeId)
        {
            // Need to add the supplied node invert to volume and head type to offset the curve to be absolute
            if (pumpCurveType == PumpDefinitionTypeEnum.VolumeFlow || pumpCurveType == PumpDefinitionTypeEnum.FlowHead)
            {
                double invert = InputData.GetNodeInvert(suppliedNodeId); // not base invert, we want the invert of a base or salient

                for (int i = 0; i < volumeDepthOrHead.Length; i++)
                    volumeDepthOrHead[i] += invert;
            }

            return volumeDepthOrHead;
        }

        /// <summary>
        /// PumpInitialOnType maps to 0, and every other setting maps to 1.
        /// </summary>
        private int GetInitialSetting(PumpInitialSettingEnum initialSetting)
        {
            if (initialSetting == PumpInitialSettingEnum.PumpInitialOnType)
                return 0;
            else
                return 1;
        }

        #region Properties

        private PumpData PumpData
        {
            get { return InputData.PumpData; }
        }

        /// <summary>
        /// Reports PumpData's total pump count. CreateInput instead loops over
        /// NetworkParser.NumberOfPumpLinks, where one station link can yield several rows.
        /// </summary>
        public int NumberOfPumps
        {
            get { return InputData.PumpData.GetTotalNumberOfPumps(); }
        }
        #endregion //Properties

        #region Disposal

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion //Disposal

        #endregion //Methods
    }
}
