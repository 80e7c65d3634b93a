/*
 * Changes one setting from the file manager's default config: the Android force-internal-storage
 * option is on.
 */
using Lorroren.FileManager;

namespace Ralvizo
{
    /// <summary>
    ///ファイルマネージャ用の設定ファイル
    /// </summary>
    public class FileManagerConfig : FileManagerDefaultConfig
    {
        #region 外部に公開しているメソッド

        /// <summary>
        /// Android端末上のサーバーファイル配置場所を設定する
        /// </summary>
        /// <returns></returns>
        public override bool GetAndroidUseForceInternalStorage()
        {
            // A constant true, so the choice never varies between calls or devices.
            return true;
        }
        #endregion
    }
}
