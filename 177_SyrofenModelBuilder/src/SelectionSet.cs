/*
 * Holds a selection set's ID collection and its name, both fixed at construction and exposed
 * read-only.
 */
#region Using

using Syrofen.Support.Support;

#endregion


namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Simple data transfer object for selection sets.
  /// </summary>
  public class SelectionSet
  {
  	private HmIDCollection m_ids;
  	private string m_name;

  	public SelectionSet(HmIDCollection ids, string name)
    {
      m_ids = ids;
      m_name = name;
    }
  
    public HmIDCollection Ids
  	{
  		get{ return m_ids; }
  	}
  
  	public string Name
  	{
  		get{ return m_name; }
  	}
  }
}
