/*
 * Asks a native plugin whether the device is rooted and gets the answer through a named callback
 * method on this component. The result is kept in a static field and saved to PlayerPrefs, so
 * GetIsRooted can return a saved result in a later session before a new check has finished.
 */
using UnityEngine;
using System;

namespace Ralvizo
{
    public class RootChecker : MonoBehaviour
    {
        // -1 の場合はチェック前、-1以外の場合はデバイスチェック完了、1の場合は端末がRootedされていると判別
        private static int isRooted = -1;

        /// <summary>
        /// ルートをインストールしている端末か判別処理を開始する
        /// </summary>
        public void CheckIsRootUser()
        {
            // 端末がRootedされていると1が帰ってくる。
            Lorroren.NativeInterfaces.NativeUtilitiesPluginInterface.IsRooted(name, "CheckIsRootUser_DetectedCallback");
        }


        /// <summary>
        /// ルートをインストールしているかを判別処理コールバック関数
        /// </summary>
        /// <param name="message"></param>
        public void CheckIsRootUser_DetectedCallback(String message)
        {
            int messageInt = 0;
            if (int.TryParse(message, out messageInt))
            {
                isRooted = messageInt;
            }
            else
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("Parse Error, Root checker result value is unparseable, value is '" + message + "'");
                // An unparseable result is stored and saved as 0.
                isRooted = 0;
            }
            PlayerPrefs.SetInt("isRooted", isRooted);
        }

        /// <summary>
        /// ルートをインストールしているかの判別結果を取得する
        /// </summary>
        public int GetIsRooted()
        {
            if (isRooted == -1)
            {
                // Falls back to the saved value, or 0 if nothing was ever saved.
                isRooted = PlayerPrefs.GetInt("isRooted", 0);
            }
            return isRooted;
        }

    }
}
