/*
 * Collects resource load operations into one task and hands them all to the load-asset scheduler
 * when the task starts. Each Load method builds an operation and adds it to downloadCount. It then
 * hooks the operation's load and error events to the base task's afterDownload and afterError.
 * Loads must be requested before Start; after that they are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Coroutines;
using Lorroren.ResourceManager;

namespace Lorroren.ResourceManager
{
    public class ResourceTask : BaseTask
    {
        /// <summary>
        /// Filled by the Load methods; start sends the operations to the scheduler in the order
        /// they were added.
        /// </summary>
        private List<IOperation> operations = new List<IOperation>();

        /// <inheritdoc />
        protected override void dispose(bool disposing)
        {
            // Drops the references to the operations; it does not cancel them.
            operations.Clear();
        }

        /// <inheritdoc />
        protected override void start()
        {
            operations.ForEach(
                ope => OperationScheduler<LoadAssetOperationScheduler>.Enqueue(ope)
            );
        }

        #region Download Bytes
        public void LoadBytes(
            ResourceCategory category
            , string filePath
            , Action<byte[]> onLoad = null)
        {
            // Once the task has started, its operations are already enqueued, so a late request
            // would never run. It is dropped silently and onLoad is never called.
            if (started)
            {
                return;
            }
            var operation = new LoadBytesOperation(category, filePath);
            operations.Add(operation);
            ++downloadCount;
            // The caller's callback runs before afterDownload; if the callback is null, only
            // afterDownload runs.
            operation.OnLoad.AddOnce(bytes => { if (onLoad != null) { onLoad(bytes); } afterDownload(); });
            operation.OnError.AddOnce(error => { afterError(error); });
        }

        public void LoadBytes(string filePath, Action<byte[]> onLoad = null)
        {
            // Without a category, the operation's default category is used.
            LoadBytes(LoadBytesOperation.DefaultCategory, filePath, onLoad);
        }
        #endregion

        #region Download Text
        public void LoadText(
            ResourceCategory category
            , string filePath
            , Action<string> onLoad = null)
        {
            if (started)
            {
                return;
            }
            var operation = new LoadTextOperation(category, filePath);
            operations.Add(operation);
            ++downloadCount;
            // Same wiring as LoadBytes, with the string result passed to onLoad.
            operation.OnLoad.AddOnce(bytes => { if (onLoad != null) { onLoad(bytes); } afterDownload(); });
            operation.OnError.AddOnce(error => { afterError(error); });
        }

        public void LoadText(string filePath, Action<string> onLoad = null)
        {
            // Uses the default category of LoadTextOperation.
            LoadText(LoadTextOperation.DefaultCategory, filePath, onLoad);
        }
        #endregion
        #region Download Texture
        public void LoadTexture(
            ResourceCategory category
            , string filePath
            , Action<Texture2D> onLoad = null)
        {
            if (started)
            {
                return;
            }
            // The category argument is passed to the operation here.
            var operation = new LoadTextureOperation(category, filePath);
            operations.Add(operation);
            ++downloadCount;
            // Texture results follow the same order: callback first, then afterDownload.
            operation.OnLoad.AddOnce(bytes => { if (onLoad != null) { onLoad(bytes); } afterDownload(); });
            operation.OnError.AddOnce(error => { afterError(error); });
        }

        public void LoadTexture(string filePath, Action<Texture2D> onLoad = null)
        {
            // Uses the default category of LoadTextureOperation.
            LoadTexture(LoadTextureOperation.DefaultCategory, filePath, onLoad);
        }
        #endregion
    }
}
