/*
 * Fills the matching screen's title block: stage name, rule text, trap icons, the format banner
 * and the enemy unit list. SetUI is called first with schedule data and picks the format banner
 * itself through SetUITitle; SetConquestUnit then shows or hides the enemy list. Each group of
 * elements is hidden before the applicable ones are shown, so results from an earlier call do not
 * linger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// バトルエントリー・フリーマッチ：バトルタイトル
    /// </summary>
    public class BattleEntryQuickMatchTitle : MonoBehaviour
    {
        /// <summary>
        /// バトル名(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private Text textStageName;
        /// <summary>
        /// ルール(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private Text textRule;
        /// <summary>
        /// 使うトラップアイコン[3つ](インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private Image[] imageGimmick;
        /// <summary>
        /// バトル形式タイトル(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private GameObject objTitleFree;
        /// <summary>
        /// バトル形式タイトル(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private GameObject objTitleCollosseum;
        /// <summary>
        /// バトル形式タイトル(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private GameObject objTitlePrivate;
        /// <summary>
        /// バトル形式タイトル(インスペクタでアタッチ)
        /// </summary>
        [SerializeField]
        private GameObject objTitleSolo;	// PvME
        /// <summary>
        /// なしアイコン
        /// </summary>
        [SerializeField]
        private GameObject objNoTrap;
        /// <summary>
        /// ランダムアイコン
        /// </summary>
        [SerializeField]
        private GameObject objTrapRandom;
        /// <summary>
        /// 相手のオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject objEnemyList;
        /// <summary>
        /// 相手のアイコン
        /// </summary>
        [SerializeField]
        private List<UnitIcon> listEnemyUnitIcon;
        /// <summary>
        /// それぞれの表示オブジェクト
        /// </summary>
        [SerializeField]
        private List<GameObject> listObjEnemyCover;
        /// <summary>
        /// 画面を作る
        /// </summary>
        public void SetUI(string strStageName, string strRule, Sprite[] spriteGimmickIcon, BattleFormat battleFormat, bool isRandom)
        {
            //最初に全部の画像トラップを非表示
            //スプライトがないときにひとつ前のトラップを表示してしまうので‥‥‥‥
            if (imageGimmick != null)
            {
                for (var i = 0; i < imageGimmick.Length; ++i)
                {
                    imageGimmick[i].gameObject.SetActive(false);
                }

            }
            //バトル名を表示
            textStageName.text = strStageName;

            // textRule may be left unassigned, but textStageName has no such check and must be
            // set.
            if (textRule != null)
            {
                textRule.text = strRule;
            }

            //未確定じゃなければ
            if (isRandom == false)
            {
                //トラップの画像差し替え
                if (spriteGimmickIcon != null)
                {
                    // Images are indexed by sprite position, so imageGimmick needs at least as
                    // many entries as there are sprites. With two sprites and three images, images
                    // 0 and 1 are shown and image 2 stays hidden from the loop above.
                    for (var i = 0; i < spriteGimmickIcon.Length; i++)
                    {
                        imageGimmick[i].gameObject.SetActive(true);
                        imageGimmick[i].sprite = spriteGimmickIcon[i];
                    }
                }

                //トラップ無しの場合はオブジェクトを表示したり、隠したり
                if (objNoTrap != null)
                {
                    // A null array counts as no traps here, because the null check above covers
                    // only the loop.
                    if (spriteGimmickIcon == null || spriteGimmickIcon.Length == 0)
                    {
                        objNoTrap.SetActive(true);
                    }
                    else
                    {
                        objNoTrap.SetActive(false);
                    }
                }


                // ランダムのアイコンは隠す
                if (objTrapRandom != null)
                {
                    objTrapRandom.SetActive(false);
                }
            }
            else//未確定ならランダムのアイコンのみ表示
            {
                // This branch uses objTrapRandom and objNoTrap directly, so both must be assigned
                // when isRandom is true; every gimmick image stays hidden.
                objTrapRandom.SetActive(true);
                objNoTrap.SetActive(false);
            }

            // The banner is set in both branches.
            SetUITitle(battleFormat);
        }

        /// <summary>
        /// All four banners are hidden first and at most one is shown; any other format leaves none
        /// visible.
        /// </summary>
        public void SetUITitle(BattleFormat battleFormat)
        {
            objTitleFree.SetActive(false);
            objTitleCollosseum.SetActive(false);
            objTitlePrivate.SetActive(false);
            objTitleSolo.SetActive(false);

            //バトル形式によってタイトルを変更
            if (battleFormat == BattleFormat.Free)
            {
                objTitleFree.SetActive(true);
            }
            else if (battleFormat == BattleFormat.Colosseum)
            {
                objTitleCollosseum.SetActive(true);
            }
            else if (battleFormat == BattleFormat.Private)
            {
                objTitlePrivate.SetActive(true);
            }
            else if (battleFormat == BattleFormat.Solo)
            {
                objTitleSolo.SetActive(true);
            }
        }

        /// <summary>
		/// 渡された占拠の結果から占拠upユニットリストを切り替え。
		/// 占拠ゴッドルールのバトルの場合のみ表示。
		/// </summary>
		/// <param name="battleConquestCpuUnitMstEntityList">占拠ユニット情報が格納されたリスト</param>
		public void SetConquestUnit(List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstEntityList)
        {
			// A null or empty list hides the whole enemy list instead of showing empty slots.
			if ( battleConquestCpuUnitMstEntityList != null && battleConquestCpuUnitMstEntityList.Count > 0 )
            {

				setActiveEnemyList (true);
                setUIEnemyList(BattleEntryTopLogic.GetConquestUnitIconDataList( battleConquestCpuUnitMstEntityList));
            }
            else
            {
                setActiveEnemyList(false);
            }
        }

		void setActiveEnemyList (bool isActive)
		{
            objEnemyList.SetActive(isActive);
		}
        void setUIEnemyList(List<UnitIcon.UnitIconData> unitIconData)
        {
            // Loops over icon slots, not over data. With three slots and two units, slots 0 and 1
            // are shown and slot 2 stays hidden, and any units beyond the slot count are dropped.
            // listObjEnemyCover needs at least as many entries as listEnemyUnitIcon.
            for (int i = 0, iMax = listEnemyUnitIcon.Count, unitIconCount = unitIconData.Count; i < iMax; i++)
            {
                // Each cover is hidden first, so a slot filled by an earlier, longer list does not
                // stay visible.
                listObjEnemyCover[i].SetActive(false);

                if (i < unitIconCount)
                {
                    listObjEnemyCover[i].SetActive(true);
                    listEnemyUnitIcon[i].SetUI(unitIconData[i]);
                    listEnemyUnitIcon[i].SetActiveAll(false);
                }
            }
        }

    }
}
