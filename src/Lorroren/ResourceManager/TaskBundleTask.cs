/*
 * Groups other tasks under one parent task, which reports to its base class as each child
 * finishes. Starting the bundle adds up the children's download counts, subscribes to each child's
 * finish event and only then starts them all. Disposing the bundle disposes every child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lorroren.ResourceManager
{
    public class TaskBundleTask : BaseTask
    {
        /// <summary>
        /// A set, so adding the same task twice keeps only one copy.
        /// </summary>
        private HashSet<BaseTask> tasks = new HashSet<BaseTask>();

        /// <inheritdoc />
        protected override void dispose(bool disposing = false)
        {
            ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.Log("[ResourceManager] TaskBundleTask.Dispose()");
            foreach (var task in tasks)
            {
                task.Dispose();
            }
            tasks.Clear();
        }

        /// <inheritdoc />
        protected override void start()
        {
            ValbeTec.StaticUnityLoggerT<ResourceManagerLogger>.Log("[ResourceManager] TaskBundleTask.Start()");
            var taskList = tasks.ToList();
            taskList.ForEach(
                task =>
                {
                    downloadCount += task.DownloadCount;
                    // Every child is subscribed before any is started, so a child that finishes
                    // inside its own Start still reports.
                    task.OnFinish += taskOnFinish;
                }
            );
            taskList.ForEach(task => task.Start());
        }

        private void taskOnFinish(bool completed, Exception error)
        {
            // A child that completed reports as a download; otherwise its error is passed on.
            if (completed)
            {
                afterDownload();
            }
            else
            {
                afterError(error);
            }
        }

        public void AddTask(BaseTask task)
        {
            tasks.Add(task);
        }
    }
}
