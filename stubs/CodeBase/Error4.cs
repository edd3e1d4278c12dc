// Stand-in for CodeBase's Error4 (outside library): reports an error by giving its code back, as
// the engine does when its error messages are off.
namespace CodeBase
{
	public class Error4
	{
		public int throwError(int errorCode, long extraInfo)
		{
			return errorCode;
		}
	}
}
