/*
 * Plain data holder for one pump station, with its upstream and downstream node IDs, its upstream
 * link ID, a flag for its upstream pipe and the IDs of its pumps. It has no logic apart from
 * creating the pump ID list on demand.
 */
#region Using Directives
using System.Collections;
#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	#region PumpStation
	public class PumpStation
	{
	#region Private Members
	private int m_pumpUpstreamNodeId;
	private int m_pumpDownstreamNodeId;
	private int m_pumpUpstreamLinkId;
	private IList m_pumpIds = null;
	//Pump station could have more than one pump.
	private bool m_isPumpUpstreamPipeNonVirtual = false;
	#endregion

	public PumpStation()
	{
	}

	#region Public Properties
	/// <summary>
	/// Creates the list on first access, so callers never get null and can add pump IDs straight to
	/// the returned list.
	/// </summary>
	public IList PumpIds
	{
		get
		{
		if (m_pumpIds == null)
			m_pumpIds = new ArrayList();
		return m_pumpIds;
		}
	}

	public int PumpUpstreamNodeId
	{
	get{ return m_pumpUpstreamNodeId;}
	set{ m_pumpUpstreamNodeId = value;}
	}

	public int PumpDownstreamNodeId
	{
	get{ return m_pumpDownstreamNodeId;}
	set{ m_pumpDownstreamNodeId = value; }
	}

	public bool IsPumpUpstreamPipeNonVirtual
	{
	get{ return m_isPumpUpstreamPipeNonVirtual; }
	set{ m_isPumpUpstreamPipeNonVirtual = value; }
	}

	public int PumpUpstreamLinkId
	{
	get{ return m_pumpUpstreamLinkId;}
	set{ m_pumpUpstreamLinkId = value; }
	}


	#endregion
	}
	#endregion
}
