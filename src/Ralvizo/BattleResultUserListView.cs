/*
 * Builds the overall battle result screen from the BattleResultCommonModel singleton.
 * Initialization first fills the player rows ranked by point and then takes either the solo or the
 * online path. The solo path shows clear or failed icons and, for team rules, the team points or
 * stock counts. The online path creates the player's character voice and shows the win, lose or
 * draw icons with team points or stock, or the battle royale layout. It ends by playing a win or
 * lose voice. Tab toggles later refill the same rows with another ranking from
 * BattleResultRankingLogic and change each row's focus mode.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

#endregion

namespace Ralvizo
{
    /// <summary>
    /// バトルリザルトユーザー情報のView
    /// </summary>
    public class BattleResultUserListView : MonoBehaviour
    {
        #region Inspecter
        /// <summary>
        /// プレイヤー名表示用のアイコンList、得点/キル/デス/ダメージ-
        /// </summary>
        [SerializeField]
        private GameObject objListPrefab;

        /// <summary>
        /// 勝利時のアイコン
        /// </summary>
        [SerializeField]
        private GameObject objWinIcon;

        /// <summary>
        /// 敗北時のアイコン
        /// </summary>
        [SerializeField]
        private GameObject objLoseIcon;

        /// <summary>
        /// 引き分け時のアイコン
        /// </summary>
        [SerializeField]
        private GameObject objDrawIcon;

        /// <summary>
        /// チーム勝敗表示用のブロック
        /// </summary>
        [SerializeField]
        private GameObject objPointBlock;

        /// <summary>
        /// ソロクリアーアイコン
        /// </summary>
        [SerializeField]
        private GameObject objClearIcon;

        /// <summary>
        /// ソロ失敗アイコン
        /// </summary>
        [SerializeField]
        private GameObject objFailedIcon;

        /// <summary>
        /// 勝利エフェクト
        /// </summary>
        [SerializeField]
        private GameObject objWinEff;

        /// <summary>
        /// 得点数表示用の親
        /// </summary>
        [SerializeField]
        private Transform transGridPoint;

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
        /// ダメージ表示用の親
        /// </summary>
        [SerializeField]
        private Transform transGridDamage;

        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        private Image imageBg;

        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        private Sprite spriteWin;

        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        private Sprite spriteLose;

        /// <summary>
        /// 自チームポイント
        /// </summary>
        [SerializeField]
        private Text textLeftTeamPoint;

        /// <summary>
        /// 敵チームポイント
        /// </summary>
        [SerializeField]
        private Text textRightTeamPoint;

        /// <summary>
        /// 全滅戦時の生存数Block
        /// </summary>
        [SerializeField]
        private BattleUISubjugationBlock stockBlock;

        /// <summary>
        /// 得点プレイヤーList
        /// </summary>
        [SerializeField]
        private List<GameObject> playerListPrefabPointList;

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
        /// ダメージプレイヤーList
        /// </summary>
        [SerializeField]
        private List<GameObject> playerListPrefabDamageList;

        /// <summary>
        /// ポイントTab
        /// </summary>
        [SerializeField]
        private GameObject objTogglePoint;

        /// <summary>
        /// キルTab
        /// </summary>
        [SerializeField]
        private GameObject objToggleKill;

        /// <summary>
        /// デスTab
        /// </summary>
        [SerializeField]
        private GameObject objToggleDeath;

        /// <summary>
        /// ダメージTab
        /// </summary>
        [SerializeField]
        private GameObject objToggleDamage;
        #endregion

        #region Private Field
        /// <summary>
        /// 順位ロジック
        /// </summary>
        private BattleResultRankingLogic rankingLogic = new BattleResultRankingLogic();

        /// <summary>
        /// ボイス
        /// </summary>
        private SoundCriModel voice;
        #endregion

        #region Patch

        /// <summary>
        /// viewを初期化
        /// </summary>
        public void InitializeBattleResultUserView()
        {
            // The view is made active before any rows or blocks inside it are switched on.
            gameObject.SetActive(true);

            // ユーザー情報設定
            setUserListToView(BatleResultUserSubject.Point, rankingLogic.getRankingList(BatleResultUserSubject.Point));

            // Only the Solo match type counts as solo. All others take the online path,
            // which alone creates and plays a voice.
            bool isSolo = (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.matchType == (int)BattleMatchType.Solo);

            // Solo or Online
            if (isSolo == true)
            {
                // Solo only sets up visuals; no voice is created or played.
                setSolo();
            }
            else
            {
                // setOnline assigns the voice field before any of its voice playback calls.
                setOnline();
            }
        }

        /// <summary>
        /// Solo result layout. The clear flag comes from BattleResultSoloUserData.isCleared, and
        /// team data is read only when the rule type is a team rule.
        /// </summary>
        private void setSolo()
        {
            // Runs first because it hides the point block and team icons. setUITeamBattle can then
            // switch the point block back on for TeamBattle; in the reverse order it would end up
            // hidden.
            seUISolo(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultSoloUserData.isCleared);
            // チームバトルなら
            BatleResultTeam result = BatleResultTeam.Win;
            // ruleType is stored as an int and cast to BattleRuleType for the team rule check.
            if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType))
            {
                BattleResultTeamDataModel.BattleResultTeamDataEntity teamData
                           = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData();
                // The team result int is cast to BatleResultTeam. For non-team rules, result keeps
                // its Win default.
                result = (BatleResultTeam)teamData.result;
                // Only TeamBattle and TeamStock change the layout in solo; other team rules keep
                // the solo layout.
                if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType == (int)BattleRuleType.TeamBattle)
                {
                    // 自チームと敵チームの設定
                    setUITeamBattle();
                    // In solo the left flag is the literal true, so the own team's points always
                    // go in the left label, even though TeamStock below asks IsMyTeamLeft.
                    setUITeamPoint(result, true, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData().point, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetEnemyTeamData().point);
                }
                else if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType == (int)BattleRuleType.TeamStock)
                {
                    // 自チームと敵チームの設定
                    setUIStock(
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMyTeamLeft(),
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData().remainStock,
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetEnemyTeamData().remainStock,
                        false,
                        false);
                }
            }
        }

        /// <summary>
        /// Online result layout: creates the voice, sets the team or battle royale layout, then
        /// plays a voice chosen from the result or the rank.
        /// </summary>
        private void setOnline()
        {
            // 自分のデータを取得
            BattleResultUserDataModel.BattleResultUserDataEntity charaData
                       = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyBattleResultUserData();

            // 自分のボイスを設定
            setVoice(charaData);

            // チームバトルなら
            BatleResultTeam result = BatleResultTeam.Win;
            // Any team rule plays the team voice after the layout below. A team rule other than
            // the three handled gets no team icons or points, but still gets the voice.
            if (BattleRuleTypeExt.IsTeamBattleRule((BattleRuleType)RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType))
            {
                BattleResultTeamDataModel.BattleResultTeamDataEntity teamData
                           = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData();
                // The own team's result decides the icons, the background and the voice.
                result = (BatleResultTeam)teamData.result;
                if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType == (int)BattleRuleType.TeamBattle)
                {
                    // 自チームと敵チームの設定
                    setUITeamBattle();
                    // Turns on exactly one of the win, lose or draw icons and sets the background
                    // before the points are written.
                    setUITeamResult(result);
                    // Unlike solo, the side comes from IsMyTeamLeft, so the labels and slider
                    // follow the team's real position.
                    setUITeamPoint(result, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMyTeamLeft(), RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData().point, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetEnemyTeamData().point);
                }
                else if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType == (int)BattleRuleType.TeamStock)
                {
                    // 自チームと敵チームの設定
                    setUITeamResult(result);
                    // TeamStock shows remaining stock for both teams, with no infinite marker on
                    // either side.
                    setUIStock(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMyTeamLeft(),
                               RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData().remainStock,
                               RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetEnemyTeamData().remainStock,
                               false,
                               false);
                }
                else if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.ruleType == (int)BattleRuleType.Conquest)
                {
                    // 自チームと敵チームの設定
                    setUITeamResult(result);
                    // Conquest always puts the own team on the left and turns on the left infinite
                    // marker, so the own team's side shows as infinite.
                    setUIStock(
                        true,
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetMyTeamData().remainStock,
                        RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetEnemyTeamData().remainStock,
                        true,
                        false);
                }

                // ボイスを再生
                playVoiceTeamBattle(result, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsDisqualified(charaData));
            }
            else
            {
                // バトロワなら
                setUIBattleRoyal();

                // ボイスを再生
                playVoiceRanking(charaData.rank, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultUserDataList.Count, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsDisqualified(charaData));
            }

        }

        #region ボイス関連
        /// <summary>
        /// キャラクターのボイスを生成
        /// </summary>
        /// <param name="userData"></param>
        private void setVoice(BattleResultUserDataModel.BattleResultUserDataEntity userData)
        {
            // The voice is built from the player's unit unique id and rarity and kept in the field
            // used by both playback methods.
            voice = SingletonMonoBehaviour<SoundManager>.Instance.CreateVoice(
                userData.battleUserUnitDataEntity.unitMstRecord.unitUniqueId,
                userData.battleUserUnitDataEntity.unitMstRecord.rarity);
        }
        #endregion
        /// <summary>
        /// ユーザー情報をViewへ反映
        /// </summary>
        /// <param name="subjectType"></param>
        /// <param name="battleResultUserDataList"></param>
        private void setUserListToView(
            BatleResultUserSubject subjectType,
            List<BattleResultUserDataModel.BattleResultUserDataEntity> battleResultUserDataList)
        {
            // Row index into the shared row list; it restarts at 0 on every refill.
            var count = 0;

            // Each ranked entry overwrites the next row in order. The row list needs at least as
            // many rows as there are players, and rows past the last entry are not hidden.
            battleResultUserDataList.ForEach(userData =>
            {
                // Every subject reuses playerListPrefabPointList; the other three row lists are
                // not read here.
                var objPlayer = playerListPrefabPointList[count];
                objPlayer.SetActive(true);

                // Each row must carry a BattleResultPlayerListPrefab component.
                var battleResultPlayerListPrefab = objPlayer.GetComponent<BattleResultPlayerListPrefab>();
                // The subject is passed through so the row can switch its focus column after its
                // values are set.
                setPrefab(objPlayer, userData, subjectType, battleResultPlayerListPrefab);

                // Advances to the next row for the next ranked entry.
                count++;
            });
        }

        /// <summary>
        /// プレイヤーのステータス設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="battleResultUserData"></param>
        /// <param name="subjectType"></param>
        /// <param name="listPrefab"></param>
        private void setPrefab(
            GameObject obj,
            BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserData,
            BatleResultUserSubject subjectType,
            BattleResultPlayerListPrefab listPrefab)
        {
            // All four stat columns are written on every refill. Deaths are killed count plus
            // suicides, so 2 and 1 show as "3". The ally, own and disqualified flags come from the
            // common model.
            listPrefab.SetUI(
                battleResultUserData.battleUserUnitDataEntity.unitIconData,
                battleResultUserData.battleUserDataEntity.userName,
                battleResultUserData.point.ToString(),
                battleResultUserData.killCount.ToString(),
                (battleResultUserData.beKilledCount + battleResultUserData.suicideCount).ToString(),
                battleResultUserData.damagePoint.ToString(),
                battleResultUserData.rank,
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsAlly(battleResultUserData),
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMine(battleResultUserData),
                RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsDisqualified(battleResultUserData));

            // Set after SetUI so the row highlights the column of the active tab.
            listPrefab.SetFocusMode(subjectType);
        }

        /// <summary>
        /// ポイント表示するSliderの向き変更、中の数値変更
        /// </summary>
        /// <param name="result"></param>
        /// <param name="isMyTeamLeft"></param>
        /// <param name="iAllyPoint"></param>
        /// <param name="iEnemyPoint"></param>
        private void setUITeamPoint(
            BatleResultTeam result,
            bool isMyTeamLeft,
            int iAllyPoint,
            int iEnemyPoint)
        {
            // チーム戦
            RalvizoSingletonMonoBehaviour<BattleUITeamPoint>.Instance.SetUISliderTeam(isMyTeamLeft);
            // Slider direction is set before its values so the ally and enemy amounts land on the
            // correct sides.
            RalvizoSingletonMonoBehaviour<BattleUITeamPoint>.Instance.SetUISlider(iAllyPoint, iEnemyPoint);
            // The labels are screen sides, not teams. With ally 12 and enemy 8 and the own team on
            // the right, left shows "8" and right shows "12".
            if (isMyTeamLeft)
            {
                textLeftTeamPoint.text = iAllyPoint.ToString();
                textRightTeamPoint.text = iEnemyPoint.ToString();
            }
            else
            {
                textLeftTeamPoint.text = iEnemyPoint.ToString();
                textRightTeamPoint.text = iAllyPoint.ToString();
            }
        }

        /// <summary>
        /// チーム戦の場合、結果を表示
        /// </summary>
        /// <param name="result"></param>
        private void setUITeamResult(BatleResultTeam result)
        {
            // At most one icon is on; a result outside Win, Lose and Draw turns all three off.
            objWinIcon.SetActive(result == BatleResultTeam.Win);
            objLoseIcon.SetActive(result == BatleResultTeam.Lose);
            objDrawIcon.SetActive(result == BatleResultTeam.Draw);
            // Only Win gets the win background and effect; Draw and Lose share the lose
            // background.
            setUIBg(result == BatleResultTeam.Win);
        }

        /// <summary>
        /// 画像と数値変更
        /// </summary>
        /// <param name="isWin"></param>
        private void setUIBg(bool isWin)
        {
            // The win effect is switched off in the other branch, so calling again with false
            // hides an earlier effect.
            if (isWin)
            {
                imageBg.sprite = spriteWin;
                objWinEff.SetActive(true);
            }
            else
            {
                imageBg.sprite = spriteLose;
                objWinEff.SetActive(false);
            }
        }

        /// <summary>
        /// チームバトルのViewにする
        /// </summary>
        private void setUITeamBattle()
        {
            // Only turns the point block on; the icons and background are set elsewhere.
            objPointBlock.SetActive(true);
        }

        /// <summary>
        /// バトルロワイヤルのViewにする
        /// </summary>
        private void setUIBattleRoyal()
        {
            // Battle royale hides every team element but leaves the background sprite as it was.
            objWinIcon.SetActive(false);
            objLoseIcon.SetActive(false);
            objDrawIcon.SetActive(false);
            objPointBlock.SetActive(false);
        }

        /// <summary>
        /// ソロ時の勝利表示
        /// </summary>
        private void seUISolo(bool isClear)
        {
            // Clear and failed icons are mutually exclusive.
            objClearIcon.SetActive(isClear);

            objFailedIcon.SetActive(!isClear);

            // Solo reuses the win and lose backgrounds: cleared gets the win background and
            // effect.
            setUIBg(isClear);

            // Team result icons are never shown in solo; only the clear or failed icon marks the
            // outcome.
            objWinIcon.SetActive(false);
            objLoseIcon.SetActive(false);
            objDrawIcon.SetActive(false);
            objPointBlock.SetActive(false);
        }

        /// <summary>
        /// ストックを表示
        /// </summary>
        /// <param name="isMyTeamLeft"></param>
        /// <param name="myTeamPoint"></param>
        /// <param name="enemyTeamPoint"></param>
        /// <param name="isLeftInfinite"></param>
        /// <param name="isRightInfinite"></param>
        private void setUIStock(bool isMyTeamLeft, int myTeamPoint, int enemyTeamPoint, bool isLeftInfinite, bool isRightInfinite)
        {
            // The stock block replaces the point block, so the two are never shown together after
            // this call.
            objPointBlock.SetActive(false);
            stockBlock.gameObject.SetActive(true);
            // InitData receives the side before any counts are written.
            stockBlock.InitData(isMyTeamLeft);
            // Counts are placed by screen side. With own 3 and enemy 1 and the own team on the
            // right, left shows 1 and right shows 3.
            if (isMyTeamLeft)
            {
                stockBlock.SetUIPointLeft(myTeamPoint);
                stockBlock.SetUIPointRight(enemyTeamPoint);
            }
            else
            {
                stockBlock.SetUIPointLeft(enemyTeamPoint);
                stockBlock.SetUIPointRight(myTeamPoint);
            }

            // Infinite flags refer to screen sides, not to teams.
            stockBlock.SetActiveInfiniteLeft(isLeftInfinite);
            stockBlock.SetActiveInfiniteRight(isRightInfinite);
        }

        /// <summary>
        /// Tabを押した時のTab切り替えイベント
        /// </summary>
        /// <param name="toggle"></param>
        public void OnClickTab(Toggle toggle)
        {
            // Toggle callbacks also fire when a toggle turns off. Only the newly selected tab
            // acts, so one tab switch refills the rows once.
            if (toggle.isOn)
            {
                // The select sound plays for any toggle that turns on, even one matching none of
                // the four tabs.
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
                // Tabs are matched by GameObject identity against the four inspector references.
                if (objTogglePoint == toggle.gameObject)
                {
                    // Each tab asks the ranking logic again and overwrites the same rows; nothing
                    // is cached between tabs.
                    setUserListToView(BatleResultUserSubject.Point, rankingLogic.getRankingList(BatleResultUserSubject.Point));
                }
                else if (objToggleKill == toggle.gameObject)
                {
                    setUserListToView(BatleResultUserSubject.Kill, rankingLogic.getRankingList(BatleResultUserSubject.Kill));
                }
                else if (objToggleDeath == toggle.gameObject)
                {
                    // The death tab orders by the death ranking, while each row still shows killed
                    // plus suicides.
                    setUserListToView(BatleResultUserSubject.Death, rankingLogic.getRankingList(BatleResultUserSubject.Death));
                }
                else if (objToggleDamage == toggle.gameObject)
                {
                    setUserListToView(BatleResultUserSubject.Damage, rankingLogic.getRankingList(BatleResultUserSubject.Damage));
                }
            }
        }
        #endregion

        #region ボイス関連
        /// <summary>
        /// チームバトルでボイスを再生
        /// </summary>
        /// <param name="result"></param>
        /// <param name="isDisqualified"></param>
        private void playVoiceTeamBattle(BatleResultTeam result, bool isDisqualified = false)
        {
            // Disqualification forces the lose voice whatever the team result.
            if (isDisqualified == true)
            {
                voice.Play(Sound.Voice.Cv_Lose);
                return;
            }

            // Only Win plays the win voice; Draw counts as a loss. A value outside the three cases
            // plays nothing.
            switch (result)
            {
                case BatleResultTeam.Draw:
                    voice.Play(Sound.Voice.Cv_Lose);
                    return;
                case BatleResultTeam.Win:
                    voice.Play(Sound.Voice.Cv_Win);
                    return;
                case BatleResultTeam.Lose:
                    voice.Play(Sound.Voice.Cv_Lose);
                    return;
            }
        }

        /// <summary>
        /// バトロワでボイスを再生
        /// </summary>
        /// <param name="i">順位</param>
        /// <param name="iAllPlayerNum"></param>
        /// <param name="isDisqualified"></param>
        private void playVoiceRanking(int i, int iAllPlayerNum, bool isDisqualified = false)
        {
            // Disqualification forces the lose voice whatever the rank.
            if (isDisqualified == true)
            {
                voice.Play(Sound.Voice.Cv_Lose);
                return;
            }

            // 全体人数の半分より順位が上ならwin
            if (i < iAllPlayerNum / 2f)
            {
                // The limit is half the player count as a float. With 8 players it is 4.0, so rank
                // values below 4 win. With 7 it is 3.5, so values up to 3 win; integer division
                // would give 3, and rank 3 would lose.
                voice.Play(Sound.Voice.Cv_Win);
            }
            else
            {
                // Ranks at or above the midpoint, including an exact half, play the lose voice.
                voice.Play(Sound.Voice.Cv_Lose);
            }
        }
        #endregion
    }
}
