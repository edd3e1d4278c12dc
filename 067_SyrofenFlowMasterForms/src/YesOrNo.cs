namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The values of a worksheet's yes/no integer fields (IsOpenChannel: 1 for an open section).
	/// </summary>
	public enum YesOrNo
	{
		NO = 0,
		YES = 1
	}
}
