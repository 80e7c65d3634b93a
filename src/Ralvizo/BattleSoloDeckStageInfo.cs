/*
 * Fills the stage panel of the solo deck select screen from one solo data entity. It sets the
 * stage texts, stamina cost and element icon, places one icon per enemy CPU unit in the cover
 * slots, and shows trap icons or a no-trap marker. InitializeView clears the previous state
 * through resetData first, so it can be called again for another stage. Enemy sprites are read
 * from the unit icon loader, so they must already be downloaded.
 */
using Ralvizo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// ソロバトルデッキ選択画面でのステージの説明のクラス
    /// </summary>
    public class BattleSoloDeckStageInfo : MonoBehaviour
    {
        [SerializeField]
        private GameObject objUnitIconPrefab;
        [SerializeField]
        private GameObject battleButton;
        [SerializeField]
        private GameObject objNoTrap;
        /// <summary>
        /// Enemy slots. Their length caps how many enemies are shown, and textEnemyCount and
        /// unitIcon use the same slot index.
        /// </summary>
        [SerializeField]
        private Transform[] transEnemyCover;
        [SerializeField]
        private Image[] imageTrapIcon;
        [SerializeField]
        private Image imageElement;
        [SerializeField]
        private Text textClearInfo;
        [SerializeField]
        private Text textStageName;
        [SerializeField]
        private Text textStamina;
        [SerializeField]
        private Text[] textEnemyCount;

        /// <summary>
        /// The UnitIcon placed in each slot, indexed by slot number.
        /// </summary>
        private UnitIcon[] unitIcon = new UnitIcon[3];
        /// <summary>
        /// Every icon object setEnemyIcon created, kept so resetData can destroy them.
        /// </summary>
        private List<GameObject> enemyUnitPrefab = new List<GameObject>();

        /// <summary>
        /// データを初期化
        /// </summary>
        public void ResetData()
        {
            this.resetData();
        }

        /// <summary>
        /// 表示初期化
        /// </summary>
        public void InitializeView(BattleTopEntity.BattleSoloDataEntity battleSoloDataEntity)
        {
            this.resetData();
            // The stage name text takes the solo entry's description, and the element comes from
            // the category entry.
            this.setStageUI(
                battleSoloDataEntity.battleSoloMstEntity.description,
                battleSoloDataEntity.battleSoloMstEntity.clearDescription,
                battleSoloDataEntity.battleSoloMstEntity.cost.ToString(),
                battleSoloDataEntity.battleSoloCategoryMstEntity.elementId);
            this.setEnemyUI(battleSoloDataEntity.battleSoloCpuUnitEntity);
            this.setTrapIcon(BattleEntryTopLogic.GetTrapSpriteList(battleSoloDataEntity.stageTrapPriorityDataEntity));
        }

        /// <summary>
        /// ステージの一般情報をセット
        /// </summary>
        /// <param name="strStageName">ステージ名</param>
        /// <param name="strClearInfo">クリア情報</param>
        /// <param name="strStamina">スタミナ</param>
        /// <param name="iElement">要素</param>
        private void setStageUI(string strStageName, string strClearInfo, string strStamina, int iElement)
        {
            this.textStageName.text = strStageName;
            this.textClearInfo.text = strClearInfo;
            // iElement indexes the element sprite list directly, so it must lie within that list.
            this.imageElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[iElement];
            this.battleButton.SetActive(true);
            this.textStamina.text = strStamina;
        }

        /// <summary>
        /// 敵情報をセット
        /// </summary>
        /// <param name="battleSoloCpuUnitEntity">バトルで使用する敵ユニット情報</param>
        private void setEnemyUI(List<BattleTopEntity.BattleSoloCpuUnitEntity> battleSoloCpuUnitEntity)
        {
            UnitMstAccess unitMstAccess = new UnitMstAccess();
            int sortNo = 0;
            // Only entries flagged isEnemy get a slot, numbered in list order. With entries
            // [enemy, not enemy, enemy], they land in slots 0 and 1.
            foreach (var record in battleSoloCpuUnitEntity)
            {
                if (record.isEnemy)
                {
                    this.setEnemyIcon(
                        sortNo,
                        RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(record.unitMstId),
                        this.getEnemyLifePoint(record),
                        unitMstAccess.GetDataByUnitMstId(record.unitMstId).element);
                    sortNo++;
                }
            }
        }

        private string getEnemyLifePoint(BattleTopEntity.BattleSoloCpuUnitEntity record)
        {
            // A life point of 0 shows as ∞; any other value shows as its number.
            if (record.lifePoint == 0)
            {
                return "∞";
            }
            else
            {
                return record.lifePoint.ToString();
            }
        }

        /// <summary>
        /// 敵アイコンをセット
        /// </summary>
        /// <param name="sortNo">敵生成ポジションの番号</param>
        /// <param name="spriteEnemy">敵ユニットのスプライト</param>
        /// <param name="enemyLifePint">ライフポイント</param>
        private void setEnemyIcon(int sortNo, Sprite spriteEnemy, string enemyLifePint, int element)
        {
            // A null sprite or a slot number at or past the cover count skips this enemy. The
            // caller still advances sortNo, so a skipped enemy leaves its slot hidden.
            if (spriteEnemy == null) return;
            if (sortNo >= this.transEnemyCover.Length) return;
            GameObject unitIconObj = Instantiate(this.objUnitIconPrefab);
            Transform unitIconTransform = unitIconObj.transform;
            // The icon is placed at the slot's local origin at unit scale and shown with only its
            // element mark active.
            unitIconTransform.SetParent(this.transEnemyCover[sortNo]);
            unitIconTransform.localPosition = Vector3.zero;
            unitIconTransform.localScale = Vector3.one;
            this.unitIcon[sortNo] = unitIconObj.GetComponent<UnitIcon>();
            var iconData = new UnitIcon.UnitIconData();
            iconData.spriteUnit = spriteEnemy;
            iconData.iElement = element;
            this.unitIcon[sortNo].SetUI(iconData);
            this.unitIcon[sortNo].SetActiveAll(false);
            this.unitIcon[sortNo].SetActiveElement(true);
            this.transEnemyCover[sortNo].gameObject.SetActive(true);
            this.textEnemyCount[sortNo].gameObject.SetActive(true);
            this.textEnemyCount[sortNo].text = enemyLifePint;
            this.enemyUnitPrefab.Add(unitIconObj);
        }

        /// <summary>
        /// 罠アイコンをセット
        /// </summary>
        /// <param name="spriteTrap">罠の要素アイコンのスプライト</param>
        private void setTrapIcon(Sprite[] spriteTrap)
        {
            // A null list leaves the trap icons as they are. An empty list hides them all and
            // shows the no-trap marker.
            if (spriteTrap == null)
            {
                return;
            }
            for (int i = 0, loopLength = this.imageTrapIcon.Length; i < loopLength; i++)
            {
                this.imageTrapIcon[i].gameObject.SetActive(false);
            }

            // Sprite i goes to trap image i, in order.
            for (int i = 0, loopLength = spriteTrap.Length; i < loopLength; i++)
            {
                this.imageTrapIcon[i].sprite = spriteTrap[i];
                this.imageTrapIcon[i].gameObject.SetActive(true);
            }

            if (spriteTrap.Length == 0)
            {
                this.objNoTrap.SetActive(true);
            }
            else
            {
                this.objNoTrap.SetActive(false);
            }
        }

        /// <summary>
        /// 表示データを初期化
        /// </summary>
        private void resetData()
        {
            // Destroys enemy icons from earlier calls, then hides every slot and clears the texts
            // and element sprite.
            foreach (var unit in this.enemyUnitPrefab)
            {
                Destroy(unit);
            }
            for (int i = 0; i < this.imageTrapIcon.Length; i++)
            {
                this.imageTrapIcon[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.textEnemyCount.Length; i++)
            {
                this.textEnemyCount[i].text = string.Empty;
                this.textEnemyCount[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.transEnemyCover.Length; i++)
            {
                this.transEnemyCover[i].gameObject.SetActive(false);
            }
            this.objNoTrap.SetActive(false);
            this.textClearInfo.text = string.Empty;
            this.textStageName.text = string.Empty;
            this.textStamina.text = string.Empty;
            this.imageElement.sprite = null;
        }
    }
}
