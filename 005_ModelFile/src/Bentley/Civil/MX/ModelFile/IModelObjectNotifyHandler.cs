using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Joins among MdlModel, MdlElement, and MicroStation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IModelObjectNotifyHandler
	{
        /// <summary>Detach</summary>
		void Detach();
        /// <summary>Object</summary>
		object Object();
	}
}
