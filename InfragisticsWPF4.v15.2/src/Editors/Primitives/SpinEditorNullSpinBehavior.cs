/*
 * Defines three values, 0 to 2, selecting a spin editor's null-spin behavior.
 */
namespace Infragistics.Controls.Editors.Primitives
{
	public enum SpinEditorNullSpinBehavior
	{
		DisableSpin = 0,
		UseMinimumOrMaximum = 1,
		UseNullSpinValue = 2,
	}
}
