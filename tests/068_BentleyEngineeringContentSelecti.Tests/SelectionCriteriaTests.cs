/*
 * Checks how criteria evaluators match instances of two in-memory EC classes that share a double
 * Diameter and a string Label. Helpers build instances and criteria; each test turns a criterion
 * into an evaluator with ECCriteriaEvaluator.CreateFromECCriteria and calls Match on instances.
 * The only shared state is the two static classes, which no test changes.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;
using EC = Bentley.ECObjects.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria.Tests
{
	public class SelectionCriteriaTests
	{
		/// <summary>
		/// Both classes get the same two properties, so a class criterion alone tells a Pipe from a
		/// Channel; a Diameter criterion matches instances of either class.
		/// </summary>
		private static readonly ECClass s_pipe = MakeClass("Pipe");
		private static readonly ECClass s_channel = MakeClass("Channel");

		private static ECClass MakeClass(string name)
		{
			ECClass ecClass = new ECClass(name);
			ecClass.Add(new ECProperty("Diameter", EC.DoubleType));
			ecClass.Add(new ECProperty("Label", EC.StringType));
			return ecClass;
		}

		private static IECInstance Make(ECClass ecClass, double diameter, string label)
		{
			IECInstance instance = ecClass.CreateInstance();
			instance["Diameter"].NativeValue = diameter;
			instance["Label"].StringValue = label;
			return instance;
		}

		private static ECPrimitivePropertyValueCriteria DiameterOver(double diameter)
		{
			ECPrimitivePropertyValueCriteria criteria = new ECPrimitivePropertyValueCriteria("Diameter", EC.DoubleType, ECPropertyComparisonOperations.PROPCOMP_GreaterThan);
			// The criterion compares against this value, so DoubleValue is set before the value is
			// attached as ComparisonValue.
			ECDoubleValue value = new ECDoubleValue(new ECProperty("Diameter", EC.DoubleType), null, -1);
			value.DoubleValue = diameter;
			criteria.ComparisonValue = value;
			// The comparison is strictly greater: DiameterOver(0.3) matches 0.45 and 2.0 but not
			// 0.2.
			return criteria;
		}

		/// <summary>
		/// A class criterion, a property-value criterion and their compounds (and, or) are
		/// evaluated against instances in memory.
		/// </summary>
		[Fact]
		public void EvaluatesClassPropertyAndCompoundCriteria()
		{
			IECInstance bigPipe = Make(s_pipe, 0.45, "P-1");
			IECInstance smallPipe = Make(s_pipe, 0.2, "P-2");
			IECInstance bigChannel = Make(s_channel, 2.0, "C-1");

			ECCriteriaEvaluator pipes = ECCriteriaEvaluator.CreateFromECCriteria(new ECClassCriteria(s_pipe));
			Assert.True(pipes.Match(smallPipe));
			Assert.False(pipes.Match(bigChannel));

			ECCriteriaEvaluator big = ECCriteriaEvaluator.CreateFromECCriteria(DiameterOver(0.3));
			Assert.True(big.Match(bigPipe));
			Assert.False(big.Match(smallPipe));

			// With And, an instance must pass both the Pipe class test and Diameter > 0.3; only
			// bigPipe (Pipe, 0.45) does.
			ECCompoundCriteria bigPipes = new ECCompoundCriteria(ECCombinationOperations.COMBO_And);
			bigPipes.CriteriaList.Add(new ECClassCriteria(s_pipe));
			bigPipes.CriteriaList.Add(DiameterOver(0.3));
			ECCriteriaEvaluator bigPipesEvaluator = ECCriteriaEvaluator.CreateFromECCriteria(bigPipes);
			Assert.True(bigPipesEvaluator.Match(bigPipe));
			Assert.False(bigPipesEvaluator.Match(smallPipe));
			// bigChannel passes the Diameter test (2.0 > 0.3) but fails the class test, so And
			// rejects it.
			Assert.False(bigPipesEvaluator.Match(bigChannel));

			ECCompoundCriteria pipesOrBig = new ECCompoundCriteria(ECCombinationOperations.COMBO_Or);
			pipesOrBig.CriteriaList.Add(new ECClassCriteria(s_pipe));
			pipesOrBig.CriteriaList.Add(DiameterOver(0.3));
			// With Or, bigChannel fails the class test, but its 2.0 diameter passes, so it
			// matches.
			Assert.True(ECCriteriaEvaluator.CreateFromECCriteria(pipesOrBig).Match(bigChannel));
		}

		/// <summary>A Like criterion matches with its wildcards; a missing property matches only IsNull.</summary>
		[Fact]
		public void MatchesLikePatternsAndMissingProperties()
		{
			ECCriteriaEvaluator evaluator = LabelLike("P-%");
			Assert.True(evaluator.Match(Make(s_pipe, 0.2, "P-12")));
			Assert.False(evaluator.Match(Make(s_pipe, 0.2, "C-12")));

			// Slope is not a property of either class; the test expects IsNull to match an
			// instance that lacks it.
			ECPrimitivePropertyValueCriteria noSlope = new ECPrimitivePropertyValueCriteria("Slope", EC.DoubleType, ECPropertyComparisonOperations.PROPCOMP_IsNull);
			Assert.True(ECCriteriaEvaluator.CreateFromECCriteria(noSlope).Match(Make(s_pipe, 0.2, "P-1")));
		}

		/// <summary>
		/// Built the same way as DiameterOver, but with a string value and the Like operator.
		/// </summary>
		private static ECCriteriaEvaluator LabelLike(string likePattern)
		{
			ECPrimitivePropertyValueCriteria like = new ECPrimitivePropertyValueCriteria("Label", EC.StringType, ECPropertyComparisonOperations.PROPCOMP_Like);
			ECStringValue pattern = new ECStringValue(new ECProperty("Label", EC.StringType), null, -1);
			pattern.StringValue = likePattern;
			like.ComparisonValue = pattern;
			return ECCriteriaEvaluator.CreateFromECCriteria(like);
		}

		/// <summary>As in SQL, "_" in a Like pattern stands for exactly one character.</summary>
		[Fact]
		public void LikeUnderscoreMatchesExactlyOneCharacter()
		{
			ECCriteriaEvaluator evaluator = LabelLike("P_1");
			Assert.True(evaluator.Match(Make(s_pipe, 0.2, "PX1")));
			// "P1" has no character between P and 1 for "_" to match, so it fails.
			Assert.False(evaluator.Match(Make(s_pipe, 0.2, "P1")));
		}

		/// <summary>Characters that are not Like wildcards, such as parentheses, match themselves.</summary>
		[Fact]
		public void LikePatternMatchesParenthesesLiterally()
		{
			ECCriteriaEvaluator evaluator = LabelLike("P-1 (old)%");
			Assert.True(evaluator.Match(Make(s_pipe, 0.2, "P-1 (old) main")));
			// The parentheses are compared as plain characters, so a label without them does not
			// match.
			Assert.False(evaluator.Match(Make(s_pipe, 0.2, "P-1 old main")));
		}
	}
}
