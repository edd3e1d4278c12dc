using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Preserve value typing within the dictionaries being managed by this class
	/// Remember that dictioanries are generic "by definition"..
	/// 
	/// patterncurvecount is redundant and not initialized by legacy nor by currrent processes...
	/// </summary>
	public class PatternLoadElementInput
	{
		public PatternLoadElementInput()
		{
		}

		/// <summary>
		/// This getter has no null check, unlike PatternType and PatternCurve, so a present key
		/// with a null value throws when unboxed. The typed dictionary is assumed to hold doubles.
		/// </summary>
		public double Pattern_StartingMultiplier(int id)
		{
			if(m_Pattern_StartingMultiplier.Contains(id))
				return (double)m_Pattern_StartingMultiplier[id];
			return 0.0;
		}

		/// <summary>
		/// The start time here is a double, not a DateTime as in IdahoPatternElementInput; the
		/// caller chooses its unit.
		/// </summary>
		public double Pattern_StartTime(int id)
		{
			if(m_Pattern_StartTime.Contains(id))
				return (double)m_Pattern_StartTime[id];
			return 0.0;
		}

		/// <summary>
		/// The stored value must be a boxed double even though the name suggests an enum or int;
		/// any other boxed type throws.
		/// </summary>
		public double PatternType(int id)
		{
			if(m_PatternType.Contains(id)
				&&	m_PatternType[id] != null)
					return (double)m_PatternType[id];
			return 0.0;
		}

		public double PatternCurve(int id)
		{
			if(m_PatternCurve.Contains(id)
				&&	m_PatternCurve[id] != null)
					return (double)m_PatternCurve[id];
			return 0.0;
		}

		public void Initialize(IDictionary pattern_StartingMultiplier, IDictionary pattern_StartTime, IDictionary patternType, IDictionary patternCurve)
		{
			// These casts throw InvalidCastException at Initialize time if the argument is not an
			// IHmIDToDoubleDictionary, so a bad argument fails here rather than at the first
			// lookup.
			m_Pattern_StartingMultiplier = (IHmIDToDoubleDictionary)pattern_StartingMultiplier;
			m_Pattern_StartTime			= (IHmIDToDoubleDictionary)pattern_StartTime;
			m_PatternType = patternType;
			m_PatternCurve = patternCurve;
		}

		IHmIDToDoubleDictionary	m_Pattern_StartingMultiplier;
		IHmIDToDoubleDictionary	m_Pattern_StartTime;
		IDictionary				m_PatternType;
		IDictionary				m_PatternCurve;

	}
}
