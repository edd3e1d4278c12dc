// The native half of the UDX extender, written in C#: the object whose methods call the managed
// API (CUDXExtenderApi) with itself and ANSI strings, as the native class did. Each call returns
// 0 on success and 1 on failure, the error being kept in CUDXExtenderPriv.LastException.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("213_part.Tests")]

/// <summary>
/// Each method pins this struct with fixed and hands its address to the matching CUDXExtenderApi
/// call, so that address is valid only for the call, and a copy of the struct passes a different
/// address.
/// </summary>
internal unsafe struct CUDXExtender
{
	/// <summary>
	/// The struct's only field; no method reads or writes it, and only the struct's address is
	/// passed on.
	/// </summary>
	private int reserved;

	public int Connect(string path)
	{
		IntPtr text = Ansi(path);
		// The ANSI copy lives in unmanaged memory, so finally frees it whether the call returns or
		// throws; the other methods that take a string do the same.
		try
		{
			fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_Connect(self, (sbyte*)text);
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int SetDomainDataSetType(string domainDataSetTypeName)
	{
		IntPtr text = Ansi(domainDataSetTypeName);
		try
		{
			fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetDomainDataSetType(self, (sbyte*)text);
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int AddField(string fieldName, uint fieldDataType, out int fieldTypeId)
	{
		IntPtr text = Ansi(fieldName);
		try
		{
			// A local receives the API's output because its address can be taken without pinning,
			// unlike the out parameter's; if the API never writes it, fieldTypeId comes back 0.
			int id = 0;
			int result;
			fixed (CUDXExtender* self = &this) result = CUDXExtenderApi.CUDXExtender_AddField(self, (sbyte*)text, fieldDataType, &id);
			// Copied out whatever the result code is, so a failed call still assigns fieldTypeId.
			fieldTypeId = id;
			return result;
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int SetFieldLabel(int fieldTypeId, string fieldLabel, int orderIndex)
	{
		IntPtr text = Ansi(fieldLabel);
		try
		{
			fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldLabel(self, fieldTypeId, (sbyte*)text, orderIndex);
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int SetFieldUnit(int fieldTypeId, int dimensionIndex, int unitIndex, string numericFormatterName)
	{
		IntPtr text = Ansi(numericFormatterName);
		try
		{
			fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldUnit(self, fieldTypeId, dimensionIndex, unitIndex, (sbyte*)text);
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int SetFieldDefaultBool(int fieldTypeId, bool defaultValue)
	{
		// The bool crosses as an unsigned integer, 1 for true and 0 for false.
		fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldDefaultBool(self, fieldTypeId, defaultValue ? 1u : 0u);
	}

	public int SetFieldDefaultDouble(int fieldTypeId, double defaultValue)
	{
		fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldDefaultDouble(self, fieldTypeId, defaultValue);
	}

	public int SetFieldDefaultInt(int fieldTypeId, int defaultValue)
	{
		fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldDefaultInt(self, fieldTypeId, defaultValue);
	}

	public int SetFieldDefaultString(int fieldTypeId, string defaultValue)
	{
		IntPtr text = Ansi(defaultValue);
		try
		{
			fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_SetFieldDefaultString(self, fieldTypeId, (sbyte*)text);
		}
		finally
		{
			Marshal.FreeHGlobal(text);
		}
	}

	public int AssignFieldToType(int fieldTypeId, int domainElementTypeId)
	{
		fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_AssignFieldToType(self, fieldTypeId, domainElementTypeId);
	}

	public int Disconnect()
	{
		fixed (CUDXExtender* self = &this) return CUDXExtenderApi.CUDXExtender_Disconnect(self);
	}

	/// <summary>
	/// The text as a null-terminated ANSI string, freed by the caller.
	/// </summary>
	private static IntPtr Ansi(string value)
	{
		// A null string is sent as an empty one, so the API always receives a valid pointer to at
		// least the terminating zero.
		return Marshal.StringToHGlobalAnsi(value ?? "");
	}
}
