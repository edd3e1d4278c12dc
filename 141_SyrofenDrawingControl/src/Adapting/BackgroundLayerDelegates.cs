using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.Maps.Domain;

using Syrofen.Support.User;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control.Adapting
{
	/// <summary>
	/// Delegate definition for backgroundNode event
	/// </summary>
	public delegate void BackgroundNodeDelegate( BackgroundNodeEventArgs e );

	/// <summary>
	/// Delegate definition for BackgroundLayer Map Refresh
	/// </summary>
	public delegate void BackgroundLayerVirtualMapRefreshDelegate();

	/// <summary>
	/// Delegate definition for BackgroundLayer Map Reset
	/// </summary>
	public delegate void BackgroundLayerVirtualMapResetDelegate(IVirtualMaps virtualMap);

	/// <summary>
	/// Delegate definition for getting "Background Image"
	/// </summary>
	public delegate NetworkImage[] GetNetworkImagesCallback( SizeF sizeInInches, bool scaleToFit, bool keepImagesOpen, IProcessInProgressEx processInProgress );

}
