/*
 * Declares part of the schedule control: private flag bits and small enums, plus a nested resizer
 * host that reports the control's merged calendar-group scroll info. The flag enum packs change
 * and state markers into one value. Two composite masks group those markers into a general state
 * set and a UI state set, so several bits can be tested or cleared at once.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Infragistics.Collections;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Automation;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Shared;
namespace Infragistics.Controls.Schedules
{
	public abstract partial class ScheduleControlBase : Control, IScheduleControl, ICommandTarget, ISelectedActivityCollectionOwner
	{
		private partial class CalendarGroupResizerHost : IResizerBarHost, IScrollInfoProvider
		{
			#region Interface Implementation

			#region IScrollInfoProvider interface

			/// <summary>
			/// Reads the owning control's merged scroll info on each access instead of caching it,
			/// so the host always reflects the control's current instance.
			/// </summary>
			ScrollInfo IScrollInfoProvider.ScrollInfo { get { return _control.CalendarGroupMergedScrollInfo; } }

			#endregion
			#endregion Interface Implementation
		}
		private enum CalendarGroupsProvider { None, ControlGroups, DataManagerGroups, CurrentUser }

		internal enum ScheduleControlTemplateValue
		{
			SingleLineApptHeight,

			MoreActivityIndicatorHeight
		}

		/// <summary>
		/// Each member is a distinct single bit, so markers can be combined with bitwise OR and
		/// tested independently.
		/// </summary>
		[Flags]
		private enum InternalFlags : long
		{
			SelectedTimeRangeChanged				= 0x01,
			CalendarGroupsChanged					= 0x02,
			DataManagerChanged						= 0x04,
			VisibleDatesChanged						= 0x08,
			CurrentDateChanged						= 0x10,
			CalendarGroupsResolvedChanged			= 0x20,
			/// <summary>
			/// This bit belongs to neither composite mask below, so clearing by mask leaves it set.
			/// </summary>
			SupportedActivityTypes					= 0x40,
			ActiveCalendarOrGroup					= 0x80,
			MergedScrollInfosChanged				= 0x1000,
			TimeslotPanelExtents					= 0x2000,
			ActivitySelectionChanged				= 0x4000,
			NotifyPanelVisibleDateChange			= 0x8000,
			NotifyCurrentUserChange					= 0x10000,
			ClickToAddEnabledChange					= 0x20000,
			OfficeEmulationModeChange				= 0x40000,
			IsInitializing							= 0x00400000,
			IsVerifyingState						= 0x00800000,
			RestoreSelectedTimeRange				= 0x01000000,
			InitializeTemplatePanel					= 0x02000000,
			BrushVersionBindingRetryFailed			= 0x04000000,
			IsAllDaySelection						= 0x08000000,
			IsChangingCalendarViaMouse				= 0x10000000,

			/// <summary>
			/// ORs 0x01, 0x02, 0x04, 0x08, 0x10, 0x20 and 0x80 to give 0xBF.
			/// </summary>
			AllVerifyStateFlags = SelectedTimeRangeChanged | CalendarGroupsChanged | DataManagerChanged | VisibleDatesChanged | CurrentDateChanged | CalendarGroupsResolvedChanged | ActiveCalendarOrGroup,
			/// <summary>
			/// ORs the seven bits from 0x1000 through 0x40000 to give 0x7F000, which shares no bits
			/// with the mask above.
			/// </summary>
			AllVerifyUIStateFlags				= MergedScrollInfosChanged | TimeslotPanelExtents | ActivitySelectionChanged | NotifyPanelVisibleDateChange | NotifyCurrentUserChange | ClickToAddEnabledChange | OfficeEmulationModeChange
		}
	}
}
