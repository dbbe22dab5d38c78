/*
 * Parts of the gantt control that provide row indentation and expand state for task rows, plus a
 * set of internal bit flags. BindingCache builds bindings whose source is the gantt itself, so
 * each path resolves through whichever Project the gantt currently holds.
 * TaskExpandableInfoProvider listens to its data item, that item's Project and project settings,
 * and marks its state dirty whenever a value behind the indent, the expanded flag or the indicator
 * changes. InternalFlags ends with AllVerifyStateFlags, a combined mask.
 */
using System;
using System.Windows.Data;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		private partial class BindingCache
		{
			/// <summary>
			/// The gantt must not be null, since every binding below uses it as Source. The paths
			/// are relative to it, so a new Project on the gantt changes what they resolve to.
			/// </summary>
			internal BindingCache(XamGantt gantt)
			{
				CoreUtilities.ValidateNotNull(gantt);

				_gantt = gantt;

				DaysPerMonthBinding = new Binding("Project.SettingsResolved.DaysPerMonth") { Source = gantt };
				MinutesPerDayBinding = new Binding("Project.SettingsResolved.MinutesPerDay") { Source = gantt };
				MinutesPerWeekBinding = new Binding("Project.SettingsResolved.MinutesPerWeek") { Source = gantt };
				DurationFormatBinding = new Binding("Project.SettingsResolved.DurationFormat") { Source = gantt };
				DurationStringFormatBinding = new Binding("Project.SettingsResolved.DurationStringFormat") { Source = gantt };
				ManualValueTextBlockStyleBinding = new Binding("ManualValueTextBlockStyle") { Source = gantt };
				LocalTimeZoneTokenBinding = new Binding("Project.TimeZoneInfoProviderResolved.LocalToken") { Source = gantt };
				DefaultStartTimeBinding = new Binding("Project.SettingsResolved.DefaultStartTime") { Source = gantt };
				DefaultFinishTimeBinding = new Binding("Project.SettingsResolved.DefaultFinishTime") { Source = gantt };
			}
		}

		private class TaskExpandableInfoProvider : ExpandableColumnInfoProvider
		{
			private Project _project;

			public TaskExpandableInfoProvider()
			{
			}

			/// <summary>
			/// The indent is the task's OutlineLevel plus 1 when the project shows its root task.
			/// For example, a task at OutlineLevel 2 with the root visible gets 3; a non-task item
			/// with no project gets 0.
			/// </summary>
			protected internal override int GetIndentLevel()
			{
				int indentLevel = 0;

				if (_project != null && _project.SettingsResolved.IsRootTaskVisible)
					indentLevel++;

				IProjectTask task = DataItem as IProjectTask;

				if (task != null)
					indentLevel += task.OutlineLevel;

				return indentLevel;
			}

			protected internal override bool IsExpanded
			{
				get
				{
					IProjectTask task = DataItem as IProjectTask;
					return task != null && task.IsExpanded;
				}
				set
				{
					IProjectTask task = DataItem as IProjectTask;

					if (task != null)
						task.IsExpanded = value;
				}
			}

			protected internal override bool IsExpansionIndicatorVisible
			{
				get
				{
					IProjectTask task = DataItem as IProjectTask;
					return task != null && task.IsSummary;
				}
			}

			/// <summary>
			/// Moves the listener registration from the old item to the new one, so that only the
			/// current item's changes reach OnSubObjectPropertyChanged. It then tracks the new
			/// task's Project, or null for a non-task item.
			/// </summary>
			protected override void OnDataItemChanged(object oldValue, object newValue)
			{
				ISupportPropertyChangeNotifications oldNotifier = oldValue as ISupportPropertyChangeNotifications;
				ISupportPropertyChangeNotifications newNotifier = newValue as ISupportPropertyChangeNotifications;

				if (oldNotifier != null)
					((ITypedSupportPropertyChangeNotifications<object, string>)oldNotifier).RemoveListener(this);

				if (newNotifier != null)
					((ITypedSupportPropertyChangeNotifications<object, string>)newNotifier).AddListener(this, true);

				IProjectTask newTask = newValue as IProjectTask;
				this.Project = newTask == null ? null : newTask.Project;
			}

			/// <summary>
			/// A project's Settings and IsRootTaskVisible affect the indent. OutlineLevel,
			/// IsSummary and IsExpanded affect the indent, indicator and expanded state, and a
			/// task's Project change re-targets the project listener. Base handling runs for every
			/// notification.
			/// </summary>
			internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
			{
				if (sender == _project)
				{
					if (property == "Settings")
						DirtyState();
				}
				else if (sender is ProjectSettings)
				{
					if (property == "IsRootTaskVisible")
						DirtyState();
				}
				else if (sender is IProjectTask && sender == DataItem)
				{
					switch (property)
					{
						case "OutlineLevel":
						case "IsSummary":
						case "IsExpanded":
							DirtyState();
							break;
						case "Project":
							this.Project = ((IProjectTask)sender).Project;
							DirtyState();
							break;
					}
				}

				base.OnSubObjectPropertyChanged(sender, property, extraInfo);
			}

			/// <summary>
			/// The setter acts only when the project changes. It passes _project by ref to
			/// ScheduleUtilities.ManageListenerHelper, which updates the field and this provider's
			/// listener registration.
			/// </summary>
			internal Project Project
			{
				get { return _project; }
				private set
				{
					if (value != _project)
						ScheduleUtilities.ManageListenerHelper<Project>(ref _project, value, this, true);
				}
			}
		}

		[Flags]
		private enum InternalFlags : long
		{
			ProjectChanged = 1L,
			ViewKeyChanged = 2L,
			ViewChanged = 4L,
			ProjectDates = 8L,
			TimescaleInfo = 16L,
			GridSelectionChanged = 64L,
			SelectedTaskProperties = 128L,
			NotifyCanExecuteChanged = 256L,
			TableColumnsChanged = 512L,
			TimescaleChanged = 1024L,
			RowHeights = 2048L,
			ActiveTask = 4096L,
			KeyedColumnSettings = 8192L,
			ColumnSettings = 16384L,
			InitializingScrollBars = 8589934592L,
			InitializingVisibleDateRange = 17179869184L,
			/// <summary>
			/// 16351 is 16383 minus 32: bits 0 to 13 except the unused bit 5. That is
			/// ProjectChanged through KeyedColumnSettings, but not ColumnSettings (16384) or the
			/// two Initializing flags.
			/// </summary>
			AllVerifyStateFlags = 16351L,
		}
	}
}
