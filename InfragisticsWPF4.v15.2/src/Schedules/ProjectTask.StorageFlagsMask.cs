using Infragistics.Controls.Grids;
using Infragistics.Collections;
using Infragistics.Calculations.Engine.Date;
using Infragistics.Collections.Serialization;
using Infragistics.Calculations;
using System.Xml.Serialization;
using Infragistics.Controls.Scheduling.Serialization;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Controls.Schedules.Primitives;

using Infragistics.Shared;

namespace Infragistics.Controls.Schedules
{
	#region ProjectTask Class

	/// <summary>
	/// Represents a unit of work to complete within a project.
	/// </summary>
	/// <seealso cref="ProjectTaskCollection"/>
	/// <seealso cref="Project.Tasks"/>
	public partial class ProjectTask
		: PropertyChangeNotifierExtended
		, IProjectTask
	{
		#region Static

		#region StorageProps
		// When there are lots of project tasks, the overhead of the data storage can add up and the constructor for the class makes a lot
		// of initializations of internal objects. Rather than have those objects be dynamically allocated in the constructor, we will 
		// pull those into instances of the IPropertyStorage and switch a bit on the task that indicates the storage allocation. This
		// avoids moving to arrays of objects which cost twice as much in the worst case (where at least one slot has been allocated) as 
		// dynamically allocating an object like we are doing now. Additionally, we are making it so we don't have collection when they aren't
		// configured for editing.
		//
		internal static partial class StorageProps
		{
			internal partial class Info : GanttStoragePropsInfo<ProjectTask>
			{
				/// <summary>
				/// This mask lists the internal task flags grouped into the per-task storage
				/// description; any InternalFlags member left out of it is not part of that group,
				/// so a new flag meant to belong here must be added to this expression. The members
				/// are combined with bitwise OR, so their order does not matter and a repeated
				/// member changes nothing. The mask can only tell flags apart if each member has
				/// its own bit, because two members sharing a bit would be indistinguishable inside
				/// it.
				/// </summary>
				private const InternalFlags FLAGS_MASK = InternalFlags.IsPlaceholder | InternalFlags.IsSummary | InternalFlags.NeedsVerification | InternalFlags.ProcessingDirtyProps | InternalFlags.RepositioningTask | InternalFlags.IsCritical | InternalFlags.EffortDriven | InternalFlags.ConstraintTypeHasBeenSet | InternalFlags.PreventValueSynchronization | InternalFlags.InitializeTaskAfterProjectInitialization | InternalFlags.IsMilestoneHasBeenSet | InternalFlags.OutlineLevelNeedsVerification | InternalFlags.IsLocked | InternalFlags.IsAutoLeafOutsideProjectBounds | InternalFlags.IsLoadingData | InternalFlags.IsEstimatedHasBeenSet;
			}
		} 
		#endregion // StorageProps
		#endregion // Static
	}
	#endregion // ProjectTask Class
}
