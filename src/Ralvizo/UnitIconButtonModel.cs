/*
 * Holds the data behind one unit icon button: the user's unit record, the master record it points
 * to, and display fields that callers fill in directly. The Initialize overloads differ in where
 * the records come from, either lookups by id through the data-access objects or a prebuilt cache
 * keyed by master id. Only the cache overload also sets maxRarity and skillId. LoadImagePathTo
 * turns the master image name into a file path for a loader.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitIconButtonModel
    {
        protected UserUnitDataRecord userUnitDataRecord;
        protected UnitMstRecord unitMstRecord;
        protected List<UnitAbilitySetMstRecord> unitAbilitySetMstRecordList;

        /// <summary>
        /// Each model creates its own access objects when it is constructed.
        /// </summary>
        protected UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();
        protected UnitMstAccess unitMstAccess = new UnitMstAccess();
        protected UnitAbilitySetMstDataAccess unitAbilitySetMstDataAccess = new UnitAbilitySetMstDataAccess();
        protected UnitDeckMainDataAccess unitDeckMainDataAccess = new UnitDeckMainDataAccess();

        /// <summary>
        /// Array of seven null slots until a caller assigns models.
        /// </summary>
        public UnitIconButtonModel[] unitIconButtonModelList = new UnitIconButtonModel[7];
        /// <summary>
        /// Two slots each; SetAbilityData and SetTrapData write into them by index.
        /// </summary>
        public int[] abilityType = new int[2] { 0, 0 };
        public int[] trapType = new int[2] { 0, 0 };

        public Sprite unitIconSprite;
        public Sprite unitStandSprite;
        public GameObject unit3DModel;

        public int maxRarity;
        public int skillId;

        /// <summary>
        /// Set to Const.EmptyValueIcon for the deck slots before a unit is put in them.
        /// </summary>
        public int rarity;
        public bool buttonClickFlg;
        public bool friendClickFlg;

        /// <summary>
        /// Reads through unitMstRecord, so it throws NullReferenceException until an Initialize
        /// method has set that record.
        /// </summary>
        public int unitID
        {
            get { return unitMstRecord.unitMstId; }
        }

        public UserUnitDataRecord UserUnitData
        {
            get { return userUnitDataRecord; }
        }

        public UnitMstRecord UnitMst
        {
            get { return unitMstRecord; }
        }

        public List<UnitAbilitySetMstRecord> UnitAbilitySetMstList
        {
            get { return unitAbilitySetMstRecordList; }
        }

        /// <summary>
        /// The master record is found from the user record's unitMstId, so the user lookup has to
        /// succeed first.
        /// </summary>
        public void Initialize(long userUnitDataId)
        {
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
        }

        public void Initialize(UserUnitDataRecord userUnitDataRecord, UnitMstCashModel unitMstCashModel)
        {
            this.userUnitDataRecord = userUnitDataRecord;
            // The cache must hold entries for the unit's master id and for its skill master id, or
            // these lookups fail.
            unitMstRecord = unitMstCashModel.UnitMstAll[userUnitDataRecord.unitMstId];
            maxRarity = unitMstRecord.maxRarity;
            skillId = unitMstCashModel.UnitSKillMstAll[unitMstRecord.unitSkillMstId].skillId;
        }

        public void Initialize(UserUnitDataRecord userUnitDataRecord)
        {
            this.userUnitDataRecord = userUnitDataRecord;
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(this.userUnitDataRecord.unitMstId);
        }

        /// <summary>
        /// Sets only the master record; UserUnitData keeps its current value, which is null on a
        /// fresh model.
        /// </summary>
        public void InitializeUnitMst(int unitMstId)
        {
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(unitMstId);
        }

        public void InitializeUserUnitDataId(long userUnitDataId)
        {
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(userUnitDataRecord.unitMstId);
        }

        /// <summary>
        /// The master id comes from the caller rather than from the user record, so the two records
        /// can refer to different units.
        /// </summary>
        public void Initialize(long userUnitDataId, int unitMstId)
        {
            userUnitDataRecord = userUnitDataAccess.GetUserUnitData(userUnitDataId);
            unitMstRecord = unitMstAccess.GetDataByUnitMstId(unitMstId);
        }

        /// <summary>
        /// num must be 0 or 1; any other value throws IndexOutOfRangeException.
        /// </summary>
        public void SetAbilityData(int num, int abilityType)
        {
            this.abilityType[num] = abilityType;
        }

        public void SetTrapData(int num, int trapType)
        {
            this.trapType[num] = trapType;
        }

        /// <summary>
        /// Adds the unit icon path (icon folder + image + ".png") to paths.
        /// </summary>
        public void LoadImagePathTo(List<string> paths)
        {
            // With an icon path of "icons/" and an image of "u001", this adds "icons/u001.png".
            // The list is appended to, not cleared, and unitMstRecord must already be set.
            paths.Add(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitMstRecord.image + ".png");
        }

    }
}
