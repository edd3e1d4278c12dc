using System;
using Syrofen.Support.Support;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiGarvivikVertexData.
	/// </summary>
	public partial class HmiGarvivikVertexData : HmiVertexData
	{
		/// <summary>
		/// HmiGarvivikVertexData constructor
		/// </summary>
		/// <param name="vertexData"></param>
		public unsafe HmiGarvivikVertexData( CVertexData *vertexData ) : base( vertexData ){}

		/// <summary>
		/// HmiGarvivikVertexData constructor
		/// </summary>
		public unsafe HmiGarvivikVertexData()
		{
			try
			{
				// On Init failure the raw block is freed, then the outer handler releases any base
				// vertex data.
				CVertexData *allocated = (CVertexData *) NativeModule.New(8);
				try
				{
					data = allocated != null ? CGarvivikVertexData.Init(allocated) : null;
				}
				catch
				{
					NativeModule.Delete(allocated);
					throw;
				}
			}
			catch
			{
				ReleaseVertexData();
				throw;
			}
		}

		/// <summary>
		/// Release the vertex data and suppress its finalization.
		/// </summary>
		public void ReleaseNativeVertexData()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}
	}
}
