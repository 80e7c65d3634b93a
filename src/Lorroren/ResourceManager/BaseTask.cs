using System;

namespace Lorroren.ResourceManager
{
	/// <summary>
	/// A task counts the loads it starts in downloadCount; each load reports once through
	/// afterDownload or afterError. OnFinish is raised once, when every load has reported (at once
	/// for a task without loads), with true when none failed and the last error otherwise.
	/// </summary>
	public abstract class BaseTask : IDisposable
	{
		protected int downloadCount;
		protected bool started;
		private int downloadedCount;
		private int errorCount;
		private Exception lastError;
		private bool finished;
		private bool disposed;

		public event Action<bool, Exception> OnFinish;

		public int DownloadCount
		{
			get { return downloadCount; }
		}

		public int DownloadedCount
		{
			get { return downloadedCount; }
		}

		public void Start()
		{
			if (started)
			{
				return;
			}
			started = true;
			start();
			checkFinish();
		}

		protected abstract void start();

		protected virtual void dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				dispose(true);
			}
		}

		protected void afterDownload()
		{
			++downloadedCount;
			checkFinish();
		}

		protected void afterError(Exception error)
		{
			++errorCount;
			lastError = error;
			checkFinish();
		}

		private void checkFinish()
		{
			if (!started || finished || downloadedCount + errorCount < downloadCount)
			{
				return;
			}
			finished = true;
			if (OnFinish != null)
			{
				OnFinish(errorCount == 0, lastError);
			}
		}
	}
}
