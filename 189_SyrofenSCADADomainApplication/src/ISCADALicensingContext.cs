using System;
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Domain.Application
{
	/// <summary>
	/// Required information for all calls into the SCADA domain.
	/// </summary>
	public interface ISCADALicensingContext
	{
		/// <summary>
		/// Every call into the SCADA domain needs these values from the host.
		/// </summary>
		String ContextSourceLabel { get;}
		String ApplicationDisplayVersion { get;}
		Int32 ParentWindowHandle { get;}
		/// <summary>
		/// Decides which SCADA features the caller may use.
		/// </summary>
		ILicensedFeatureSet LicensedFeatureSet { get;}

		Syrofen.Support.User.IMessageHandler MessageHandler
		{
			get;
		}
	}
}
