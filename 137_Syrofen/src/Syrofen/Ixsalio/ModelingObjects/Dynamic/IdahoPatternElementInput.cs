/*
 * Holds per-element pattern input as a set of dictionaries keyed by integer id and answers typed
 * lookups against them. A caller first passes all thirty dictionaries to Initialize, which keeps
 * references to them. After that, each public getter reads one dictionary through a private
 * property, casts the stored object to the getter's return type, and falls back to a default when
 * the id is absent or mapped to null. The defaults are 0 for numbers, zero ticks for the start
 * time, Hydraulic for the category and Stepwise for the format. The class never writes to the
 * dictionaries itself.
 */
using System;
using System.Collections;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for IdahoPatternElementInput.
	/// </summary>
	public class IdahoPatternElementInput
	{
		/// <summary>
		/// Each field maps an element id, used as a boxed int key, to one value. All of them stay
		/// null until Initialize runs, so Initialize must be called before any getter or the
		/// Contains call throws a NullReferenceException.
		/// </summary>
		private IDictionary idahopattern_aprilmultipliers;
		private IDictionary idahopattern_augustmultipliers;
		private IDictionary idahopattern_decembermultipliers;
		private IDictionary idahopattern_feburarymultipliers;
		private IDictionary idahopattern_fridaymultipliers;
		private IDictionary idahopattern_januarymultipliers;
		private IDictionary idahopattern_julymultipliers;
		private IDictionary idahopattern_junemultipliers;
		private IDictionary idahopattern_marchmultipliers;
		private IDictionary idahopattern_maymultipliers;
		private IDictionary idahopattern_mondaymultipliers;
		private IDictionary idahopattern_novembermultipliers;
		private IDictionary idahopattern_octobermultipliers;
		/// <summary>
		/// The four starting tables hold the pattern's start values. Gate opening, multiplier and
		/// relative closure are boxed doubles, and start time is a boxed DateTime, matching the
		/// casts in their getters.
		/// </summary>
		private IDictionary idahopattern_patternstartinggateopenings;
		private IDictionary idahopattern_patternstartingmultipliers;
		private IDictionary idahopattern_patternstartingrelativeclosures;
		private IDictionary idahopattern_patternstarttimes;
		private IDictionary idahopattern_saturdaymultipliers;
		private IDictionary idahopattern_septembermultipliers;
		private IDictionary idahopattern_sundaymultipliers;
		private IDictionary idahopattern_thursdaymultipliers;
		private IDictionary idahopattern_tuesdaymultipliers;
		private IDictionary idahopattern_wednesdaymultipliers;
		/// <summary>
		/// These seven tables hold the pattern category and format enum values and five curve
		/// counts as boxed int, again matching the casts in their getters.
		/// </summary>
		private IDictionary patterncategorys;
		private IDictionary patterncurvecounts;
		private IDictionary patternformats;
		private IDictionary transientpumpcurvecounts;
		private IDictionary transientturbinecurvecounts;
		private IDictionary transientvalvecurvecounts;
		private IDictionary valverelativeclosurecurvecounts;
		/// <summary>
		/// Builds an empty instance; no table is set until Initialize is called.
		/// </summary>
		public IdahoPatternElementInput()
		{
		}

		/// <summary>
		/// Returns the April multiplier for an element id. Contains filters out absent ids and the
		/// null test filters out ids mapped to null. Only then is the value unboxed, so the stored
		/// object must be a boxed double; a boxed float or int would throw InvalidCastException.
		/// For example, with {7: 1.2}, id 7 gives 1.2 and id 8 gives 0.
		/// </summary>
		public double IdahoPattern_AprilMultiplier(int id)
		{
			if(IdahoPattern_AprilMultipliers.Contains(id)
				&&	IdahoPattern_AprilMultipliers[id] != null)
				return (double)IdahoPattern_AprilMultipliers[id];
			// Zero is returned both for a missing id and for a null entry, so a caller cannot tell
			// either case from a stored multiplier of 0.
			return 0;
		}
		/// <summary>
		/// Same two-step guard and unboxing as the April getter, applied to the August table.
		/// </summary>
		public double IdahoPattern_AugustMultiplier(int id)
		{
			if(IdahoPattern_AugustMultipliers.Contains(id)
				&&	IdahoPattern_AugustMultipliers[id] != null)
				return (double)IdahoPattern_AugustMultipliers[id];
			return 0;
		}
		public double IdahoPattern_DecemberMultiplier(int id)
		{
			if(IdahoPattern_DecemberMultipliers.Contains(id)
				&&	IdahoPattern_DecemberMultipliers[id] != null)
				return (double)IdahoPattern_DecemberMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Reads the Feburary table with the same guard. That spelling is shared by the field, the
		/// property and the Initialize parameter, so renaming one means renaming all of them.
		/// </summary>
		public double IdahoPattern_FeburaryMultiplier(int id)
		{
			if(IdahoPattern_FeburaryMultipliers.Contains(id)
				&&	IdahoPattern_FeburaryMultipliers[id] != null)
				return (double)IdahoPattern_FeburaryMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Weekday getters such as this Friday one follow the same pattern. Each reads only its own
		/// table, so nothing in this class combines a day factor with a month factor.
		/// </summary>
		public double IdahoPattern_FridayMultiplier(int id)
		{
			if(IdahoPattern_FridayMultipliers.Contains(id)
				&&	IdahoPattern_FridayMultipliers[id] != null)
				return (double)IdahoPattern_FridayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_JanuaryMultiplier(int id)
		{
			if(IdahoPattern_JanuaryMultipliers.Contains(id)
				&&	IdahoPattern_JanuaryMultipliers[id] != null)
				return (double)IdahoPattern_JanuaryMultipliers[id];
			return 0;
		}
		public double IdahoPattern_JulyMultiplier(int id)
		{
			if(IdahoPattern_JulyMultipliers.Contains(id)
				&&	IdahoPattern_JulyMultipliers[id] != null)
				return (double)IdahoPattern_JulyMultipliers[id];
			return 0;
		}
		public double IdahoPattern_JuneMultiplier(int id)
		{
			if(IdahoPattern_JuneMultipliers.Contains(id)
				&&	IdahoPattern_JuneMultipliers[id] != null)
				return (double)IdahoPattern_JuneMultipliers[id];
			return 0;
		}
		public double IdahoPattern_MarchMultiplier(int id)
		{
			if(IdahoPattern_MarchMultipliers.Contains(id)
				&&	IdahoPattern_MarchMultipliers[id] != null)
				return (double)IdahoPattern_MarchMultipliers[id];
			return 0;
		}
		public double IdahoPattern_MayMultiplier(int id)
		{
			if(IdahoPattern_MayMultipliers.Contains(id)
				&&	IdahoPattern_MayMultipliers[id] != null)
				return (double)IdahoPattern_MayMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Monday lookup. Like every multiplier getter, it yields 0 rather than 1 for an unknown
		/// id, so multiplying by the result zeroes a quantity instead of leaving it unchanged.
		/// </summary>
		public double IdahoPattern_MondayMultiplier(int id)
		{
			if(IdahoPattern_MondayMultipliers.Contains(id)
				&&	IdahoPattern_MondayMultipliers[id] != null)
				return (double)IdahoPattern_MondayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_NovemberMultiplier(int id)
		{
			if(IdahoPattern_NovemberMultipliers.Contains(id)
				&&	IdahoPattern_NovemberMultipliers[id] != null)
				return (double)IdahoPattern_NovemberMultipliers[id];
			return 0;
		}
		public double IdahoPattern_OctoberMultiplier(int id)
		{
			if(IdahoPattern_OctoberMultipliers.Contains(id)
				&&	IdahoPattern_OctoberMultipliers[id] != null)
				return (double)IdahoPattern_OctoberMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Starting gate opening for the pattern, unboxed from a stored double with the same
		/// absent-or-null default of 0.
		/// </summary>
		public double IdahoPattern_PatternStartingGateOpening(int id)
		{
			if(IdahoPattern_PatternStartingGateOpenings.Contains(id)
				&&	IdahoPattern_PatternStartingGateOpenings[id] != null)
				return (double)IdahoPattern_PatternStartingGateOpenings[id];
			return 0;
		}
		/// <summary>
		/// Starting multiplier; it is read from its own table, independent of the weekday and month
		/// tables.
		/// </summary>
		public double IdahoPattern_PatternStartingMultiplier(int id)
		{
			if(IdahoPattern_PatternStartingMultipliers.Contains(id)
				&&	IdahoPattern_PatternStartingMultipliers[id] != null)
				return (double)IdahoPattern_PatternStartingMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Starting relative closure; as with the other starting tables, the values must be boxed
		/// doubles.
		/// </summary>
		public double IdahoPattern_PatternStartingRelativeClosure(int id)
		{
			if(IdahoPattern_PatternStartingRelativeClosures.Contains(id)
				&&	IdahoPattern_PatternStartingRelativeClosures[id] != null)
				return (double)IdahoPattern_PatternStartingRelativeClosures[id];
			return 0;
		}
		/// <summary>
		/// Unlike the numeric getters, this one unboxes a DateTime, so the start-time table must
		/// hold boxed DateTime values rather than plain numbers.
		/// </summary>
		public DateTime IdahoPattern_PatternStartTime(int id)
		{
			if(IdahoPattern_PatternStartTimes.Contains(id)
				&&	IdahoPattern_PatternStartTimes[id] != null)
				return (DateTime)IdahoPattern_PatternStartTimes[id];
			// The fallback is a DateTime of zero ticks, equal to DateTime.MinValue, so a stored
			// DateTime.MinValue looks the same as a missing start time.
			return new DateTime(0);
		}
		public double IdahoPattern_SaturdayMultiplier(int id)
		{
			if(IdahoPattern_SaturdayMultipliers.Contains(id)
				&&	IdahoPattern_SaturdayMultipliers[id] != null)
				return (double)IdahoPattern_SaturdayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_SeptemberMultiplier(int id)
		{
			if(IdahoPattern_SeptemberMultipliers.Contains(id)
				&&	IdahoPattern_SeptemberMultipliers[id] != null)
				return (double)IdahoPattern_SeptemberMultipliers[id];
			return 0;
		}
		public double IdahoPattern_SundayMultiplier(int id)
		{
			if(IdahoPattern_SundayMultipliers.Contains(id)
				&&	IdahoPattern_SundayMultipliers[id] != null)
				return (double)IdahoPattern_SundayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_ThursdayMultiplier(int id)
		{
			if(IdahoPattern_ThursdayMultipliers.Contains(id)
				&&	IdahoPattern_ThursdayMultipliers[id] != null)
				return (double)IdahoPattern_ThursdayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_TuesdayMultiplier(int id)
		{
			if(IdahoPattern_TuesdayMultipliers.Contains(id)
				&&	IdahoPattern_TuesdayMultipliers[id] != null)
				return (double)IdahoPattern_TuesdayMultipliers[id];
			return 0;
		}
		public double IdahoPattern_WednesdayMultiplier(int id)
		{
			if(IdahoPattern_WednesdayMultipliers.Contains(id)
				&&	IdahoPattern_WednesdayMultipliers[id] != null)
				return (double)IdahoPattern_WednesdayMultipliers[id];
			return 0;
		}
		/// <summary>
		/// Stores the thirty tables positionally. Every parameter has type IDictionary, so passing
		/// two of them in the wrong order still compiles and silently swaps the data; the parameter
		/// order also differs from the order of the field declarations. Nothing is copied or
		/// validated, and null arguments are accepted without complaint until a getter is called.
		/// </summary>
		public void Initialize(IDictionary idahopattern_patternstarttime, IDictionary idahopattern_patternstartingmultiplier, IDictionary idahopattern_mondaymultiplier, IDictionary idahopattern_tuesdaymultiplier, IDictionary idahopattern_wednesdaymultiplier, IDictionary idahopattern_thursdaymultiplier, IDictionary idahopattern_fridaymultiplier, IDictionary idahopattern_saturdaymultiplier, IDictionary idahopattern_sundaymultiplier, IDictionary idahopattern_januarymultiplier, IDictionary idahopattern_feburarymultiplier, IDictionary idahopattern_marchmultiplier, IDictionary idahopattern_aprilmultiplier, IDictionary idahopattern_maymultiplier, IDictionary idahopattern_junemultiplier, IDictionary idahopattern_julymultiplier, IDictionary idahopattern_augustmultiplier, IDictionary idahopattern_septembermultiplier, IDictionary idahopattern_octobermultiplier, IDictionary idahopattern_novembermultiplier, IDictionary idahopattern_decembermultiplier, IDictionary idahopattern_patternstartingrelativeclosure, IDictionary idahopattern_patternstartinggateopening, IDictionary patterncategory, IDictionary patternformat, IDictionary patterncurvecount, IDictionary transientvalvecurvecount, IDictionary transientpumpcurvecount, IDictionary transientturbinecurvecount, IDictionary valverelativeclosurecurvecount)
		{
			// Only the reference is kept, so later changes a caller makes to a passed dictionary
			// show up in this object's results.
			idahopattern_patternstarttimes = idahopattern_patternstarttime;
			idahopattern_patternstartingmultipliers = idahopattern_patternstartingmultiplier;
			idahopattern_mondaymultipliers = idahopattern_mondaymultiplier;
			idahopattern_tuesdaymultipliers = idahopattern_tuesdaymultiplier;
			idahopattern_wednesdaymultipliers = idahopattern_wednesdaymultiplier;
			idahopattern_thursdaymultipliers = idahopattern_thursdaymultiplier;
			idahopattern_fridaymultipliers = idahopattern_fridaymultiplier;
			idahopattern_saturdaymultipliers = idahopattern_saturdaymultiplier;
			idahopattern_sundaymultipliers = idahopattern_sundaymultiplier;
			idahopattern_januarymultipliers = idahopattern_januarymultiplier;
			idahopattern_feburarymultipliers = idahopattern_feburarymultiplier;
			idahopattern_marchmultipliers = idahopattern_marchmultiplier;
			idahopattern_aprilmultipliers = idahopattern_aprilmultiplier;
			idahopattern_maymultipliers = idahopattern_maymultiplier;
			idahopattern_junemultipliers = idahopattern_junemultiplier;
			idahopattern_julymultipliers = idahopattern_julymultiplier;
			idahopattern_augustmultipliers = idahopattern_augustmultiplier;
			idahopattern_septembermultipliers = idahopattern_septembermultiplier;
			idahopattern_octobermultipliers = idahopattern_octobermultiplier;
			idahopattern_novembermultipliers = idahopattern_novembermultiplier;
			idahopattern_decembermultipliers = idahopattern_decembermultiplier;
			idahopattern_patternstartingrelativeclosures = idahopattern_patternstartingrelativeclosure;
			idahopattern_patternstartinggateopenings = idahopattern_patternstartinggateopening;
			// The category, format and curve-count tables come last in the parameter list, after
			// the two remaining starting-value tables.
			patterncategorys = patterncategory;
			patternformats = patternformat;
			patterncurvecounts = patterncurvecount;
			transientvalvecurvecounts = transientvalvecurvecount;
			transientpumpcurvecounts = transientpumpcurvecount;
			transientturbinecurvecounts = transientturbinecurvecount;
			valverelativeclosurecurvecounts = valverelativeclosurecurvecount;
		}
		/// <summary>
		/// Returns the stored category. The object must be a boxed PatternCategoryEnum or a boxed
		/// value of its underlying integral type, or the unboxing throws.
		/// </summary>
		public PatternCategoryEnum PatternCategory(int id)
		{
			if(PatternCategorys.Contains(id)
				&&	PatternCategorys[id] != null)
				return (PatternCategoryEnum)PatternCategorys[id];
			// An absent or null entry is reported as Hydraulic, so a caller cannot tell this
			// default from an explicit Hydraulic entry.
			return PatternCategoryEnum.Hydraulic;
		}
		/// <summary>
		/// Curve counts are unboxed as int, so a boxed long or short would throw
		/// InvalidCastException. A missing id reads as zero curves.
		/// </summary>
		public int PatternCurveCount(int id)
		{
			if(PatternCurveCounts.Contains(id)
				&&	PatternCurveCounts[id] != null)
				return (int)PatternCurveCounts[id];
			return 0;
		}
		public PatternFormatEnum PatternFormat(int id)
		{
			if(PatternFormats.Contains(id)
				&&	PatternFormats[id] != null)
				return (PatternFormatEnum)PatternFormats[id];
			// A missing format defaults to Stepwise, in the same way PatternCategory defaults to
			// Hydraulic.
			return PatternFormatEnum.Stepwise;
		}
		/// <summary>
		/// The three transient counts for pump, turbine and valve, and the valve relative-closure
		/// count, use the same int unboxing and 0 default as PatternCurveCount.
		/// </summary>
		public int TransientPumpCurveCount(int id)
		{
			if(TransientPumpCurveCounts.Contains(id)
				&&	TransientPumpCurveCounts[id] != null)
				return (int)TransientPumpCurveCounts[id];
			return 0;
		}
		public int TransientTurbineCurveCount(int id)
		{
			if(TransientTurbineCurveCounts.Contains(id)
				&&	TransientTurbineCurveCounts[id] != null)
				return (int)TransientTurbineCurveCounts[id];
			return 0;
		}
		public int TransientValveCurveCount(int id)
		{
			if(TransientValveCurveCounts.Contains(id)
				&&	TransientValveCurveCounts[id] != null)
				return (int)TransientValveCurveCounts[id];
			return 0;
		}
		public int ValveRelativeClosureCurveCount(int id)
		{
			if(ValveRelativeClosureCurveCounts.Contains(id)
				&&	ValveRelativeClosureCurveCounts[id] != null)
				return (int)ValveRelativeClosureCurveCounts[id];
			return 0;
		}
		/// <summary>
		/// These are private read-only wrappers, one per field, through which the getters reach the
		/// tables. Each returns its field as is, so it is null before Initialize.
		/// </summary>
		private IDictionary IdahoPattern_AprilMultipliers
		{
			get
			{
				return idahopattern_aprilmultipliers;
			}
		}
		private IDictionary IdahoPattern_AugustMultipliers
		{
			get
			{
				return idahopattern_augustmultipliers;
			}
		}
		private IDictionary IdahoPattern_DecemberMultipliers
		{
			get
			{
				return idahopattern_decembermultipliers;
			}
		}
		private IDictionary IdahoPattern_FeburaryMultipliers
		{
			get
			{
				return idahopattern_feburarymultipliers;
			}
		}
		private IDictionary IdahoPattern_FridayMultipliers
		{
			get
			{
				return idahopattern_fridaymultipliers;
			}
		}
		private IDictionary IdahoPattern_JanuaryMultipliers
		{
			get
			{
				return idahopattern_januarymultipliers;
			}
		}
		private IDictionary IdahoPattern_JulyMultipliers
		{
			get
			{
				return idahopattern_julymultipliers;
			}
		}
		private IDictionary IdahoPattern_JuneMultipliers
		{
			get
			{
				return idahopattern_junemultipliers;
			}
		}
		private IDictionary IdahoPattern_MarchMultipliers
		{
			get
			{
				return idahopattern_marchmultipliers;
			}
		}
		private IDictionary IdahoPattern_MayMultipliers
		{
			get
			{
				return idahopattern_maymultipliers;
			}
		}
		private IDictionary IdahoPattern_MondayMultipliers
		{
			get
			{
				return idahopattern_mondaymultipliers;
			}
		}
		private IDictionary IdahoPattern_NovemberMultipliers
		{
			get
			{
				return idahopattern_novembermultipliers;
			}
		}
		private IDictionary IdahoPattern_OctoberMultipliers
		{
			get
			{
				return idahopattern_octobermultipliers;
			}
		}
		private IDictionary IdahoPattern_PatternStartingGateOpenings
		{
			get
			{
				return idahopattern_patternstartinggateopenings;
			}
		}
		private IDictionary IdahoPattern_PatternStartingMultipliers
		{
			get
			{
				return idahopattern_patternstartingmultipliers;
			}
		}
		private IDictionary IdahoPattern_PatternStartingRelativeClosures
		{
			get
			{
				return idahopattern_patternstartingrelativeclosures;
			}
		}
		private IDictionary IdahoPattern_PatternStartTimes
		{
			get
			{
				return idahopattern_patternstarttimes;
			}
		}
		private IDictionary IdahoPattern_SaturdayMultipliers
		{
			get
			{
				return idahopattern_saturdaymultipliers;
			}
		}
		private IDictionary IdahoPattern_SeptemberMultipliers
		{
			get
			{
				return idahopattern_septembermultipliers;
			}
		}
		private IDictionary IdahoPattern_SundayMultipliers
		{
			get
			{
				return idahopattern_sundaymultipliers;
			}
		}
		private IDictionary IdahoPattern_ThursdayMultipliers
		{
			get
			{
				return idahopattern_thursdaymultipliers;
			}
		}
		private IDictionary IdahoPattern_TuesdayMultipliers
		{
			get
			{
				return idahopattern_tuesdaymultipliers;
			}
		}
		private IDictionary IdahoPattern_WednesdayMultipliers
		{
			get
			{
				return idahopattern_wednesdaymultipliers;
			}
		}
		/// <summary>
		/// Category table wrapper; its plural spelling matches the field, and only PatternCategory
		/// reads it.
		/// </summary>
		private IDictionary PatternCategorys
		{
			get
			{
				return patterncategorys;
			}
		}
		private IDictionary PatternCurveCounts
		{
			get
			{
				return patterncurvecounts;
			}
		}
		private IDictionary PatternFormats
		{
			get
			{
				return patternformats;
			}
		}
		private IDictionary TransientPumpCurveCounts
		{
			get
			{
				return transientpumpcurvecounts;
			}
		}
		private IDictionary TransientTurbineCurveCounts
		{
			get
			{
				return transientturbinecurvecounts;
			}
		}
		private IDictionary TransientValveCurveCounts
		{
			get
			{
				return transientvalvecurvecounts;
			}
		}
		/// <summary>
		/// The last wrapper, read only by ValveRelativeClosureCurveCount.
		/// </summary>
		private IDictionary ValveRelativeClosureCurveCounts
		{
			get
			{
				return valverelativeclosurecurvecounts;
			}

		}
	}
}
