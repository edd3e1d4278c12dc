namespace Syrofen.Domain
{
	/// <summary>
	/// FilterDelegate used in GetEnumeratedMembersByTypeID
	/// </summary>
	/// <param name="enumMember"></param>
	/// <returns></returns>
	public delegate bool EnumeratedMemberFilterDelegate(IEnumeratedMember enumMember);
}
