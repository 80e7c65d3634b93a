/*
 * Fills the personal results panel from the shared BattleResultCommonModel singleton.
 * Initialization activates the panel and fills ready-placed rows for the players this user
 * defeated and the players who defeated this user. It then writes the kill, death, suicide, damage
 * and point values with their grade sprites, and turns on either the disqualified icons or the
 * grade icons. The death total passed on is killed count plus suicides, so 3 and 1 show as 4.
 * PlayAnim is called on its own: it staggers the grade icon scale tweens and locks the result
 * controller's bottom button until they should be done.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Ralvizo
{
    /// <summary>
    /// 個人成績画面
    /// </summary>
    public class BattleResultUserDetailListView : MonoBehaviour
    {
        #region Inspecter

        /// <summary>
        /// バトル結果画面コントローラー
        /// </summary>
        [SerializeField]
        private BattleResultController recultController;

        /// <summary>
        /// プレイヤー名表示用のアイコンList、キル、/デス/
        /// </summary>
        [SerializeField]
        private GameObject objListPrefab;

        /// <summary>
        /// 失格Icon
        /// </summary>
        [SerializeField]
        private List<GameObject> objListDisIcon;

        /// <summary>
        /// キル数表示用の親
        /// </summary>
        [SerializeField]
        private Transform transGridKill;

        /// <summary>
        /// デス表示用の親
        /// </summary>
        [SerializeField]
        private Transform transGridDeath;

        /// <summary>
        /// キル数表示用のラベル
        /// </summary>
        [SerializeField]
        private Text textKillNum;

        /// <summary>
        /// デスと自害表示用のラベル
        /// </summary>
        [SerializeField]
        private Text textDeathNum;

        /// <summary>
        /// デスと自害表示用のラベル
        /// </summary>
        [SerializeField]
        private Text textSuicide;

        /// <summary>
        /// ダメージ表示用のラベル
        /// </summary>
        [SerializeField]
        private Text textDamage;

        /// <summary>
        /// ポイント表示用のラベル
        /// </summary>
        [SerializeField]
        private Text textPoint;

        /// <summary>
        /// 順位
        /// </summary>
        [SerializeField]
        private Image imageRankKill;

        /// <summary>
        /// 順位
        /// </summary>
        [SerializeField]
        private Image imageRankeDeath;

        /// <summary>
        /// 順位
        /// </summary>
        [SerializeField]
        private Image imageRankDamage;

        /// <summary>
        /// 順位
        /// </summary>
        [SerializeField]
        private Image imageRankPoint;

        /// <summary>
        /// Ｓ、Ａ、Ｂ、Ｃ、Ｆ順位アイコン
        /// </summary>
        [SerializeField]
        private Sprite[] spriteArrayRank;

        /// <summary>
        /// キルプレイヤーList
        /// </summary>
        [SerializeField]
        private List<GameObject> playerListPrefabKillList;

        /// <summary>
        /// デスプレイヤーList
        /// </summary>
        [SerializeField]
        private List<GameObject> playerListPrefabDeathList;

        /// <summary>
        /// Tween Anim Duration
        /// </summary>
        [SerializeField]
        private float fIconAnimDuration;

        /// <summary>
        /// Tween Anim Delay
        /// </summary>
        [SerializeField]
        private float fIconAnimDelay;

        /// <summary>
        /// Tween Anim List
        /// </summary>
        [SerializeField]
        private List<uTools.uTweenScale> listTweenScale;

        #endregion

        #region Patch

        /// <summary>
        /// viewを初期化
        /// </summary>
        public void InitializeBattleResultUserView()
        {
            // The panel itself is shown first; each filled row below is then activated one by one.
            gameObject.SetActive(true);

            // ユーザー情報設定
            setUserDetailListToView(BatleResultUserDetailSubject.Kill, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyUserDetailData());
            // Killed-by rows resolve the other player from each entry's userId, while kill rows
            // resolve it from enemyUserId.
            setUserDetailListToView(BatleResultUserDetailSubject.BeKilled, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyEnemyDetailData());

            // 自分、その他の設定
            BattleResultUserDataModel.BattleResultUserDataEntity charaData
                = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyBattleResultUserData();
            // キル関係
            SetUIKill(charaData.killCount.ToString(), charaData.killGrade);
            // デス関係
            SetUIDeath((charaData.beKilledCount + charaData.suicideCount).ToString(), charaData.suicideCount.ToString(), charaData.deathGrade);
            // ダメージポイント関係
            SetUIDamagePoint(charaData.damagePoint.ToString(), charaData.point.ToString(), charaData.damageGrade, charaData.totalGrade);

            // Disqualification takes priority: SetActiveDisIcon(true) shows every disqualified
            // icon and hides all four grade images.
            if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsDisqualified(charaData))
            {
                // The grade sprites and effects set above stay assigned but are hidden.
                SetActiveDisIcon(true);
            }
            else
            {
                // Only the Solo match type maps to the Soro rank mode; every other match type maps
                // to Online.
                int rankMode = (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.matchType == (int)BattleMatchType.Solo)
                    ? (int)Lorroren.Const.BattleResultRank.Mode.Soro
                    : (int)Lorroren.Const.BattleResultRank.Mode.Online;
                // Grade images are visible only in Online mode. This branch does not touch the
                // disqualified icons, so they keep whatever active state they already had.
                SetActiveRankIcon(rankMode == (int)Lorroren.Const.BattleResultRank.Mode.Online);
            }
        }

        /// <summary>
        /// キルデスユーザー情報をViewへ反映
        /// </summary>
        /// <param name="subjectType"></param>
        /// <param name="battleResultUserDataList"></param>
        private void setUserDetailListToView(
            BatleResultUserDetailSubject subjectType,
            List<BattleResultUserDetailDataModel.BattleResultUserDetailDataEntity> battleResultUserDataList)
        {
            // Row index for this call only; the kill and killed-by calls each start again at 0.
            var count = 0;

            // Each entry takes the next ready-placed row in order, so the row list needs at least
            // as many rows as the data list has entries. Rows past the last entry are left as they
            // were.
            battleResultUserDataList.ForEach(userData =>
            {
                // The subject decides both which row list is used and which id finds the other
                // player.
                if (subjectType == BatleResultUserDetailSubject.Kill)
                {
                    // 倒したプレイヤー
                    BattleResultUserDataModel.BattleResultUserDataEntity partner =
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetBattleResultUserDataByUserId(userData.enemyUserId);

                    // MakeTemplate only picks an existing row object; nothing is instantiated.
                    var objPlayer = MakeTemplate(subjectType, count);
                    objPlayer.SetActive(true);
                    // Shows the defeated player's unit icon and name with the entry's killCount.
                    setPrefab(objPlayer, partner, partner.battleUserDataEntity.userName, userData.killCount);
                }
                else
                {
                    // 倒されたプレイヤー
                    BattleResultUserDataModel.BattleResultUserDataEntity partner =
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetBattleResultUserDataByUserId(userData.userId);

                    // 敵プレイヤー
                    var objPlayer = MakeTemplate(subjectType, count);
                    objPlayer.SetActive(true);
                    // The killed-by row also shows the entry's killCount, not a separate field.
                    setPrefab(objPlayer, partner, partner.battleUserDataEntity.userName, userData.killCount);
                }

                count++;
            });
        }

        /// <summary>
        /// プレイヤーの数ランキング表示
        /// </summary>
        /// <param name="subjectType"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private GameObject MakeTemplate(BatleResultUserDetailSubject subjectType, int count)
        {
            // Picks the row at index count from the list that matches the subject.
            switch (subjectType)
            {
                case BatleResultUserDetailSubject.Kill:
                    return playerListPrefabKillList[count];
                case BatleResultUserDetailSubject.BeKilled:
                    return playerListPrefabDeathList[count];
                default:
                    // Any other subject value falls back to the kill row list.
                    return playerListPrefabKillList[count];
            }
        }

        /// <summary>
        /// プレイヤーのステータス設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="battleResultUserDataEntity"></param>
        /// <param name="userName"></param>
        /// <param name="count"></param>
        private void setPrefab(GameObject obj, BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserDataEntity, string userName, int count)
        {
            // The row object must carry a BattleResultScorePlayerListPrefab component; the last
            // argument to SetUI is always false here.
            var battleResultScorePlayerListPrefab = obj.GetComponent<BattleResultScorePlayerListPrefab>();
            battleResultScorePlayerListPrefab.SetUI(
                battleResultUserDataEntity.battleUserUnitDataEntity.unitIconData,
                userName,
                count.ToString(),
                false);
        }

        /// <summary>
        /// 画像と数値変更
        /// </summary>
        /// <param name="strKillNum"></param>
        /// <param name="iRank"></param>
        public void SetUIKill(string strKillNum, int iRank)
        {
            // Appends a white "回" as rich text, so "5" becomes "5<color=white>回</color>".
            textKillNum.text = strKillNum + "<color=white>回</color>";
            // Grades are 1-based: grade 1 uses spriteArrayRank[0]. A grade of 0 or one above the
            // array length is out of range.
            imageRankKill.sprite = spriteArrayRank[(iRank - 1)];
            // The effect is added under the same image whose sprite was just set.
            MakeRankIconEff(imageRankKill.transform, iRank);
        }

        /// <summary>
        /// 画像と数値変更
        /// </summary>
        /// <param name="strDeathNum"></param>
        /// <param name="strSuicideNum"></param>
        /// <param name="iRank"></param>
        public void SetUIDeath(string strDeathNum, string strSuicideNum, int iRank)
        {
            // The death value arrives already summed by the caller; the suicide count is shown on
            // its own line.
            textDeathNum.text = strDeathNum + "<color=white>回</color>";
            textSuicide.text = strSuicideNum + "<color=white>回</color>";
            // Same 1-based grade-to-sprite mapping as the kill grade.
            imageRankeDeath.sprite = spriteArrayRank[(iRank - 1)];
            MakeRankIconEff(imageRankeDeath.transform, iRank);
        }

        /// <summary>
        /// 画像と数値変更
        /// </summary>
        /// <param name="strDamageNum"></param>
        /// <param name="strPointNum"></param>
        /// <param name="iRankDamage"></param>
        /// <param name="iRankPoint"></param>
        public void SetUIDamagePoint(string strDamageNum, string strPointNum, int iRankDamage, int iRankPoint)
        {
            // Damage and point values get no "回" suffix.
            textDamage.text = strDamageNum;
            textPoint.text = strPointNum;
            // Damage and total point each use their own grade for the sprite.
            imageRankDamage.sprite = spriteArrayRank[(iRankDamage - 1)];
            imageRankPoint.sprite = spriteArrayRank[(iRankPoint - 1)];
            // Each call instantiates fresh effects; nothing here removes effects from earlier
            // calls.
            MakeRankIconEff(imageRankDamage.transform, iRankDamage);
            MakeRankIconEff(imageRankPoint.transform, iRankPoint);
        }

        /// <summary>
        /// 順位があるかどうか
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveRankIcon(bool isActive)
        {
            // Only the four grade images are toggled; the disqualified icons are left unchanged.
            imageRankKill.gameObject.SetActive(isActive);
            imageRankDamage.gameObject.SetActive(isActive);
            imageRankeDeath.gameObject.SetActive(isActive);
            imageRankPoint.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 失格のＩｃｏｎを表示するかどうか
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveDisIcon(bool isActive)
        {
            // Every disqualified icon gets the same state.
            for (var i = 0; i < objListDisIcon.Count; i++)
            {
                objListDisIcon[i].SetActive(isActive);
            }

            // Grade images always take the opposite state, so the two sets are never shown
            // together.
            imageRankKill.gameObject.SetActive(!isActive);
            imageRankeDeath.gameObject.SetActive(!isActive);
            imageRankDamage.gameObject.SetActive(!isActive);
            imageRankPoint.gameObject.SetActive(!isActive);
        }

        /// <summary>
        /// 順位アイコンのアニメーションを再生
        /// </summary>
        public void PlayAnim()
        {
            // Tween i starts after fIconAnimDelay * i. With duration 0.3, delay 0.1 and 4 tweens,
            // the starts are 0, 0.1, 0.2 and 0.3, and the last tween ends at 0.6.
            for (var i = 0; i < listTweenScale.Count; i++)
            {
                listTweenScale[i].duration = fIconAnimDuration;
                listTweenScale[i].delay = fIconAnimDelay * i;
                listTweenScale[i].Play(uTools.PlayDirection.Forward);
            }

            // The lock time is count * delay + duration. In the same example that is 4 * 0.1 + 0.3
            // = 0.7, one delay step after the last tween ends.
            StartCoroutine(SetActiveBottomButton(listTweenScale.Count * fIconAnimDelay + fIconAnimDuration));
        }

        /// <summary>
        /// ボタンを不活性にしてる時間を確保
        /// </summary>
        /// <param name="fWaitTime"></param>
        /// <returns></returns>
        private IEnumerator SetActiveBottomButton(float fWaitTime)
        {
            // Bottom button clicks are off while the icons animate.
            recultController.SetActiveBottomButtonClick(false);

            // If this GameObject is deactivated before the wait ends, Unity stops the coroutine
            // and the re-enable below does not run.
            yield return new WaitForSeconds(fWaitTime);

            recultController.SetActiveBottomButtonClick(true);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 順位に対応するエフェクトがあればエフェクト画像生成
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="iPointRank"></param>
        private void MakeRankIconEff(Transform trans, int iPointRank)
        {
            // The effect prefab array is indexed by grade minus one. A null slot means that grade
            // has no effect.
            if (RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>.Instance.objRankEffPrefab[iPointRank - 1] != null)
            {
                var objRankEff = Instantiate(RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>.Instance.objRankEffPrefab[iPointRank - 1]);
                var transEff = objRankEff.transform;
                // SetParent keeps world position by default, so the next two lines reset the
                // effect to the parent's centre at unit scale.
                transEff.SetParent(trans);
                transEff.localPosition = Vector3.zero;
                transEff.localScale = Vector3.one;
            }
        }

        #endregion
    }
}
