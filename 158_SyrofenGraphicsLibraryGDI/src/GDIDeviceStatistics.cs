using System;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// Gather system-level information, such as the vendor and renderer of
	/// the graphics system.
	/// </summary>
	internal sealed class GDIDeviceStatistics :  Syrofen.GraphicsLibrary.Support.IDeviceStatistics, IDisposable
	{
		public GDIDeviceStatistics()
		{
		}
		
		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		#region IDeviceStatistics Members

		public string Vendor
		{
			get
			{
				// These values are fixed strings and never query the system.
				return "Microsoft";
			}
		}
		
		public string Renderer
		{
			get
			{
				return "GDI+";
			}
		}
		
		#endregion
	}
}
