/*
 * Deletes every file in the app's persistent data folder for debugging. A text window reports how
 * many files were deleted and hides itself after 1.7 seconds.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo {
    /// <summary>
    /// デバッグ リソースコントローラ
    /// </summary>
    public class DebugResourceController : MonoBehaviour {
        [SerializeField]
        private GameObject textWindow;

        [SerializeField]
        private UnityEngine.UI.Text text;

        /// <summary>
        /// Android等の 永続的なストレージ領域のリストア
        /// </summary>
        public void RestoreData() {
            this.text.text = "リストア中...";
            textWindow.SetActive(true);
            ResourceEntryRepository.Close(); // いったんDBを開放しておく
            // GetFiles returns only files directly in this folder; files in subfolders are left
            // alone.
            var paths = Directory.GetFiles(Lorroren.FileManager.FileManager.PersistentDataPath);

            // ファイルの削除
            paths.ToList().ForEach((path) => {
                Lorroren.FileManager.FileManager.DeleteFile(path);
            });
            // The count uses thousands separators, e.g. 1234 deleted files show as 1,234.
            this.text.text = string.Format("リストア完了\n\n{0:#,0} ファイル削除",paths.Length);
            StartCoroutine(hideWindow());
        }

        IEnumerator hideWindow() {
            yield return new WaitForSeconds(1.7f);
            textWindow.SetActive(false);
        }
    }
}
