using System.Runtime.InteropServices;

/// <summary>
/// The native Windows device context handle type (HDC), only ever used through pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct HDC__
{
}
