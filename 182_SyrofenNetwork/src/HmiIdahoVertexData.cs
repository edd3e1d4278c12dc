/*
 * Adds a closable flag to vertex data. It reuses the base class data pointer and casts it back to
 * the Idaho native type for each call.
 */
using static NativeMethods;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiIdahoVertexData.
	/// </summary>
	public class HmiIdahoVertexData: HmiVertexData
	{
		///
		/// Constructor
		///
		unsafe public HmiIdahoVertexData(CIdahoVertexData * vertexData):
			base((CVertexData *)vertexData)
		{
		}
	  
		///
		/// default constructor
		///
		unsafe public HmiIdahoVertexData()
		{
			CIdahoVertexData * memory = (CIdahoVertexData *)@new(12UL);
			try
			{
				// Stored as the base pointer type. IsClosable casts it back, so this must point at
				// Idaho vertex data.
				this.data = (CVertexData *)((memory != null) ? CIdahoVertexData_Construct(memory) : null);
			}
			catch
			{
				delete(memory);
				throw;
			}
		}

		///
		/// set /get IsClosable
		///
		public unsafe bool IsClosable
		{
			get
			{
				// The cast assumes the wrapped object was built as Idaho vertex data.
				return CIdahoVertexData_IsClosable((CIdahoVertexData *)this.data);
				
			}
			set
			{
				CIdahoVertexData_SetClosable((CIdahoVertexData *) this.data, value);
			}
		}
	}
}
