/*
 * Builds, for one battle unit, a table of element-based attack and power multipliers against every
 * other unit in the battle, keyed by that unit's user ID. The constructor walks the other units
 * and asks getEntity for each one. getEntity picks a fixed rate pair from the static constants by
 * the two elements, and it labels the pair with the relation that GetElementRelation works out.
 * GetCorrection later looks up the entry for an opposing player. Each Entity keeps its rates only
 * in converted form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ユニット属性ボーナスモデル
    /// </summary>
    [Serializable]
    public class BattleUnitElementModel
    {
        // 属性ユニットの関係
        public enum ElementRelation
        {
            None = 0,
            /// <summary>
            /// 「属性：同一」
            /// </summary>
            Equal = 1,

            /// <summary>
            /// 「属性：有利」
            /// </summary>
            Advantage = 2,

            /// <summary>
            /// 「属性：不利」
            /// </summary>
            DisAdvantage = 3,
        }

        // 同属性
        public static readonly float ATTACK_EQUAL = 1f;
        // 炎-->水
        public static readonly float ATTACK_FIRE_TO_WATER = 0.75f;
        // 炎-->風
        public static readonly float ATTACK_FIRE_TO_WIND = 1.15f;
        // 水-->風
        public static readonly float ATTACK_WATER_TO_WIND = 0.85f;
        // 水-->炎
        public static readonly float ATTACK_WATER_TO_FIRE = 1.15f;
        // 風-->炎
        public static readonly float ATTACK_WIND_TO_FIRE = 0.85f;
        // 風-->水
        public static readonly float ATTACK_WIND_TO_WATER = 1.25f;

        // 同属性
        public static readonly float POWER_EQUAL = 1f;
        // 炎-->水
        public static readonly float POWER_FIRE_TO_WATER = 0.85f;
        // 炎-->風
        public static readonly float POWER_FIRE_TO_WIND = 1.15f;
        // 水-->風
        public static readonly float POWER_WATER_TO_WIND = 0.85f;
        // 水-->炎
        public static readonly float POWER_WATER_TO_FIRE = 1.15f;
        // 風-->炎
        public static readonly float POWER_WIND_TO_FIRE = 0.75f;
        // 風-->水
        public static readonly float POWER_WIND_TO_WATER = 1.25f;

        /// <summary>
        /// One precomputed correction against a single other unit. isAdvantage is only a label and
        /// is not used to pick the rates.
        /// </summary>
        [Serializable]
        public struct Entity
        {
            // ユーザーID
            [SerializeField] private int userId;

            // 「属性：有利」又は「属性：不利」
            [SerializeField] public ElementRelation isAdvantage;

            // 攻撃倍率
            [SerializeField]
            private float attackRate;

            // 防御倍率
            [SerializeField]
            private float powerRate;

            /// <summary>
            /// The rate fields store the output of BattleCalcLogic.convertByByteReverse, not the
            /// plain multiplier, so code that reads the serialized fields directly sees the
            /// converted value.
            /// </summary>
            public Entity(BattleUserUnitDataRecord otherUserUnit, ElementRelation adv, float atk, float pow)
            {
                this.userId = otherUserUnit.userId;
                this.isAdvantage = adv;
                this.attackRate = BattleCalcLogic.convertByByteReverse(atk);
                this.powerRate = BattleCalcLogic.convertByByteReverse(pow);
            }

            public int UserId
            {
                get { return userId; }
            }

            public ElementRelation IsAdvantage
            {
                get { return isAdvantage; }
            }

            /// <summary>
            /// Both rate getters pass the stored field through convertByByteReverse again, so
            /// callers should read rates only through these properties.
            /// </summary>
            public float AttackRate { get { return BattleCalcLogic.convertByByteReverse(attackRate); } }

            public float PowerRate { get { return BattleCalcLogic.convertByByteReverse(powerRate); } }
        }

        // 属性
        [SerializeField]
        private ElementType element;

        // 属性リスト
        [SerializeField]
        private List<Entity> addParamList;

        /// <param name="myUserUnit">自身のユニット</param>
        /// <param name="userUnitList">全体のユニットリスト</param>
        public BattleUnitElementModel(BattleUserUnitDataRecord myUserUnit, List<BattleUserUnitDataRecord> userUnitList)
        {
            this.element = (ElementType)myUserUnit.element;
            // The list is created empty and then filled with one entry for each record in
            // otherList.
            this.addParamList = ListPool<Entity>.Alloc();

            // 自分以外分だけなので
            var otherList = userUnitList
                .Where(userUnit => userUnit.userId != myUserUnit.userId)
                .ToList();
            foreach (var otherUserUnit in otherList)
            {
                addParamList.Add(getEntity(myUserUnit, otherUserUnit));
            }
        }

        public ElementType Element { get { return element; } }

        /// <summary>
        /// Hands back the model's own list, so changes made by the caller change this model's
        /// table.
        /// </summary>
        public List<Entity> AddParamElementAttackList { get { return addParamList; } }

        public static ElementRelation GetElementRelation(ElementType myElementType, ElementType targetElementType)
        {
            var myElement = (int)myElementType;
            var targetElement = (int)targetElementType;
            return GetElementRelation(myElement, targetElement);
        }

        /// <summary>
        /// The relation comes only from comparing the integer values of the elements: equal values
        /// give Equal, a larger own value gives Advantage, and a smaller one gives DisAdvantage.
        /// Reordering or renumbering ElementType therefore changes every result.
        /// </summary>
        public static ElementRelation GetElementRelation(int myElement, int targetElement)
        {
            // 風-->火の場合もあるので
            if (myElement == (int)ElementType.Fire && targetElement == (int)ElementType.Wind)
                targetElement = targetElement % 3;
            if (targetElement == (int)ElementType.Fire && myElement == (int)ElementType.Wind)
                myElement = myElement % 3;

            if (myElement == targetElement)
                return ElementRelation.Equal;
            else if (myElement > targetElement)
                return ElementRelation.Advantage;
            else
                return ElementRelation.DisAdvantage;
        }

        private Entity getEntity(BattleUserUnitDataRecord myUserUnit, BattleUserUnitDataRecord otherUserUnit)
        {
            // 属性同士の関係
            var relation = GetElementRelation(myUserUnit.element, otherUserUnit.element);
            // Nested switch over (own element, other element) that selects one of the seven rate
            // pairs. The relation computed above is passed through unchanged.
            switch ((ElementType)myUserUnit.element)
            {
                case ElementType.Fire:
                    {
                        switch (otherUserUnit.element)
                        {
                            case (int)ElementType.Fire: return getEqualEntity(otherUserUnit, relation);
                            case (int)ElementType.Water: return getFireToWaterEntity(otherUserUnit, relation);
                            case (int)ElementType.Wind: return getFireToWindEntity(otherUserUnit, relation);
                        }
                    }
                    // An element value that no inner case matches falls out through this break and
                    // reaches the equal-rate fallback below.
                    break;
                case ElementType.Water:
                    {
                        switch (otherUserUnit.element)
                        {
                            case (int)ElementType.Fire: return getWaterToFireEntity(otherUserUnit, relation);
                            case (int)ElementType.Water: return getEqualEntity(otherUserUnit, relation);
                            case (int)ElementType.Wind: return getWaterToWindEntity(otherUserUnit, relation);
                        }
                    }
                    break;
                case ElementType.Wind:
                    {
                        switch (otherUserUnit.element)
                        {
                            case (int)ElementType.Fire: return getWindToFireEntity(otherUserUnit, relation);
                            case (int)ElementType.Water: return getWindToWaterEntity(otherUserUnit, relation);
                            case (int)ElementType.Wind: return getEqualEntity(otherUserUnit, relation);

                        }
                    }
                    break;
            }

            // Reached when either element is outside Fire, Water and Wind. The entry then gets the
            // 1 and 1 rates of the same-element case, while keeping the computed relation.
            return getEqualEntity(otherUserUnit, relation);
        }

        // 同属性
        private Entity getEqualEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_EQUAL, POWER_EQUAL);
        }

        // 炎-->水
        private Entity getFireToWaterEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_FIRE_TO_WATER, POWER_FIRE_TO_WATER);
        }
        // 炎-->風
        private Entity getFireToWindEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_FIRE_TO_WIND, POWER_FIRE_TO_WIND);
        }
        // 水-->炎
        private Entity getWaterToFireEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_WATER_TO_FIRE, POWER_WATER_TO_FIRE);
        }
        // 水-->風
        private Entity getWaterToWindEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_WATER_TO_WIND, POWER_WATER_TO_WIND);
        }
        // 風-->炎
        private Entity getWindToFireEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_WIND_TO_FIRE, POWER_WIND_TO_FIRE);
        }
        // 風-->水
        private Entity getWindToWaterEntity(BattleUserUnitDataRecord otherUserUnit, ElementRelation relation)
        {
            return new Entity(otherUserUnit, relation, ATTACK_WIND_TO_WATER, POWER_WIND_TO_WATER);
        }

        /// <summary>
        /// Returns the first entry whose UserId matches the enemy player. With no match,
        /// FirstOrDefault yields a default Entity: UserId 0, IsAdvantage None, and both raw rate
        /// fields zero before the getters convert them.
        /// </summary>
        public Entity GetCorrection(PlayerModel enemyPlayer)
        {
            return addParamList.Where(entity => entity.UserId == enemyPlayer.UserId).FirstOrDefault();
        }

    }
}
