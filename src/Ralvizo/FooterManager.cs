/*
 * Shows a new-guild-message badge in the footer. The count is static, so it outlives this
 * component being disabled or replaced, and OnEnable redraws the badge from it.
 * IncreaseNewMessageCount stops at 99, and ResetNewMessageCount hides the badge and sets the count
 * back to zero.
 */
namespace Ralvizo
{
    using UnityEngine;
    using UnityEngine.UI;

    public class FooterManager : RalvizoSingletonMonoBehaviour<FooterManager>
    {
        //新着ギルドメッセージ件数
        private static int count = 0;

        //新着件数表示するオブジェクト
        public GameObject guildBadgeObj;

        /// <summary>
        /// 遷移時にバッチを表示する
        /// </summary>
        void OnEnable()
        {
            // With a count of zero the badge is left in whatever state it already has.
            if (count > 0)
            {
                SetNewMessageCount(count);
            }
        }


        /// <summary>
        /// 新着件数表示
        /// </summary>
        /// <param name="count">件数</param>
        private void SetNewMessageCount(int count)
        {
            if (!guildBadgeObj.GetActive())
            {
                guildBadgeObj.SetActive(true);
            }

            // The number is written into the first Text found on the badge or its children.
            guildBadgeObj.GetComponentInChildren<Text>().text = count.ToString();
        }

        /// <summary>
        /// 件数増加
        /// </summary>
        public void IncreaseNewMessageCount()
        {
            // Caps at 99: once count is 99, further calls change neither the count nor the
            // displayed text.
            if (count < 99)
            {
                SetNewMessageCount(++count);
            }
        }
        /// <summary>
        /// 件数リセット
        /// </summary>
        public void ResetNewMessageCount()
        {
            // Hides the badge before zeroing, so the next OnEnable will not show it again until a
            // new message is counted.
            guildBadgeObj.SetActive(false);
            count = 0;
        }

    }

}
