/*
 * One player's start cut-in. SetUI fills the unit image and name, and SetData stores the owning
 * BattleDirectionStartUnitCutIn. PlayAnim starts the animation, and EndAnim forwards completion to
 * the owner, so SetData must run before EndAnim can be reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
    public class BattleDirectionStartUnitCutInPrefab : MonoBehaviour
    {
        [SerializeField] private Animation anim;
        [SerializeField] private Text textPlayerName;
        [SerializeField] private Image imageUnit;
        private BattleDirectionStartUnitCutIn direction;

        public void SetUI(Sprite spriteUnit, string strPlayerName, bool isTeamLeft)
        {
            imageUnit.sprite = spriteUnit;
            textPlayerName.text = strPlayerName;
        }

        public void SetData(BattleDirectionStartUnitCutIn direction)
        {
            this.direction = direction;
        }

        public void PlayAnim()
        {
            anim.Play();
        }

        public void EndAnim()
        {
            direction.EndAnim();
        }
    }
}
