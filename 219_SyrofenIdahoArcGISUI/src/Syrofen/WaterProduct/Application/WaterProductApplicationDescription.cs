// The water product's application description (namespace Syrofen.WaterProduct.Application), as the
// plug-in's database import command reads it from the core's application model: its lead file extension and
// application name, which the framework's description gives.
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.WaterProduct.Application
{
	public abstract class WaterProductApplicationDescription : ApplicationDescriptionBase
	{
		protected WaterProductApplicationDescription(HmiProductBeta product, string name, Version version, string platformVersion, string copyrightYears)
			: base(product, name, version, platformVersion, copyrightYears)
		{
		}
	}
}
