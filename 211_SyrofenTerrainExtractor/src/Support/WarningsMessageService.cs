using Syrofen.Domain.ModelingElement;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using ESRI.ArcGIS.Geodatabase;
using Bentley.Civil.MX.ModelFile._2._0;
using Bentley.Civil.MX.ModelFile._2._0.Snl_1_2_3;
using MXOMModelSchema = Bentley.Civil.MX.ModelFile._2._0.Om_0_1_2;
using MXOMModelSharedTypesSchema = Bentley.Civil.MX.ModelFile._2._0.Om_0_1_2.SharedTypes;
using Syrofen.Framework.Manager;

namespace Syrofen.TerrainExtractor.Support
{
}
