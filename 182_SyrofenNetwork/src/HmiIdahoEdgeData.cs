/*
 * Exposes the flags, weight, valve ids and valve distances of native edge data through properties
 * and methods. Each one forwards to the native object the wrapper points at. That object is either
 * supplied by the caller or built in native memory by the default constructor. GetDataObject
 * returns the same pointer for native calls.
 */
using static NativeMethods;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiIdahoEdgeData.
	/// </summary>
	public class HmiIdahoEdgeData :
		IPressureEdgeData
	{
		
		/// <summary>
		/// Either borrowed from the caller or allocated by the default constructor. This class
		/// never destructs or frees it.
		/// </summary>
		unsafe private CIdahoEdgeData * data;
				
		///
		/// Constructor
		///
		unsafe public HmiIdahoEdgeData(CIdahoEdgeData * edgeData)
		{
			this.data = edgeData;
		}
			
		///
		/// Default Constructor
		///
		unsafe public HmiIdahoEdgeData()
		{
			// Allocates a raw native block of the given byte count, then runs the native
			// constructor inside it.
			CIdahoEdgeData * memory = (CIdahoEdgeData *)@new(40UL);
			try
			{
				// If allocation returns null, data stays null, and every later property call
				// passes null to native code.
				this.data = (memory != null) ? CIdahoEdgeData_Construct(memory) : null;
			}
			catch
			{
				// Frees the raw block only when construction throws, then rethrows so the caller
				// still sees the failure.
				delete(memory);
				throw;
			}
		}
			
		///
		/// set / get edge HasCheckValve
		///
		public virtual unsafe bool HasCheckValve
		{
			get
			{
				return CIdahoEdgeData_HasCheckValve(this.data);
			}
			set
			{
				CIdahoEdgeData_SetCheckValve(this.data, value);
			}
		}
	
		///
		/// set / get edge weight
		///
		public virtual unsafe double Weight
		{
			get
			{
				return CIdahoEdgeData_GetWeight(this.data);
			}
			set
			{
				CIdahoEdgeData_SetWeight(this.data, value);
			}
		}
			
		///
		/// set / get IsClosable
		///
		public virtual unsafe bool IsClosable
		{
			get
			{
				return CIdahoEdgeData_IsClosable(this.data);
				
			}
			set
			{
				CIdahoEdgeData_SetClosable(this.data, value);
			}
		}
			
		///
		/// set / get Divisible
		///
		public unsafe bool IsDivisible
		{
			get
			{
				return CIdahoEdgeData_IsDivisible(this.data);
				
			}
			set
			{
				CIdahoEdgeData_SetDivisible(this.data, value);
			}
		}
			
		///
		/// set / get IsInitialOpen
		///
		public virtual unsafe bool IsInitialOpen
		{
			get
			{
				return CIdahoEdgeData_IsInitialOpen(this.data);
				
			}
			set
			{
				CIdahoEdgeData_SetInitialOpenStatus(this.data, value);
			}
		}
			
		///
		/// get number of valve ID
		///
		public unsafe int NumberOfValves
		{
			get
			{
				// Counts the valve ids added through AddValveId, as kept by the native object.
				return CIdahoEdgeData_GetValveIdCount(this.data);
			}
		}
		///
		/// Add valve ID
		///
		public unsafe void AddValveId(int id)
		{
			// Valve ids and valve distances are added through separate calls, and each is read
			// back by its own index.
			CIdahoEdgeData_AddValveId(this.data, id);
		}
			
		///
		/// Get valve ID
		///
		public unsafe int GetValveId(int index)
		{
			return CIdahoEdgeData_GetValveId(this.data, index);
		}
			
		///
		/// Add valve distance
		///
		public unsafe void AddValveDistance(double distance)
		{
			CIdahoEdgeData_AddValveDistance(this.data, distance);
		}
			
		///
		/// Get valve distance
		///
		public unsafe double GetValveDistance(int index)
		{
			return CIdahoEdgeData_GetValveDistance(this.data, index);
		}
			
		///
		/// extensions
		///
		unsafe public CIdahoEdgeData * GetDataObject()
		{
			// Returns the pointer itself, so native code and this wrapper act on one object.
			return this.data;
		}
	}
}
