using Infragistics;
using Infragistics.Collections;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Used to define the currently assigned resources to a <see cref="ProjectTask"/>.
	/// </summary>
	/// <remarks>
	/// <p class="body">A collection of these objects defines the <see cref="ProjectTask.Resources"/> collection for each <see cref="ProjectTask"/>. Each item must
	/// reference a <see cref="ProjectResource"/> object via the <see cref="ResourceId"/> property as well as the number of units assigned as defined
	/// by the <see cref="Units"/> property.</p>
	/// </remarks>
	/// <seealso cref="Project.Resources"/>
	/// <seealso cref="ProjectResource"/>
	/// <seealso cref="ProjectTask.Resources"/>
	public class ProjectTaskResource
	{
		#region Member Variables

		private string _resourceId;
		/// <summary>
		/// 1 means 100 percent of the resource.
		/// </summary>
		private decimal _units = 1;
		private static readonly decimal MinUnits = 0;
		private static readonly decimal MaxUnits = 1000000000;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Creates a new ProjectTaskResource instance.
		/// </summary>
		/// <param name="resourceId">Resource id of the resource to be assigned.</param>
		/// <param name="units">Resource unit(s) to be assigned.</param>
		public ProjectTaskResource(string resourceId, decimal units = 1)
		{
			if (string.IsNullOrEmpty(resourceId))
				throw new ArgumentException();

			// Negative units throw, while values above MaxUnits are clamped without error. The
			// MinUnits bound in the clamp can no longer change anything after this check.
			if (units < 0)
				throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnitValue", units, MinUnits, MaxUnits) );

			_units = Math.Max(Math.Min(units, MaxUnits), MinUnits);
			_resourceId = resourceId;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the resource id of the resource that is being assigned to make <see cref="ProjectTask.ScheduledDuration"/>.
		/// </summary>
		/// <seealso cref="Units"/>
		/// <seealso cref="ProjectResource.Id"/>
		/// <seealso cref="ProjectTask.Resources"/>
		public string ResourceId { get { return _resourceId; } }

		/// <summary>
		/// Gets the number of resource units that will be assigned to make <see cref="ProjectTask.ScheduledDuration"/>.
		/// </summary>
		/// <seealso cref="ResourceId"/>
		/// <seealso cref="ProjectResource.Id"/>
		/// <seealso cref="ProjectTask.Resources"/>
		public decimal Units { get { return _units; } }

		#endregion // Properties

		#region Methods

		#region Parse

		/// <summary>
		/// "Name[50%]" gives units 0.5, and "Name" gives 1. Blank input returns null instead of
		/// throwing.
		/// </summary>
		internal static ProjectTaskResource Parse(string strResource, CultureInfo culture)
		{
			if (string.IsNullOrWhiteSpace(strResource))
				return null;

			string resourceId;
			decimal units = 1;

			int left = strResource.IndexOf('[');
			// The first '[' and the last ']' are used. Text after ']' is ignored, and a ']' with
			// no '[' is an error.
			int right = strResource.LastIndexOf(']');

			// parse any number specification
			if (left < 0)
			{
				if (right >= 0)
					throw new ArgumentException(Project.GetString("LE_InvalidProjectResourceName"));

				resourceId = strResource;
			}
			else
			{
				resourceId = strResource.Substring(0, left);

				if (right < 0)
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnitClosing"));

				if (right == left + 1)
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnits", string.Empty));

				string unitString = strResource.Substring(left + 1, right - (left + 1));
				// The percent symbol is optional, so "50" and "50%" both become 0.5.
				unitString = unitString.Replace(culture.NumberFormat.PercentSymbol, string.Empty);

				if (!decimal.TryParse(unitString, NumberStyles.Number, culture, out units))
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnits", unitString));

				// Units are always read as a percentage, so "[2]" is 0.02.
				units /= 100;
			}

			// remove any extraneous spaces and check for the resource id being empty
			resourceId = resourceId.Trim();
			if (string.IsNullOrEmpty(resourceId))
				throw new ArgumentException(Project.GetString("LE_InvalidProjectResourceName"));

			return new ProjectTaskResource(resourceId, units);
		}

		#endregion // Parse 

		#region ToString

		internal void ToString(StringBuilder sb, Func<ProjectTaskResource, string> getName)
		{
			sb.Append(getName(this));

			// Full units are omitted. P0 rounds to whole percents, so 0.333 is written as 33
			// percent and parses back as 0.33.
			if (this.Units != 1)
				sb.AppendFormat("[{0:P0}]", this.Units);
		}

		#endregion // ToString 

		#endregion // Methods
	}
}
