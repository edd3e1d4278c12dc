using System.IO;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	///  A parameter for a horizontal datum transformation method.
	/// </summary>
    public interface  IOgcHorizontalDatumTransformationParameter : IOgcQuantity
		{
		#region parameterType
		/// <summary>
		/// Identifies what this value stands for, such as a translation or a rotation; IsEqualTo
		/// and IsNegativeOf both require the types to match.
		/// </summary>
		IOgcHorizontalDatumTransformationParameterType  ParameterType{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property parameterType
		/// </summary>
		/// <return>The property</return>
		IOgcHorizontalDatumTransformationParameterType  GetParameterType() ;

		/// <summary>
		/// Sets the property parameterType
		/// </summary>
		/// <param name="parameterType">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetParameterType
									(
									IOgcHorizontalDatumTransformationParameterType parameterType
									) ;
		#endregion

		/// <summary>
		/// Checks if two parameters are the same, taking into account scale and units. 
		/// </summary>
		/// <param name="pi_rParameter">The other parameter</param>
		/// <return>True if equal</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEqualTo
									(
									IOgcHorizontalDatumTransformationParameter pi_rParameter
									) ;

		/// <summary>
		/// Checks if the other parameter is the negative of this one. This will occur, for instance, in WKT where the
		/// definition of forward and reverse transformations is reversed.
		/// </summary>
		/// <param name="pi_rParameter">The other parameter</param>
		/// <return>True if the value of the other is the opposite sign of this one and the types are the same.</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsNegativeOf
									(
									IOgcHorizontalDatumTransformationParameter pi_rParameter
									) ;

		/// <summary>
		/// Writes the state of the parameter to output, prefixing lines with offset; shortForm asks
		/// for a briefer listing.
		/// </summary>
		void    PrintState
									(
									TextWriter output,
									string offset,
									[MarshalAs(UnmanagedType.U1)]
									bool    shortForm
                                    ) ;

		/// <summary>
		/// Same as the overload taking an offset and a form, with only the writer given.
		/// </summary>
		void    PrintState
									(
									TextWriter output
                                    ) ;
		}
	}
