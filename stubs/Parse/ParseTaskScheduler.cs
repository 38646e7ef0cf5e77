// Part of the Parse SDK stand-in: where continuations of its tasks run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	/// <summary>
	/// The Parse stand-in answers with finished tasks. A ContinueWith on a finished task still
	/// goes to TaskScheduler.Current, which on the engine's thread is the thread pool, so the
	/// game's continuations would race its frames. Code run through Run has this scheduler as
	/// TaskScheduler.Current, and it runs every task given to it at once on the calling thread:
	/// a continuation runs before ContinueWith returns, and the ones it starts do the same.
	/// </summary>
	public class ParseTaskScheduler : TaskScheduler
	{
		static readonly ParseTaskScheduler instance = new ParseTaskScheduler();

		/// <summary>Runs body on this thread so that its ContinueWith calls run inline.</summary>
		public static void Run(Action body)
		{
			Task task = new Task(body);
			task.RunSynchronously(instance);
			task.GetAwaiter().GetResult();
		}

		protected override void QueueTask(Task task)
		{
			TryExecuteTask(task);
		}

		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
		{
			return TryExecuteTask(task);
		}

		protected override IEnumerable<Task> GetScheduledTasks()
		{
			return new Task[0];
		}
	}
}
