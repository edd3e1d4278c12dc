namespace Syrofen.Calculations.Dynamic.InputCreator
{
    using System;
    using Syrofen.Calculations.Dynamic;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.ModelingObjects.Water;
    using Syrofen.LicensingFacade;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Class for Manning Number Input Creator
    /// </summary>
    public class ManningNumberInputCreator : ManningNumberInputCreatorBase
    {
        #region Fields (1)

        /// <summary>
        /// This is a fixed Manning value for nodes.
        /// </summary>
        private const double NodeManningNumber = 0.01;

        #endregion Fields 

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the ManningNumberInputCreator class.
        /// </summary>
        /// <param name="fileCreator">file creator</param>
        /// <param name="inputData">input data</param>
        /// <param name="networkInput">domain network element input</param>
        /// <param name="supportInput">support element input</param>
        /// <param name="scenarioId">scenario id</param>
        /// <param name="sw">stream writer</param>
        /// <param name="networkParser">network parser</param>
        /// <param name="license">the license</param>
        public ManningNumberInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, System.IO.StreamWriter sw, Syrofen.Calculations.Dynamic.IHFLDNetworkParser networkParser, License license)
          : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        {
        }

        #endregion Constructors 

        #region Methods (1)

        // Protected Methods
        /// <summary>
        /// Write Manning Type Or Data For Conduit or Channel link
        /// </summary>
        /// <param name="upStreamNodeId">UpStreamNodeId</param>
        /// <param name="linkId">Conduit or Canal Id</param>
        /// <param name="downStreamNodeId">DownStreamNodeId</param>
        /// <param name="onlyWriteType">OnlyWriteType</param>
        /// <returns>section number</returns>
        protected override int WriteLinkManningTypeOrData(int upStreamNodeId, int linkId, int downStreamNodeId, bool onlyWriteType)
        {
            // Only conduits and channels get a Manning entry; the result is the section number the
            // link writer returns.
            switch (InputData.GetDomainElementType(linkId))
            {
                case DomainElementType.ConduitElementManager:
                    return WriteConduitManningTypeOrData(linkId, onlyWriteType);

                case DomainElementType.ChannelElementManager:
                    return WriteChannelManningTypeOrData(upStreamNodeId, linkId, downStreamNodeId,onlyWriteType);
            }

            // Any other link type stops input creation with a localized error and is not skipped.
            throw new Exception(Syrofen.Support.Support.TextManager.Current["hcdi.error.TheLinkTypeIsNotAConduitTypeOrChannelType"]);
        }

        #endregion Methods 
    }
}
