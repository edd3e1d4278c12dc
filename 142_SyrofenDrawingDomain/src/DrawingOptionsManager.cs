/*
 * Presents one DrawingOptions object through the object-list manager framework so its settings can
 * be edited as fields. SupportedFields builds seven field models, and each pairs an attribute
 * definition with the name of the matching DrawingOptions property. The connection string,
 * workspace type and aerial view settings are not offered as fields. Commit leaves the options
 * unchanged.
 */
namespace Syrofen.Drawing.Domain
{
	using System;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Storage;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class DrawingOptionsManager : ObjectListManagerBase
	{
		/// <summary>
		/// The given options become element 0 of the list, which Commit later reads back.
		/// </summary>
		public DrawingOptionsManager(DrawingOptions drawingOptions)
		{
			Elements().Add(
				drawingOptions);
		}

		public override Type ElementType
		{
			get
			{
				return typeof(DrawingOptions);
			}
		}

		public override FieldCollection SupportedFields()
		{
			FieldCollection modelarr = new FieldCollection();
			modelarr.Add(this.NewScaled());
			modelarr.Add(this.NewScale());
            modelarr.Add(this.NewScaleSI());
			modelarr.Add(this.NewSymbolSizeMultiplier());
			modelarr.Add(this.NewTextHeightMultiplier());
			modelarr.Add(this.NewAlignTextWithPipes());
			modelarr.Add(this.NewApplyColorCodingToText());
			return modelarr;
		}

		public override int Commit() 
		{
			DrawingOptions options = (DrawingOptions) Elements()[0];
			
			// Nothing is written anywhere, and the method returns 0 whatever state the options are
			// in.
			return 0;
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The new object is not reset, so its fields hold false, zero and null until
			// ResetDefaults or Read runs.
			return new DrawingOptions();
		}

		private IField NewScaled()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"Scaled",
				typeof(bool),
				null,
				Unit.None,
				ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
				"scaled",
				null,
				null,
				null), this, "Scaled");
		}

		private IField NewScale()
		{
			// Scale is defined in inches and ScaleSI below in centimeters. Both use
			// DrawingOptions.ScaleValidater, the same check the Scale and ScaleSI setters apply.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"Scale",
				typeof(double),
				"length",
				Unit.Inches,
				DrawingOptions.ScaleValidater,
				"scaleus",
				null,
				null,
				((double)0)), this, "Scale");

		}

        private IField NewScaleSI()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ScaleSI",
                typeof(double),
                "length",
                Unit.Centimeters,
                DrawingOptions.ScaleValidater,
                "scalesi",
                null,
                null,
                ((double)0)), this, "ScaleSI");

        }

		private IField NewSymbolSizeMultiplier()
		{
			// The multiplier fields are unitless and reuse the validators of their matching
			// DrawingOptions setters.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"SymbolSizeMultiplier",
				typeof(double),
				"coefficient",
				Unit.UnitlessUnit,
				DrawingOptions.SymbolSizeMultiplierValidater,
				"symbolsizemultiplier",
				null,
				null,
				((double)0)), this, "SymbolSizeMultiplier");
			
		}

		private IField NewTextHeightMultiplier()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"TextHeightMultiplier",
				typeof(double),
				"coefficient",
				Unit.UnitlessUnit,
				DrawingOptions.TextHeightMultiplierValidater,
				"textheightmultiplier",
				null,
				null,
				((double)0)), this, "TextHeightMultiplier");
			
		}

		private IField NewAlignTextWithPipes()
		{
			// The two text flags pass no validator, unlike the numeric fields.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"AlignTextWithPipes"
				, typeof(bool)
				, "none"
				, Unit.None
				, null
				, "aligntextwithpipes"
				, null 
				, null 
				, true), this, "AlignTextWithPipes");
		}

		private IField NewApplyColorCodingToText()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
				"ApplyColorCodingToText"
				, typeof(bool)
				, "none"
				, Unit.None
				, null
				, "ApplyColorCodingToText"
				, null 
				, null 
				, true), this, "ApplyColorCodingToText"); 
		}
	}
}
