using System;
using System.Data;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using System.Collections.Generic;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// Calculates the Culvert Code from various culvert options provided by the user
	/// </summary>
	public class CulvertCodeGetter
	{
		/// <summary>
		/// Returned by nothing in this class; callers compare against it to mean no culvert code
		/// was found.
		/// </summary>
		public const int NO_CODE = 0;

		private SwmmCulvertCodeMap _CulvertCodeMap;
		private DataChunk _CulvertCoeffDataChunk;
		private DataChunk _HeadwallDataChunk;

		/// <summary>
		/// Cache from coefficient data ID to culvert code, holding only IDs whose lookup validated,
		/// so failed IDs are looked up again on every call.
		/// </summary>
		private Dictionary<int, int> _CulvertInletCoeffMap;

		#region initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="CulvertCodeGetter"/> class.
		/// </summary>
		public CulvertCodeGetter()
		{
			InitializeDictionary();
			InitializeCoeffDataChunk();
			InitializeHeadwallDataChunk();
		}

		private void InitializeDictionary()
		{
			// The capacity is sized to the number of curve sets, since every cached key is a curve
			// set ID.
			int count = SwmmDataHelper.Instance.DataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients).Count;
			_CulvertInletCoeffMap = new Dictionary<int, int>(count);
		}

		private void InitializeCoeffDataChunk()
		{
			DataManager manager = new DataManager();
			// Duplicate culvert codes across curve sets are reported under the duplicate-code
			// validation message.
			manager.AddEntry("CulvertInletCoefficients_SwmmCulvertCode", SupportElementType.CulvertInletCoefficients, false, DataChunkletType.Bulk, MessageKeys.Validation_GarvivikValidate_CulvertCode_Duplicate);
			manager.AddEntry("BarrelShape", SupportElementType.CulvertInletCoefficients, false, DataChunkletType.Bulk);

			_CulvertCoeffDataChunk = SwmmDataHelper.Instance.GetDataChunk(manager);
		}

		private void InitializeHeadwallDataChunk()
		{
			DataManager manager = new DataManager();
			// Headwalls are read from the Physical alternative, one element at a time, and a missing
			// value is reported against the culvert code property label.
			manager.AddEntry("Physical_InletDescription", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.PropertyLabel_CulvertCode);

			_HeadwallDataChunk = SwmmDataHelper.Instance.GetDataChunk(manager);
		}

		#endregion initialization

		/// <summary>
		/// Gets the culvert code represented by the coefficient data ID. This method returns null if the coefficient ID
		/// does not map back to a valid culvert code or does not exist.
		/// </summary>
		/// <param name="coeffDataID">The coeffient data ID.</param>
		public int? GetCulvertCodeFromCoeffInletData(int coeffDataID)
		{
			// A cache hit skips validation, so a given ID raises its validation message at most
			// once after it has succeeded.
			if (_CulvertInletCoeffMap.ContainsKey(coeffDataID))
			{
				return _CulvertInletCoeffMap[coeffDataID];
			}

			bool isValid;
			int culvertCode = (int)_CulvertCoeffDataChunk.GetValueAndValidate("CulvertInletCoefficients_SwmmCulvertCode", coeffDataID, (int)SupportElementType.CulvertInletCoefficients, out isValid);
			if (isValid)
			{
				// Only valid codes are cached; Add would throw on a duplicate key, which the
				// ContainsKey check above prevents.
				_CulvertInletCoeffMap.Add(coeffDataID, culvertCode);
				return culvertCode;
			}
			else
			{
				return null; 
			}
		}

		/// <summary>
		/// Validates the node ID that was given and attempts to return the culvert code from that node. This method
		/// will throw an exception if the nodeID is an invalid network node type for swmm or if an error occurs. The
		/// isValidNode parameter needs to be checked before trusting the result. This method will return null if a culvert
		/// code was not found for the node or if the code was invalid.
		/// </summary>
		public int? GetCulvertCodeFromNode(int nodeID, out bool isValidNode)
		{
			DomainElementType nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(nodeID);
			// Only headwalls carry a culvert code; any other node type is reported as invalid
			// rather than throwing.
			if (nodeType == DomainElementType.Headwall)
			{
				isValidNode = true;
				return GetCulvertCodeFromHeadwall(nodeID);
			}

			isValidNode = false;
			return null;
		}

		/// <summary>
		/// Validates the conduit shape for culvert code.  The culvert code determines certain parameters, which Swmm also
		/// allows to be specified through the conduit.  The conduit properties are the authority, thus a validation
		/// must be done to determine if the parameters that the culvert code dictates match the conduit shape.  Thus, if
		/// the cover culvert is selected, under properties for conduit 15, then the macz.Shape must be circular (Swmm may
		/// or may not handle this type of error).
		/// </summary>
		/// <param name="conduitID">The conduit ID.</param>
		/// <param name="conduitShape">The conduit shape.</param>
		/// <param name="culvertCode">The culvert code.</param>
		public void ValidateConduitShapeForCulvertCode(int conduitID, ConduitShapeEnum conduitShape, int culvertCode)
		{
			SwmmCulvertCodeMap.SwmmCulvertCodeEntry codeEntry = CulvertCodeMap.GetCulvertMetadDataForCode(culvertCode);

			bool applyMethod = false;
			// Shapes outside these three cases leave applyMethod false, so they are never reported
			// as a mismatch.
			switch (codeEntry.BentleyCulvertShape)
			{
				case CulvertInletCoefficientBarrelShapeEnum.Box:
					applyMethod = conduitShape != ConduitShapeEnum.BoxConduitType;
					break;
				case CulvertInletCoefficientBarrelShapeEnum.Circle:
					applyMethod = conduitShape != ConduitShapeEnum.CircularConduitType;
					break;
				case CulvertInletCoefficientBarrelShapeEnum.EllipseArch:
					// Both elliptical arch variants count as a match for an ellipse-arch barrel.
					applyMethod = conduitShape != ConduitShapeEnum.EllipticalArch && conduitShape != ConduitShapeEnum.PrefabEllipticalArch;
					break;
			}

			if (applyMethod)
			{
				ApplyCulvertCodeConduitShapeMismatchMethod(conduitID, codeEntry.CulvertShape, GetCulvertShapeFromConduitShape(conduitShape));
			}
		}

		SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape GetCulvertShapeFromConduitShape(ConduitShapeEnum conduitShape)
		{
			switch (conduitShape)
			{
				case ConduitShapeEnum.CircularConduitType:
					return SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Circle;
				case ConduitShapeEnum.BoxConduitType:
					return SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Box;
				case ConduitShapeEnum.EllipticalArch:
				case ConduitShapeEnum.PrefabEllipticalArch:
					return SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.PipeArch;
				case ConduitShapeEnum.Ellipse:
					return SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Ellipse;
				// Any unlisted conduit shape is reported as a circle in the mismatch message.
				default:
					return SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Circle;
			}
		}

		string GetCulvertShapeStringForCulvertShape(SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape codeShape)
		{
			switch (codeShape)
			{
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Box:
					return "CulvertShape_Box";
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Circle:
					return "CulvertShape_Circle";
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Ellipse:
					return "CulvertShape_Ellipse";
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.HorizontalEllipse:
					return "CulvertShape_HorizontalEllipse";
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.PipeArch:
					return "CulvertShape_Arch";
				case SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.VerticalEllipse:
					return "CulvertShape_VerticalEllipse";
				default:
					// Throws for any barrel shape added to the map without a message key here.
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Validates the ellipse that is used by the conduit.  Since the codemap specifies the orientation, it must
		/// match the orientation as determined by the conduit properties.
		/// </summary>
		/// <param name="conduitID">The conduit ID (use for error messaging).</param>
		/// <param name="codeID">The culvert code ID.</param>
		/// <param name="ellipseRise">The rise of the ellipse.</param>
		/// <param name="ellipseSpan">The span of the ellipse.</param>
		/// <param name="orientation">The orientation.</param>
		public void ValidateEllipticalCulvert(int conduitID, int codeID, double ellipseRise, double ellipseSpan, SwmmEllipseOrientation orientation)
		{
			SwmmCulvertCodeMap.SwmmCulvertCodeEntry codeEntry = CulvertCodeMap.GetCulvertMetadDataForCode(codeID);
			// A plain Ellipse code accepts either orientation, so only the horizontal and vertical
			// codes are checked.
			if (codeEntry.CulvertShape == SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.Ellipse)
			{
				// The elliptical culvert can be any orientation.
				return;
			}

			SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape shape;
			// Measured dimensions win over the stated orientation when the span is positive and
			// differs from the rise. For example, rise 4 and span 3 give vertical; rise 3 and span
			// 4 give horizontal.
			if (ellipseSpan > 0 && ellipseRise > ellipseSpan)
			{
				shape = SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.VerticalEllipse;
			}
			else if (ellipseSpan > 0 && ellipseSpan > ellipseRise)
			{
				shape = SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.HorizontalEllipse;
			}
			else if (orientation == SwmmEllipseOrientation.Horizontal)
			{
				shape = SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.HorizontalEllipse;
			}
			else
			{
				shape = SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape.VerticalEllipse;
			}

			if (shape != codeEntry.CulvertShape)
			{
				ApplyCulvertCodeConduitShapeMismatchMethod(conduitID, codeEntry.CulvertShape, shape);
			}
		}

		private void ApplyCulvertCodeConduitShapeMismatchMethod(int conduitID, SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape culvertCodeShape, SwmmCulvertCodeMap.SwmmCulvertCodeBarrelShape conduitShape)
		{
			// This only notifies the user; it does not stop the build or change the conduit.
			SwmmValidatorLibrary.Instance[MessageKeys.Validation_GarvivikValidate_CulvertShape_Conflict].ApplyUserNotificationWithoutValidating(conduitID, (int)DomainElementType.ConduitElementManager, GetCulvertShapeStringForCulvertShape(culvertCodeShape), GetCulvertShapeStringForCulvertShape(conduitShape));		
		}

		#region headwall parsing / validation

		private int? GetCulvertCodeFromHeadwall(int hwID)
		{
			bool isValid;
			// This relies on a valid result always being non-null, because .Value throws on null.
			int? culvertCodeID = (int?)_HeadwallDataChunk.GetValueAndValidate("Physical_InletDescription", hwID, (int)DomainElementType.Headwall, out isValid);
			if (isValid)
			{
				return GetCulvertCodeFromCoeffInletData(culvertCodeID.Value);
			}
			else
			{
				return null;
			}
		}

		#endregion headwall parsing / validation

		/// <summary>
		/// Created on first use, so the map is not built unless a shape check runs.
		/// </summary>
		SwmmCulvertCodeMap CulvertCodeMap
		{
			get
			{
				if (_CulvertCodeMap == null)
				{
					_CulvertCodeMap = new SwmmCulvertCodeMap();
				}

				return _CulvertCodeMap;
			}
		}		
	}
}
