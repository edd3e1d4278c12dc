/*
 * Enumerated member whose new fields come from a field manager passed at construction. NewField
 * asks that manager for a support-element field with the given name, scoped to this member's
 * element type ID.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls
{
public class ControlsEnumeratedMember : EnumeratedMemberBase
{
	public ControlsEnumeratedMember( IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute, int elementTypeId, IFieldManager fieldManager ) :
	base( enumeratedTypeMember, parentAttribute, elementTypeId )
	{
        FieldManager = fieldManager;
	}

    protected override IField NewField( string attributeTypeName )
    {
        return FieldManager.SupportElementField( attributeTypeName, ElementTypeID );
    }

    private IFieldManager FieldManager
    {
        get;
        set;
    }
}
}
