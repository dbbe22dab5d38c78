/// <summary>
/// Holds constant strings naming this assembly's string resources, assembly name, product,
/// description base and product title suffix.
/// </summary>
internal class AssemblyRef
{
	public const string BaseResourceName = "Infragistics.Controls.Schedules.strings";
	internal const string AssemblyName = "InfragisticsWPF4.Controls.Schedules.XamGantt.v15.2";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Gantt Component for WPF";
	internal const string ProductTitleSuffix = "";

	public AssemblyRef()
	{
	}
}
