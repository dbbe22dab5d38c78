using Infragistics;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents information about a scheduling link between two different <see cref="ProjectTask"/> objects.  
	/// </summary>
	/// <remarks>
	/// <p class="body">A dependency consists of a <see cref="From"/> task, a <see cref="To"/> task and a <see cref="Link"/> that indicates the scheduling relationship
	/// between those two tasks based on different points of the task such as finish to start. When a dependency is defined on a task, it can be accessed
	/// using either the <see cref="ProjectTask.Predecessors"/> or <see cref="ProjectTask.Successors"/> collection of links by differentiating whether the owner
	/// task is the source of the link or the destination of the link.</p>
	/// </remarks>
	/// <seealso cref="ProjectTask.Predecessors"/>
	/// <seealso cref="ProjectTask.Successors"/>
	public class ProjectTaskDependency : IEquatable<ProjectTaskDependency>
	{
		#region Member Variables

		/// <summary>
		/// Splits the id from the link code only when ids are supplied or read through a delegate,
		/// for example "A:SS".
		/// </summary>
		internal const char ID_SEPARATOR = ':';

		private ProjectTaskLinkType _link;
		private ProjectTask _from;
		private ProjectTask _to;
		private ProjectDuration _lag;

		/// <summary>
		/// Inverse of the link switch in Parse; ToString reads these codes back out.
		/// </summary>
		private static readonly Dictionary<ProjectTaskLinkType, string> _linkStrings = new Dictionary<ProjectTaskLinkType, string>
		{
			{ ProjectTaskLinkType.FinishToStart, "FS"},
			{ ProjectTaskLinkType.FinishToFinish, "FF"},
			{ ProjectTaskLinkType.StartToStart, "SS"},
			{ ProjectTaskLinkType.StartToFinish, "SF"}
		};

		#endregion // Member Variables

		#region Constructor

		static ProjectTaskDependency()
		{
			g_listParser = ListParser.CreateDefault(ID_SEPARATOR);
		}

		internal static readonly ListParser g_listParser;

		/// <summary>
		/// Creates a new ProjectTaskDependency instance.
		/// </summary>
		/// <param name="from">The owner task.</param>
		/// <param name="to">The other task.</param>
		/// <param name="link">The link type.</param>
		/// <param name="lag">The amount of lag between the tasks.</param>
		public ProjectTaskDependency(ProjectTask from, ProjectTask to, ProjectTaskLinkType link, ProjectDuration lag)
			: this(from, to, link)
		{
			_lag = lag;
		}

		/// <summary>
		/// Creates a new ProjectTaskDependency instance.
		/// </summary>
		/// <param name="from">The owner task.</param>
		/// <param name="to">The other task.</param>
		/// <param name="link">The link type.</param>
		public ProjectTaskDependency(ProjectTask from, ProjectTask to, ProjectTaskLinkType link)
		{
			CoreUtilities.ValidateNotNull(from);
			CoreUtilities.ValidateNotNull(to);
			_from = from;
			_to = to;
			_link = link;
			_lag = ProjectDuration.Null;
		}

		#endregion // Constructor

		#region Base Class Overrides

		#region Equals

		/// <summary>
		/// Returns a boolean indicating if the links are equal.
		/// </summary>
		/// <param name="obj">Link to be compared</param>
		public override bool Equals(object obj)
		{
			return Equals(obj as ProjectTaskDependency);
		}

		#endregion // Equals

		#region GetHashCode

		/// <summary>
		/// Returns the hash code for this link.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// Built from the same four fields Equals compares, so equal links hash alike.
			return _from.GetHashCode() ^ _to.GetHashCode() ^ _link.GetHashCode() ^ _lag.GetHashCode();
		}

		#endregion // GetHashCode

		#endregion // Base Class Overrides

		#region Properties

		#region From

		/// <summary>
		/// Returns the owner task of the link.
		/// </summary>
		/// <seealso cref="To"/>
		/// <seealso cref="Link"/>
		/// <seealso cref="Lag"/>
		public ProjectTask From { get { return _from; } }

		#endregion // From

		#region To

		/// <summary>
		/// Returns the other task relative to which the link exists.
		/// </summary>
		/// <seealso cref="From"/>
		/// <seealso cref="Link"/>
		/// <seealso cref="Lag"/>
		public ProjectTask To { get { return _to; } }

		#endregion // To 

		#region Link

		/// <summary>
		/// Returns the type of link that exists between the tasks.
		/// </summary>
		public ProjectTaskLinkType Link { get { return _link; } }

		#endregion // Link

		#region Lag

		/// <summary>
		/// Gets the amount of lag.
		/// </summary>
		public ProjectDuration Lag { get { return _lag; } }

		#endregion // Lag

		#region GetResolvedLag

		/// <summary>
		/// A percent lag becomes a duration taken from the From task's scheduled duration. It uses
		/// that duration's format (the elapsed variant for ElapsedPercent) and its estimated flag.
		/// Other formats are returned unchanged.
		/// </summary>
		internal ProjectDuration GetResolvedLag()
		{
			// if the lag format is percent then get the datespan in 
			// the duration using a similar format to the source task
			// and compensate for the elapsed status of the source task.
			//
			ProjectDuration lag = this.Lag;
			switch (lag.Format)
			{
				case ProjectDurationFormat.ElapsedPercent:
				case ProjectDurationFormat.Percent:
					ProjectDuration fromDuration = this.From.ScheduledDuration;

					ProjectDurationFormat format = fromDuration.Format;

					if (lag.Format == ProjectDurationFormat.ElapsedPercent)
						format = ProjectUtilities.ToElapsed(format);

					return new ProjectDuration(ProjectUtilities.GetPercentageOfTime(fromDuration.Duration, (decimal)lag.Duration.TotalMinutes * 10),
						format, fromDuration.IsEstimated);
			}


			return this.Lag;
		}

		#endregion // GetResolvedLag

		#endregion // Properties

		#region Methods

		#region Public

		#region Equals

		/// <summary>
		/// Returns the boolean indicating whether the ProjectTaskDependency are equal.
		/// </summary>
		/// <param name="other">ProjectTaskDependency for comparison</param>
		public bool Equals(ProjectTaskDependency other)
		{
			return other != null && other._from == _from && other._to == _to && other._link == _link && other._lag == _lag;
		}

		#endregion // Equals

		#endregion // Public

		#region Private

		#region Create

		/// <summary>
		/// For a predecessor list, the other task is From and the owner is To; for a successor list
		/// it is the reverse.
		/// </summary>
		internal static ProjectTaskDependency Create(ProjectTask owner, bool isPredecessors, ProjectTask task, ProjectTaskLinkType link, ProjectDuration lag)
		{
			return new ProjectTaskDependency(isPredecessors ? task : owner,
				isPredecessors ? owner : task,
				link, lag);
		}

		#endregion // Create

		#region Parse

		/// <summary>
		/// Without a retriever, the id runs up to the first F or S letter: "3FS+2d" gives id "3",
		/// link "FS" and lag "+2d". With a retriever, the text is split at the separator, and the
		/// separator itself is skipped: "A:SS-1d" gives id "A", link "SS" and lag "-1d". With no
		/// link text, the link is FinishToStart with no lag. Failures throw ArgumentException.
		/// </summary>
		internal static ProjectTaskDependency Parse(string strDependency, ProjectTask parent, bool isPredecessor,
			CultureInfo culture, int minutesPerDay = 480, int minutesPerWeek = 2400,
			int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days,
			Func<string, ProjectTask> idToTaskRetriever = null)
		{
			string strId;
			string strLink = null;
			string strLag = null;

			strLink = null; strId = null;

			ProjectTaskLinkType link = ProjectTaskLinkType.FinishToStart;
			ProjectDuration lag = ProjectDuration.Null;

			int index;

			if (idToTaskRetriever != null)
			{
				index = g_listParser.GetNextSeparator(strDependency, 0);
			}
			else
			{
				index = strDependency.IndexOfAny(new char[] { 'F', 'S', 'f', 's' });
			}

			if (index < 0)
				strId = strDependency;
			else
			{
				strId = strDependency.Substring(0, index);

				if (idToTaskRetriever != null)
					index++;

				// Math.Min keeps a lone trailing letter in range. "3F" yields link "F", which then
				// fails as an unknown type.
				strLink = strDependency.Substring(index, Math.Min(2, strDependency.Length - index));

				if (strDependency.Length > index + 2)
					strLag = strDependency.Substring(index + 2);
			}

			bool parsedLink = true;
			bool parsedLag = true;

			// the link type string was specified
			if (!string.IsNullOrWhiteSpace(strLink))
			{
				strLink = strLink.Trim().ToUpper(culture);

				switch (strLink)
				{
					case "FF":
						link = ProjectTaskLinkType.FinishToFinish;
						break;
					case "FS":
						link = ProjectTaskLinkType.FinishToStart;
						break;
					case "SF":
						link = ProjectTaskLinkType.StartToFinish;
						break;
					case "SS":
						link = ProjectTaskLinkType.StartToStart;
						break;
					default:
						parsedLink = false;
						break;
				}
			}

			if (!string.IsNullOrWhiteSpace(strLag))
			{
				if (!ProjectDurationConverter.TryParse(strLag, culture, out lag, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit, false))
					parsedLag = false;
			}

			// try to get to the task with an explicit task id
			IProjectTask toTask;
			if (idToTaskRetriever != null)
			{
				toTask = idToTaskRetriever(strId);
			}
			else
			{
				int taskID;

				if (!int.TryParse(strId, out taskID))
				{
					// If the link or lag also failed, the split itself is suspect, so the whole
					// input is reported instead of the id part.
					if (!parsedLink || !parsedLag)
						strId = strDependency;

					throw new ArgumentException(Project.GetString("LE_InvalidDependencyLinkTaskIdAsInt", strId));
				}

				toTask = parent.TaskFromId(taskID);
			}

			if (!parsedLink)
				throw new ArgumentException(Project.GetString("LE_InvalidDependencyLinkType", strLink));

			if (!parsedLag)
				throw new ArgumentException(Project.GetString("LE_InvalidDependencyLinkLag", strLag));

			// Also catches a null lookup result, since null is never a ProjectTask.
			if (!(toTask is ProjectTask))
				throw new ArgumentException(Project.GetString("LE_InvalidDependencyLinkTaskId", strId));

			return Create(parent, isPredecessor, toTask as ProjectTask, link, lag);
		}

		#endregion // Parse 

		#region ToString

		/// <summary>
		/// Writes text Parse accepts. The link code is omitted only for FinishToStart with no lag.
		/// It is written whenever there is a lag, because Parse reads the two characters after the
		/// id as the link, so "3+2d" would fail.
		/// </summary>
		internal void ToString(bool isPredecessor, StringBuilder sb, IFormatProvider formatProvider,
			int minutesPerDay = 480, int minutesPerWeek = 2400,
			int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days,
			Func<ProjectTask, string> idProvider = null)
		{
			bool isP = isPredecessor;
			ProjectTask other = isP ? this.From : this.To;

			if (idProvider != null)
				sb.Append(idProvider(other));
			else
				sb.Append(other.Id);

			ProjectDuration duration = this.Lag;
			bool hasLag = duration.Duration != TimeSpan.Zero;

			if (this.Link != ProjectTaskLinkType.FinishToStart ||
				hasLag)
			{
				// Matches Parse, which expects the separator only when a retriever is used.
				if (idProvider != null)
					sb.Append(ID_SEPARATOR);

				sb.Append(_linkStrings[this.Link]);
			}

			if (hasLag)
			{
				// Only positive lag gets an explicit '+'; negative lag gets none added.
				if (duration.Duration > TimeSpan.Zero)
					sb.Append('+');

				sb.Append(ProjectDurationConverter.ToString(duration, "G", formatProvider,
					minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit));
			}
		}

		#endregion // ToString 

		#endregion // Private
		#endregion // Methods
	}
}
