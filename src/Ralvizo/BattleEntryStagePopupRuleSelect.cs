using UnityEngine;
using UnityEngine.UI;

#if LORROREN_DEBUG
#endif

namespace Ralvizo
{
    /// <summary>
    /// ルール選択ポップアップに表示するステージ情報.
    /// </summary>
    public class BattleEntryStagePopupRuleSelect : MonoBehaviour
    {
        [SerializeField] private BattleEntryStageListPrefab stageList = null;

        public void SetUIStageInfo(string strStageName, Sprite[] spriteGimmick, bool isRandom)
        {
            stageList.SetUI(strStageName, spriteGimmick, isRandom);
        }
    }
}
