/*
 * Runs a meteor skill. Several meteor bodies fall from above the unit onto random points around
 * it, one after another, and each explodes. setData builds the bodies once. actionStart picks the
 * random targets on one client and sends them to every client by RPC, so all clients see the same
 * fall. Two counters track progress. iShootedNum frees the unit when the last explosion ends, and
 * iExplosionNum hides the skill when no explosions remain. actionEnd keeps isSkilling true until
 * that happens.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitSkillMeteor : BaseUnitSkill
    {
        /// <summary>
        /// Prefab cloned once per meteor. It must carry a UnitSkillMeteorBody component.
        /// </summary>
        public GameObject objSkillMeteorBodyPrefab;

        #region スキル設定項目
        
        //降ってくる高さ
        [FloatLabel("降ってくる開始位置の高さ")]
        public float fStarPosY;
        //降ってくるまでの時間の差
        [FloatLabel("降ってくるまでの時間差ランダム:最小")]
        public float fTimeRandomMin;
        [FloatLabel("降ってくるまでの時間差ランダム:最大")]
        public float fTimeRandomMax;
        
        //スピード
        [FloatLabel("速度")]
        public float fSpeed;

        //爆発する当たり判定が残っている時間
        [FloatLabel("爆発当たり判定生存時間")]
        public float fHitLifeTime;

        //爆発が降るエリア

        [IntLabel("範囲横幅")]
        public int iHitWidth;
        [IntLabel("範囲上")]
        public int iHitTop;
        [IntLabel("範囲下")]
        public int iHitBottom;

        #endregion

        //デバック用
        private Vector2 v2DebugCollisionBed0 = new Vector2(0, 0);
        private Vector2 v2DebugCollisionBed1 = new Vector2(0, 0);
        private Vector2 v2DebugCollisionBed2 = new Vector2(0, 0);
        private Vector2 v2DebugCollisionBed3 = new Vector2(0, 0);
        private Vector2 v2DebugCollisionBed4 = new Vector2(0, 0);

        //メテオリスト
        private List<GameObject> objListMetetor;
        /// <summary>
        /// Number of meteors whose explosion has not finished yet. It is reset at each activation,
        /// while iExplosionNum only ever rises and falls through the two counting methods.
        /// </summary>
        private int iShootedNum;

        //爆発の総数
        private int iExplosionNum;

        protected override void setData(PlayerModel player)
        {
            skillType = BattleSkillType.Meteor;

            seType = Sound.Battle.Se_Skill_Meteor_Fall;

            BattleUnitModel data = player.UnitModel;
            // Element is used as a 1-based index into both the meteor and the explosion model
            // lists.
            SetDataModel(RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objListSkillMeteor[data.UnitParam.Element - 1],
                        RalvizoSingletonMonoBehaviour<EffectEntity>.Instance.objListSkillMeteorExplosion[data.UnitParam.Element - 1],
                        data.UnitSkillParam.Number, data.UnitSkillParam.Size);
        }

        /// <summary>
        /// スキルの設定
        /// </summary>
        /// <param name="_objModel">モデルオブジェクト</param>
        /// <param name="_objExplosion">爆発オブジェクト</param>
        /// <param name="iNum">生産する個数</param>
        /// <param name="fSize">スキルの大きさ</param>
        public void SetDataModel(GameObject _objModel, GameObject _objExplosion, int iNum, float fSize)
        {
            //スキルヒット範囲_最小のヒット範囲
            fSpeed = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fMeteorSpeed;
            // Speed and hit lifetime come from UnitSkillEntity, so any values set in the inspector
            // are overwritten here.
            fHitLifeTime = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fMeteorLifeTime;

            //メテオの数
            objListMetetor = new List<GameObject>();
            // Bodies are created once and reused on every activation. SetModel leaves them hidden.
            for (int i = 0; i < iNum; ++i)
            {
                GameObject obj = Instantiate(objSkillMeteorBodyPrefab);
                obj.name = "Meteor" + i;
                Transform trans = obj.transform;
                trans.SetParent(transThis);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                UnitSkillMeteorBody body = obj.GetComponent<UnitSkillMeteorBody>();
                body.SetModel(this, _objModel, _objExplosion, fSpeed, fHitLifeTime, fSize);
                objListMetetor.Add(obj);
            }
        }

        /// <summary>
        /// 降ってくる開始位置と終了位置を決める
        /// </summary>
        void SetArrivalPos()
        {
            iShootedNum = 0;

            //プレイヤーの位置情報を取る
            //本体の座標をベースに
            //開始プレイヤーから上に上がった位置から、降ってくる
            
            Vector2 v2Pos = unit.transThis.position;

            //スタート地点はプレイヤーの真上
            Vector2 v2StartPos = v2Pos;
            // Every meteor starts at the same point, fStarPosY above the unit.
            v2StartPos.y += fStarPosY;

            // The area limits are read again from UnitSkillEntity on each activation.
            iHitWidth = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.iMeteorHitWidth;
            iHitTop = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.iMeteorHitTop;
            iHitBottom = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.iMeteorHitBottom;
            
            //デバック用
            v2DebugCollisionBed0 = new Vector2(v2Pos.x - iHitWidth, v2Pos.y);
            // These five points only feed ViewDebugLine: the left, right, bottom and top edges of
            // the area and its centre.
            v2DebugCollisionBed1 = new Vector2(v2Pos.x + iHitWidth, v2Pos.y);
            v2DebugCollisionBed2 = new Vector2(v2Pos.x, v2Pos.y - iHitBottom);
            v2DebugCollisionBed3 = new Vector2(v2Pos.x, v2Pos.y + iHitTop);
            v2DebugCollisionBed4 = v2Pos;
            
            //生成したメテオに対して下記の引数をセットする
            //引数
            //降ってくる場所、何秒後に来るか、生存時間

            for (int i = 0, nLoop = objListMetetor.Count; i < nLoop; ++i)
            {
                //スタート地点からランダムで決まった位置
                Vector2 v2Arrival = v2Pos;

                // This uses the float overload of Random.Range. For a unit at x=10 with width 5,
                // the target x falls in [5,15]. With bottom 2 and top 4 at y=0, the target y falls
                // in [-2,4].
                v2Arrival.x = Random.Range(v2Arrival.x - iHitWidth, v2Arrival.x + iHitWidth);
                v2Arrival.y = Random.Range(v2Arrival.y - iHitBottom, v2Arrival.y + iHitTop);

                //　何秒後に降ってくるか
                float fStartTime = RalvizoSingletonMonoBehaviour<UnitSkillEntity>.Instance.fMeteorTimeSpan * i;

                // Both counters rise for each meteor before its RPC is sent.
                AddShootedNum();

                // The RPC goes to all clients, this one included, so each client runs the same
                // start, target and delay. AllBuffered also replays it to players who join later.
                // fStartTime staggers the meteors: with a span of 0.2, meteor 3 starts after 0.6
                // seconds.
                photonView.RPC("rpcMeteorBodySync", PhotonTargets.AllBuffered, i, v2StartPos, v2Arrival, fStartTime);
            }
        }

        [PunRPC]
        public void rpcMeteorBodySync(int index, Vector2 v2StartPos, Vector2 v2ArrivalPos, float fStartTime)
        {
            // The index refers to the order of objListMetetor, so every client must have built the
            // same number of bodies.
            UnitSkillMeteorBody body = objListMetetor[index].GetComponent<UnitSkillMeteorBody>();
            body.SetVelocity(v2StartPos, v2ArrivalPos, fStartTime);
        }

        public void AddShootedNum()
        {
            ++iShootedNum;
            ++iExplosionNum;
        }

        //メテオ一個につき一回呼ばれる
        //数が0になったら、当たり判定を解除する
        public void MinusShootedNum()
        {
            //撃ち終わり
            --iShootedNum;
            
            // The check uses <= 0, so the unit is freed when the last meteor's explosion timer
            // runs out, not when the skill's own action ends.
            if(iShootedNum <= 0)
            {
                unit.SetGameObjectLayer(unit.layerName);
                unit.ThawPosition();

                //スキル完了
                unit.isSkilling = false;

                // The camera zoom is reversed only for the local player's own unit.
                if (player.Myself)
                {
                    //画面のズームを解除する
                    RalvizoSingletonMonoBehaviour<MainCamera>.Instance.SkillZoomReverse();
                }
                
                if (unit.isAI)
                {
                    //AI起動
                    unit.unitAI.StartMoveWait();
                }
            }
        }

        //爆発が尽きたら表示をオフにする
        public void MinusExplosionNum()
        {
            // Called after MinusShootedNum for each finished explosion. The display turns off when
            // the count reaches zero.
            --iExplosionNum;

            if (iExplosionNum <= 0)
            {
                SetActiveViewing(false);
            }
        }

        /// <summary>
        /// Activation only picks the targets. The falling and exploding are then driven by each
        /// body's Update.
        /// </summary>
        protected override void actionStart()
        {
            SetArrivalPos();
        }

        /// <summary>
        /// The unit stays marked as skilling while meteors are still in flight. MinusShootedNum
        /// clears the flag.
        /// </summary>
        protected override void actionEnd()
        {
            //スキル発動中にしておく
            unit.isSkilling = true;
        }

        /// <summary>
        /// Draws 60-unit lines across the edges of the last area for one frame: red on the left,
        /// blue on the right, yellow at the bottom and green at the top. A short white mark shows
        /// the centre.
        /// </summary>
        private void ViewDebugLine()
        {
            int iLength = 30;

            Vector2 startPos;
            Vector2 endPos;

            startPos = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y - iLength);
            endPos = new Vector2(v2DebugCollisionBed0.x, v2DebugCollisionBed0.y + iLength);
            Debug.DrawLine(startPos, endPos, Color.red);

            startPos = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y - iLength);
            endPos = new Vector2(v2DebugCollisionBed1.x, v2DebugCollisionBed1.y + iLength);
            Debug.DrawLine(startPos, endPos, Color.blue);

            startPos = new Vector2(v2DebugCollisionBed2.x - iLength, v2DebugCollisionBed2.y);
            endPos = new Vector2(v2DebugCollisionBed2.x + iLength, v2DebugCollisionBed2.y);
            Debug.DrawLine(startPos, endPos, Color.yellow);

            startPos = new Vector2(v2DebugCollisionBed3.x - iLength, v2DebugCollisionBed3.y);
            endPos = new Vector2(v2DebugCollisionBed3.x + iLength, v2DebugCollisionBed3.y);
            Debug.DrawLine(startPos, endPos, Color.green);

            startPos = new Vector2(v2DebugCollisionBed4.x - 2, v2DebugCollisionBed4.y);
            endPos = new Vector2(v2DebugCollisionBed4.x + 2, v2DebugCollisionBed4.y);
            Debug.DrawLine(startPos, endPos, Color.white);
        }
    }
}
