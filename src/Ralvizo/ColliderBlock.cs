/*
 * Holds references to a character's collider parts and its effect objects, and turns those effects
 * on or off. The abnormal-state effects and the infinite-jump effect arrive through the SetObject
 * methods. They must be set before their SetActive counterparts are called, because those use the
 * field directly. BlastS and BlastL are public, and their toggles do nothing while the fields are
 * null. NonSerialized fields are not saved with the prefab, so they start null and are filled at
 * runtime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターのコライダー用をぶらさげるクラス
/// </summary>
namespace Ralvizo
{
    public class ColliderBlock : MonoBehaviour
    {
        public FootCollider footCollider;
        public HeadCollider headCollider;
        public GameObject objBodyCollider;
        public CircleCollider2D circleCollider;
        /// <summary>
        /// These spawn points for effects and skills are assigned in the inspector.
        /// </summary>
        public List<GameObject> objListEffSponePoint;
        public List<GameObject> objListSkillSponePoint;

        //たまにオブジェクトが再生されない時があるので念のため保希しておく
        [System.NonSerialized]
        GameObject objAbnormalEffBurn;
        [System.NonSerialized]
        GameObject objAbnormalEffIce;
        [System.NonSerialized]
        GameObject objAbnormalEffSlow;
        [System.NonSerialized]
        GameObject objAbnormalEffDark;
        [System.NonSerialized]
        GameObject objAbnormalTornado;
        [System.NonSerialized]
        public GameObject objBlastS;
        [System.NonSerialized]
        public GameObject objBlastL;
        [System.NonSerialized]
        public GameObject objItemJump;
        /// <summary>
        /// This field is set only through SetObjectInfiniteJump.
        /// </summary>
        GameObject objInfiniteJump;
        [System.NonSerialized]
        public GameObject objCesspoolEff;

        public void SetObjectAbnormalEffBurn(GameObject obj)
        {
            objAbnormalEffBurn = obj;
        }

        public void SetObjectAbnormalEffIce(GameObject obj)
        {
            objAbnormalEffIce = obj;
        }

        public void SetObjectAbnormalEffSlow(GameObject obj)
        {
            objAbnormalEffSlow = obj;
        }

        public void SetObjectAbnormalEffDark(GameObject obj)
        {
            objAbnormalEffDark = obj;
        }

        public void SetObjectAbnormalEffTornado(GameObject obj)
        {
            objAbnormalTornado = obj;
        }

        /// <summary>
        /// Unlike the blast toggles there is no null check, so call SetObjectAbnormalEffBurn first;
        /// the same holds for the other abnormal toggles.
        /// </summary>
        public void SetActiveAbnormalEffBurn(bool isActive)
        {
            objAbnormalEffBurn.SetActive(isActive);
        }

        public void SetActiveAbnormalEffIce(bool isActive)
        {
            objAbnormalEffIce.SetActive(isActive);
        }

        public void SetActiveAbnormalEffSlow(bool isActive)
        {
            objAbnormalEffSlow.SetActive(isActive);
        }

        public void SetActiveAbnormalEffDark(bool isActive)
        {
            objAbnormalEffDark.SetActive(isActive);
        }

        public void SetActiveAbnormalEffTornado(bool isActive)
        {
            objAbnormalTornado.SetActive(isActive);
        }

        public void SetActiveBlastS(bool isActive)
        {
            // The null check lets callers toggle a blast on characters that never received one.
            if (objBlastS != null)
                objBlastS.SetActive(isActive);
        }

        public void SetActiveBlastL(bool isActive)
        {
            if (objBlastL != null)
                objBlastL.SetActive(isActive);
        }

        public void SetActiveItemJump(bool isActive)
        {
            // objItemJump and objCesspoolEff are public with no null check, so outside code must
            // assign them before these toggles run.
            objItemJump.SetActive(isActive);
        }

        public void SetActiveCesspool(bool isActive)
        {
            objCesspoolEff.SetActive(isActive);
        }

        public void SetObjectInfiniteJump(GameObject obj)
        {
            objInfiniteJump = obj;
        }

        public void SetActiveInfiniteJump(bool isActive)
        {
            objInfiniteJump.SetActive(isActive);
        }


    }
}
