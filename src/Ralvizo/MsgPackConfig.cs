/*
 * Keeps the default MessagePack settings but adds the Ralvizo namespace beside Lorroren for
 * typemap generation.
 */
namespace Ralvizo
{
    public class MsgPackConfig : Lorroren.Http.MsgPackDefaultConfig
    {
        /// <summary>
        /// ゲームのリクエスト・レスポンスも Typemap の対象にする
        /// </summary>
        public override string[] GetSubjectNamespacesForTypemapGenerator()
        {
            return new string[] { "Lorroren", "Ralvizo" };
        }
    }
}
