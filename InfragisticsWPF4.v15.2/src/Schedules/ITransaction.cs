/*
 * Declares a disposable transaction that can be committed or cancelled, screens task changes, and
 * exposes its root.
 */
using System;

namespace Infragistics.Controls.Schedules
{
	internal interface ITransaction : IDisposable
	{
		void Cancel();

		void Commit();

		bool OnTaskChanging(ProjectTask task);

		bool IsCancelling { get; }

		ITransaction RootTransaction { get; }
	}
}
