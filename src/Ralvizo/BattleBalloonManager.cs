/*
 * Singleton that makes balloon objects under its own transform. Each balloon gets both players,
 * the main camera from CameraController and a unit icon. Its clamping area is taken from this
 * object's RectTransform size, and it starts hidden. The ranking icon is shown only under the
 * BattleRoyal rule.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
	public class BattleBalloonManager : RalvizoSingletonMonoBehaviour<BattleBalloonManager>
	{
		public GameObject objBalloonPrefab;
		public List<Sprite> spriteListRanking;
		
		public GameObject MakeBalloon( PlayerModel myPlayer, PlayerModel targetPlayer, BattleRuleType rule,  Sprite spriteUnitIcon)
		{
			GameObject objBalloon = GameObject.Instantiate( objBalloonPrefab );
			objBalloon.name = "Balloon";
			
			Transform transBalloon = objBalloon.transform;
			transBalloon.SetParent( this.transform );
			transBalloon.localPosition = Vector3.zero;
			transBalloon.localScale = Vector3.one;
			
			BattleBalloonPrefab balloonPrefab = objBalloon.GetComponent<BattleBalloonPrefab>();
			balloonPrefab.SetData( myPlayer, targetPlayer, RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain, spriteUnitIcon );
			balloonPrefab.SetViewMax( 
				gameObject.GetComponent<RectTransform>().rect.width, 
				gameObject.GetComponent<RectTransform>().rect.height );
			// Starts hidden; the balloon's own Update shows it once its target leaves the screen.
			balloonPrefab.SetActive( false );
			if( rule == BattleRuleType.BattleRoyal )
				balloonPrefab.SetActiveRanking( true );
			else
				balloonPrefab.SetActiveRanking( false );
			
			return objBalloon;
		}
	}
}
