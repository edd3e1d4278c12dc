/*
 * Irregular channel: left and right bank stations, an IIrregularChannelCollection, a roughness
 * type with left and right Manning's n values, and an elevation-roughness curve.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelIrregular : IChannel
	{
		double LeftBankStation
		{
			get;
			set;
		}
		double RightBankStation
		{
			get;
			set;
		}
		IIrregularChannelCollection IrregularChannelCollection { get;}
		Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum RoughnessType
		{
			get;
			set;
		}
		double LeftManningsN
		{
			get;
			set;
		}
		double RightManningsN
		{
			get;
			set;
		}
		IList<IElevationRoughness> ElevationRoughnessCurve
		{
			get;
		}
	}
}
