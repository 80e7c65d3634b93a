/*
 * Sonic skill for a unit. setData picks the wave and start effect models by the unit's element,
 * and SetDataModel builds the configured number of wave bodies as hidden children spread across
 * iSponeRange degrees. When the skill starts, actionStart finds the nearest opponent and a
 * coroutine parks the skill far away, re-enables the bodies a frame later, moves them to the
 * unit's spawn point, aims them at that opponent or by facing, and returns the unit to normal
 * state. listBody exists only after SetDataModel has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
	public class UnitSkillSonic : BaseUnitSkill
	{
		public GameObject objSkillSonicBodyPrefab;

		[SerializeField]
		private int sponePoint;
		public Transform transTarget;

		[IntLabel("波出現範囲角度")]
		public int iSponeRange;
		[FloatLabel("移動速度")]
		public float fSpeed;
		private GameObject nearUnit;

		private List<UnitSkillSonicBody> listBody;

		protected override void setData(PlayerModel player)
		{
			skillType = BattleSkillType.Sonic;
			seType = Sound.Battle.Se_Skill_Sonic;
			BattleUnitModel model = player.UnitModel;
			// Element values start at 1, so element 1 uses index 0 of the effect lists.
			SetDataModel(EffectEntity.Instance.objListSkillSonicWave[model.UnitParam.Element - 1], 
					     EffectEntity.Instance.objListSkillSonicStart[model.UnitParam.Element - 1],
					     model.UnitSkillParam.Number,
						 model.UnitSkillParam.Size);
		}

		/// <summary>
		/// ソニックモデルセットメソッド
		/// </summary>
		/// <param name="_objWaveModel">波</param>
		/// <param name="_objStartModel">爆発</param>
		/// <param name="iNum">数</param>
		/// <param name="fSize">サイズ</param>
		public void SetDataModel(GameObject _objWaveModel, GameObject _objStartModel, int iNum, float fSize)
		{
			fSpeed = UnitSkillEntity.Instance.fSonicSpeed;
			iSponeRange = UnitSkillEntity.Instance.iSonicRangeSpan;
			// Splits the spread into iNum + 1 gaps, so bodies sit inside it: range 90 with 2
			// bodies gives offsets 30 and 60.
			float fRange = ((float)iSponeRange / (iNum + 1));
			listBody = new List<UnitSkillSonicBody>();
			int i;
			for(i = 0; i < iNum; ++i)
			{
				GameObject obj = Object.Instantiate(objSkillSonicBodyPrefab);
				obj.name = "Sonic" + i;
				Transform trans = obj.transform;
				trans.SetParent(transThis);
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
				UnitSkillSonicBody body = obj.GetComponent<UnitSkillSonicBody>();
				body.SetModel(this, _objWaveModel, fSpeed, fRange * (i + 1), fSize);
				body.SetActive(false);
				listBody.Add(body);
			}
			// One start effect is instantiated per call, alongside the bodies.
			GameObject objStart = Object.Instantiate(_objStartModel);
			Transform transStart = objStart.transform;
			transStart.SetParent(transThis);
			transStart.localPosition = Vector3.zero;
        	transStart.localScale = Vector3.one;	
		}

		/// <summary>
		/// ターゲットに向けて回転するメソッド
		/// </summary>
		public void SetTargetRotate()
		{
			if(nearUnit != null)
			{
				float a = TMath.GetAim(transThis.position, nearUnit.transform.position);
				transThis.localEulerAngles = new Vector3(0f, 0f, a);
				for(int i = 0, length = listBody.Count; i < length; i++)
				{
					// The base angle is the aim minus half the spread; iSponeRange / 2 is integer
					// division.
					listBody[i].ResetAngle(a - iSponeRange / 2);
				}
			}
			else
			{
				SetRotateLR();
			}
		}

		/// <summary>
		/// Facing left mirrors the skill with a 180 degree Y rotation; bodies get 0 or 180 minus
		/// half the spread, and with neither facing they get 0 minus half the spread.
		/// </summary>
		public void SetRotateLR()
		{
			Unit.EnumRotate type = unit.enumRotate;
			Vector3 angle = Vector3.zero;
			if(type == Unit.EnumRotate.Left)
			{
				angle = new Vector3(0, 180, 0);
				transThis.eulerAngles = angle;
			}
			else if(type == Unit.EnumRotate.Right)
			{
				angle = new Vector3(0, 0, 0);
				transThis.eulerAngles = angle;
			}
			for(int i = 0, length = listBody.Count; i < length; i++)
			{
				listBody[i].ResetAngle(angle.y - iSponeRange / 2);
			}
		}

		/// <summary>
		/// スキル開始のディレイメソッド
		/// </summary>
		private IEnumerator StartSkillDelay()
		{
			// Parked at z 10000 while the bodies are disabled for one frame, then re-enabled and
			// moved to the spawn point.
			transThis.position = new Vector3(0, 0, 10000);
			for(int i = 0, length = listBody.Count; i < length; i++)
			{
				listBody[i].SetActive(false);
			}
			yield return null;
			for(int i = 0, length = listBody.Count; i < length; i++)
			{
				listBody[i].SetActive(true);
			}
			transThis.position = unit.colliderBlock.objListSkillSponePoint[sponePoint].transform.position;
			SetTargetRotate();
			for(int i = 0, length = listBody.Count; i < length; i++)
			{
				listBody[i].ResetPosition();
			}
			// Ends the skilling state and restores the unit: layer, frozen position, camera zoom
			// for the local player, and AI movement.
			unit.isSkilling = false;
			base.Clear();
			unit.SetGameObjectLayer(unit.layerName);
			unit.ThawPosition();
			if(player.Myself)
			{
				MainCamera.Instance.SkillZoomReverse();
			}
			if(unit.isAI)
			{
				unit.unitAI.StartMoveWait();
			}
		}
		
		protected override void actionStart()
		{
			nearUnit = PlayerController.Instance.SearchNearOpponentPlayer(player.UnitModel.UnitObject);
			StartCoroutine(StartSkillDelay());	
		}

		protected override void actionEnd()
		{
			SetActiveViewing(false);
		}

		public override void Clear()
		{
			// Only hides the bodies; StartSkillDelay calls base.Clear itself.
			for(int i = 0, length = listBody.Count; i < length; i++)
			{
				listBody[i].SetActive(false);
			}
		}
	}
}
