/*
 * Cell component that creates one UnitIcon child from a prefab in InitData and passes data and the
 * "new" flag on to it. OnClick raises OnClickIcon with this cell's GameObject. InitData must run
 * before SetData or SetActiveNew, since unitIcon is only set there.
 */
using System;
using UnityEngine;

namespace Ralvizo {
    public class UnitListPrefab : MonoBehaviour 
    {
        public GameObject objUnitIconBasePrefab;
        [NonSerialized]
        public UnitIcon unitIcon;

        Action<GameObject> dic;
        public event Action<GameObject> OnClickIcon { add { dic += value; } remove { dic -= value; } }
        public void InitData() {
            GameObject obj = UnityEngine.Object.Instantiate (objUnitIconBasePrefab);
            obj.name = "UnitIcon";

            Transform tragsform = obj.transform;
            // SetParent keeps the world position, so the local position and scale are reset
            // afterwards to sit at the parent's origin.
            tragsform.SetParent (this.gameObject.transform);
            tragsform.localPosition = Vector3.zero;
            tragsform.localScale = Vector3.one;

            unitIcon = obj.GetComponent<UnitIcon>();
        }

        public void SetData(UnitIcon.UnitIconData data) {
            unitIcon.SetUI (data);
        }
        public void OnClick() {
            if (dic != null) {
                // Handlers receive the cell's own GameObject, not the child icon.
                dic (this.gameObject);
            }
        }

        public void SetActiveNew(bool isNew) {
            this.unitIcon.SetActiveNew (isNew);
        }
    }
}
