/*
 * Declares small internal primitives: a yes/no enum whose members carry SRDescription resource
 * keys, placement enums for drop-downs and info tips, and an interface to add and remove
 * ElementLayerPanel children.
 */
using Infragistics;

namespace Infragistics.Controls.Primitives
{
	internal enum BooleanEnum
	{
		[SRDescription("BooleanEnum_No")]
		No = 0,
		[SRDescription("BooleanEnum_Yes")]
		Yes = 1,
	}

	internal enum DropDownPlacementMode
	{
		Relative = 1,
		Bottom = 2,
		Right = 4,
	}

	internal interface IElementLayerContainer<TControl> where TControl : class
	{
		void AddChild(ElementLayerPanel<TControl> layer);

		void RemoveChild(ElementLayerPanel<TControl> layer);
	}

	internal enum InfoTipPlacement
	{
		AboveExclusionAndLeftOfMouse = 0,
		LeftOfExclusionAndAboveMouse = 1,
		UseRelativePoint = 2,
	}
}
