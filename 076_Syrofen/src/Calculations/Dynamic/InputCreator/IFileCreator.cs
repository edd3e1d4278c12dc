/*
 * Declares the contract for producing a dynamic-engine input file. GetNetworkParser builds a
 * network parser from the network, support, runner and option inputs, hands it back through the
 * out parameter and returns the parsing result; CreateInputFile builds the file and reports
 * status.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Domain.ModelingObjects;
using Syrofen.DWNetworkParserBuilder;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public interface IFileCreator  
    {
        ParsingResultTypeEnum GetNetworkParser(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, out IHFLDNetworkParser networkParser);
        StatusManager CreateInputFile();
    }
}
