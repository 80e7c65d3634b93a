/*
 * Singleton that creates one player's name plate, parents it under its own transform with local
 * position and scale reset, and binds it to the target's unit and the main camera. The ranking
 * icon is shown only under the BattleRoyal rule.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class BattleNamePlateManager : RalvizoSingletonMonoBehaviour<BattleNamePlateManager>
    {
        public GameObject objNamePlatePrefab;


        public GameObject MakeNamePlate(PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule)
        {
            GameObject objNamePlate = Instantiate(objNamePlatePrefab);
            // Every plate created here gets the same object name.
            objNamePlate.name = "Name";
            Transform transNamePlate = objNamePlate.transform;

            transNamePlate.SetParent(transform);
            transNamePlate.localPosition = Vector3.zero;
            transNamePlate.localScale = Vector3.one;

            BattleNamePlatePrefab battleNamePlatePrefab = objNamePlate.GetComponent<BattleNamePlatePrefab>();

            // The plate follows element 2 of the unit's objListEffPoint, so that list needs at
            // least three entries.
            GameObject objTarget = targetPlayer.UnitModel.Unit.objListEffPoint[2];
            battleNamePlatePrefab.SetData(myPlayer, targetPlayer, objTarget,
                RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain);

            if (rule == BattleRuleType.BattleRoyal)
            {
                battleNamePlatePrefab.SetActiveRanking(true);
            }
            else
            {
                battleNamePlatePrefab.SetActiveRanking(false);
            }

            return objNamePlate;
        }
    }
}
