/*
 * Holds one conduit size record as public fields: shape and material text, a label, a status,
 * dimensions, full area, and values named for several friction formulas. It also holds a catalog
 * class id, a shape type code and a Guid. It has no behaviour; callers fill and read the fields
 * directly.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.MX.Data;
using Bentley.MXDrainage.Interop.MXDrainage;

namespace Syrofen.MX.Importers {
	public class SizeData {
		public string	shape;
		public string	material;
		public string	label;
		public int		status;
		public double	rise;
		public double	span;
		public double	topRadius;
		public double	bottomRadius;
		public double	bottomDistance;
		public double	cornerRadius;
		public double	fullArea;
		public double	mannings;
		public double	kutters;
		public double	darcy;
		public double	hazen;
		public double	thickness;
		public Char		id;
		public int		CatalogConduitClassID;
		public int		shapeType;
		public Guid		Size;
	}
}
