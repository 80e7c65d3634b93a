/*
 * Base for unit icon views that adds long-tap handling on demand. Assigning OnLongTapStart
 * attaches or reuses a UnitIconLongTap component once and routes its event to a handler. The
 * handler plays the open sound and passes this GameObject to the assigned callback.
 */
using UnityEngine;
using Lorroren.Common;
using System;

namespace Ralvizo
{
    public abstract class UnitIconLongTapView : MonoBehaviour
    {
        protected Action<GameObject> onLongTapStart;
        /// <summary>
        /// Guards against subscribing more than once when OnLongTapStart is assigned again.
        /// </summary>
        private bool isLongTap = false;

        public Action<GameObject> OnLongTapStart
        {
            set
            {
                SetLongTapUnitDetail();
                onLongTapStart = value;
            }
        }

        private void SetLongTapUnitDetail()
        {

            if (!isLongTap)
            {
                isLongTap = true;

                // UnitIconLongTapのインスタンスを取得 または ない場合はアタッチして取得
                UnitIconLongTap unitIconLongTap = GetComponent<UnitIconLongTap>();
                // A component already on the object is reused; otherwise one is added. The handler
                // is then removed before it is added, so it ends up subscribed only once.
                if (unitIconLongTap == null)
                {
                    unitIconLongTap = gameObject.AddComponent<UnitIconLongTap>();
                }

                // 長押しイベント追加
                unitIconLongTap.OnLongTapStart -= OnClickLongTapStart;
                unitIconLongTap.OnLongTapStart += OnClickLongTapStart;
            }
        }

        private void OnClickLongTapStart()
        {
            // With no callback assigned, no sound plays either.
            if (onLongTapStart != null)
            {
                // SEを鳴らしたくない場合はaction内容を変更してください
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);

                onLongTapStart(this.gameObject);
            }
        }
    }
}
