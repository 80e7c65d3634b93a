/*
 * Drives one balloon that marks a battle unit while the unit is off screen. SetData binds the
 * target unit and camera, fills in the name, icon, HP, team styling and element, and applies the
 * head-UI hide settings from DataEntity. SetViewMax supplies the area and margins that
 * FollowTarget clamps against, so both calls belong before the balloon is used. Once a target is
 * bound, Update projects it to the screen every frame, places and shows the balloon while the unit
 * is outside the view, hides it otherwise, and refreshes the ranking icon. Other scripts push HP,
 * death, skill aura and ranking changes through the public setters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleBalloonPrefab : MonoBehaviour
	{
		/// <summary>
		/// How the target relates to the local player, chosen in ViewChange: MySelf is the local
		/// player's own unit, Mine a teammate, Enemy any other team.
		/// </summary>
		enum EnumPlayer
		{
			MySelf = 0,
			Mine = 1,
			Enemy = 2,
		}

		public Transform transThis;
		public Camera cameraView;
		public GameObject objInner;
		public GameObject objTargetUnit;				//フォローターゲット
		public GameObject objSkillAura;
		public Transform transBalloonBg;				//吹き出し背景.transBalloonBg
		public Text textUnitName;						//ユニット名.textUnitName
		public Slider sliderHp;							//HPスライダー.sliderHp
		public Image imageUnitIcon;						//ユニットのアイコン.imageUnitIcon
		public Image imageTeamColor;					//ユニット所属チームカラー.imageTeamColor
		public Image imageSliderColor;					//HPスライダー.imageSliderColor
		public Image imageElement;						//属性.imageElement

		[SerializeField]
		private Image imageRankingIcon;					//順位アイコン.imageRankingIcon
		[SerializeField]
		private Image imageGuageBg;						//ゲージ背景.imageGuageBg
		[SerializeField]
		private GameObject objTweeAlphaHpGuage;			//HP0になったらフェードアウトのオブジェクト.objTweeAlphaHpGuage
		[SerializeField]
		private GameObject objDeath;					//死んだときに出る.objDeath
		[SerializeField]
		private uTools.uTweenPosition tweenPositionDeath;	//objDeathのTween.tweenPositionDeath
		[SerializeField]
		private Color32 colorAlly;						//聖杯側の色
		[SerializeField]
		private Color32 colorEnemy;						//乱杯側の色
		[SerializeField]
		private Sprite spriteBgAlly;					//聖杯側の背景
		[SerializeField]
		private Sprite spriteBgEnemy;					//乱杯側の背景
		[SerializeField]
		private Sprite spriteGuageAlly;					//聖杯側のゲージ
		[SerializeField]
		private Sprite spriteGuageEnemy;				//乱杯側のゲージ
		[SerializeField]
		private Sprite spriteRedTeamGuageBg;			//乱杯側のゲージ背景
		[SerializeField]
		private Sprite spriteBlueTeamGuageBg;			//聖杯側のゲージ背景
		
		private bool isFollow = false;
		public Transform transTarget;

		/// <summary>
		/// Pixel screen size captured once in SetData; later resolution changes are not picked up.
		/// </summary>
		private int iScreenWidth;
		private int iScreenHeight;
		/// <summary>
		/// Size of the parent area and the margins kept from its edges, set by SetViewMax; together
		/// they bound the balloon's localPosition.
		/// </summary>
		private float fMaxWidth;
		private float fMaxHeight;
		private float fViewSpaceWidth;
		private float fViewSpaceHeight;
		/// <summary>
		/// The target player's rank object; Update reads its Ranking every frame.
		/// </summary>
		private PlayerRankModel playerRank;
		
		EnumPlayer enumPlayer;
		
		Vector3 v3PosWtoP;
		/// <summary>
		/// Pixels per reference unit for a 320 by 564 reference resolution, e.g. 2 and 2 on a 640
		/// by 1128 screen.
		/// </summary>
		float fScreenWidth;
		float fScreenHeight;
		
		/// <summary>
		/// Does nothing until SetData binds a target; a destroyed unit object also compares equal
		/// to null in Unity, which stops the updates.
		/// </summary>
		void Update()
		{
			if( objTargetUnit == null )
				return;
				
			FollowTarget();
			// Ranking is used directly as an index into the manager's spriteListRanking.
			SetUIRanking( playerRank.Ranking );
		}
		
		/// <summary>
		/// Divides the projected pixel position by the pixels-per-unit factors, writes it to the
		/// world position, then clamps the resulting localPosition inside the area.
		/// </summary>
		private void FollowTarget()
		{
			// ワールド座標->スクリーン座標に変換
			v3PosWtoP = cameraView.WorldToScreenPoint( transTarget.position );
			//スクリーン座標を基準解像度に合わせる
			v3PosWtoP.x /= fScreenWidth;
			v3PosWtoP.y /= fScreenHeight;
			
			// The balloon is shown only while the target is off screen and is hidden otherwise. x
			// and y are in reference units here, so they are scaled back to pixels to compare with
			// iScreenWidth and iScreenHeight.
			if( v3PosWtoP.x <= 0 || v3PosWtoP.x * fScreenWidth >= iScreenWidth || v3PosWtoP.y <= 0 || v3PosWtoP.y * fScreenHeight >= iScreenHeight - 30 )
			{
				//生成するCanvas座標
				transThis.position = v3PosWtoP;
				
				//吹き出しPrefabの座標
				Vector3 v3Pos = transThis.localPosition;
				
				//吹き出しのはみ出しを防ぐ
				float fPosMaxX = fMaxWidth/2 - fViewSpaceWidth;
				float fPosMinX = -fMaxWidth/2 + fViewSpaceWidth;
				
				float fPosMaxY = fMaxHeight/2 - fViewSpaceHeight;
				float fPosMinY = -fMaxHeight/2 + fViewSpaceHeight;
				
				// Example: with fMaxWidth 720 and fViewSpaceWidth 60, x is held between -300 and
				// 300, so a target far to the left puts the balloon at -300.
				if( v3Pos.x <= fPosMinX )
					v3Pos.x = fPosMinX;
				else if( v3Pos.x >= fPosMaxX )
					v3Pos.x = fPosMaxX;
				
				if( v3Pos.y <= fPosMinY )
					v3Pos.y = fPosMinY;
				else if( v3Pos.y >= fPosMaxY )
					v3Pos.y = fPosMaxY;
				
				transThis.localPosition = v3Pos;
				
				// On the right half the background is rotated 180 degrees about Y, mirroring it.
				if( v3Pos.x > 0 )
					transBalloonBg.localRotation = Quaternion.Euler( 0, 180, 0 );
				else
					transBalloonBg.localRotation = Quaternion.Euler( 0, 0, 0 );
				
				// The test reads transBalloonBg's activeInHierarchy, which follows the objInner
				// toggle only if the background is a descendant of objInner.
				if( transBalloonBg.gameObject.activeInHierarchy == false )
					SetActive( true );
			}
			else
			{
				if( transBalloonBg.gameObject.activeInHierarchy == true )
					SetActive( false );
			}
		}
		
		/// <summary>
		/// Switches only objInner, so this component stays active and Update keeps tracking the
		/// target.
		/// </summary>
		public void SetActive( bool _isActive )
		{
			objInner.SetActive( _isActive );
		}

		/// <summary>
		/// 順位アイコンの表示切り替え
		/// </summary>
		/// <param name="isActive"></param>
		public void SetActiveRanking( bool isActive )
		{
			imageRankingIcon.gameObject.SetActive( isActive );
		}
		
		/// <summary>
		/// Requires targetPlayer.UnitModel.UnitObject to be set, because its transform becomes the
		/// followed target.
		/// </summary>
		public void SetData( PlayerModel myPlayer, PlayerModel targetPlayer, Camera _camera, Sprite _spriteUnitIcon )
		{
			GameObject _objTargetUnit = targetPlayer.UnitModel.UnitObject;
			
			string _strUserName = targetPlayer.UserName;
			int _iMyTeamId = myPlayer.TeamId;
			int _iUserTeamId = targetPlayer.TeamId;
			
			float _fHp = targetPlayer.UnitModel.UnitParam.Hp;
			float _fMaxHp = targetPlayer.UnitModel.UnitParam.MaxHp;
			int _iElement = targetPlayer.UnitModel.UnitParam.Element;
			
			bool _isMine = targetPlayer.Myself;

			playerRank = targetPlayer.Rank;
			
			objTargetUnit = _objTargetUnit;
			transTarget = _objTargetUnit.transform;
			cameraView = _camera;
			
			textUnitName.text = _strUserName;
			imageUnitIcon.sprite = _spriteUnitIcon;
			
			// HP values are truncated to int before the ratio is taken. enumPlayer is assigned
			// later in ViewChange, so on a fresh balloon it still holds its default MySelf at this
			// point.
			SetUIHpGuage( (int)_fHp, (int)_fMaxHp );

			iScreenWidth = Screen.width;
			iScreenHeight = Screen.height;
			
			SetTeamColor( _iMyTeamId, _iUserTeamId );
			
			// The element value is used directly as an index into the element icon list.
			imageElement.sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[_iElement];
			
			ViewChange( _iMyTeamId, _iUserTeamId, _isMine );

			// Example: a 1080 by 1920 screen gives 3.375 and about 3.40.
			fScreenWidth = Screen.width / 320f;
			fScreenHeight = Screen.height / 564f;
		}
		
		/// <summary>
		/// Starts with the name, HP slider and element icon visible, then applies the DataEntity
		/// settings in turn. First come the own-unit and other-teammate cases, then the whole own
		/// team, then every team, and None last turns the parts back on. The element icon follows
		/// enumViewOffGuage, not the name setting. Example: with enumViewOffName set to MyTeamAll,
		/// a teammate's name is hidden while an enemy's name stays.
		/// </summary>
		private void ViewChange( int _iPlayerTeamId, int _iUserTeamId, bool isMine )
		{
			textUnitName.gameObject.SetActive( true );
			sliderHp.gameObject.SetActive( true );
			imageElement.gameObject.SetActive( true );
			
			if( _iPlayerTeamId == _iUserTeamId )
			{
				enumPlayer = EnumPlayer.Mine;
				if( isMine )
				{
					enumPlayer = EnumPlayer.MySelf;
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName == DataEntity.EnumViewOffHeadUI.MySelf )
						textUnitName.gameObject.SetActive( false );
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MySelf )
						sliderHp.gameObject.SetActive( false );
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MySelf )
						imageElement.gameObject.SetActive( false );
				}
				else
				{
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName == DataEntity.EnumViewOffHeadUI.MyTeamOther )
						textUnitName.gameObject.SetActive( false );
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MyTeamOther )
						sliderHp.gameObject.SetActive( false );
					if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MyTeamOther )
						imageElement.gameObject.SetActive( false );
				}
				if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName == DataEntity.EnumViewOffHeadUI.MyTeamAll )
					textUnitName.gameObject.SetActive( false );
				if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MyTeamAll )
					sliderHp.gameObject.SetActive( false );
				if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.MyTeamAll )
					imageElement.gameObject.SetActive( false );
			}
			else
			{
				// Enemies skip every own-team setting and are affected only by AllTeam and None.
				enumPlayer = EnumPlayer.Enemy;
			}
			
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName == DataEntity.EnumViewOffHeadUI.AllTeam )
				textUnitName.gameObject.SetActive( false );
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.AllTeam )
				sliderHp.gameObject.SetActive( false );
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.AllTeam )
				imageElement.gameObject.SetActive( false );
			
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffName == DataEntity.EnumViewOffHeadUI.None )
				textUnitName.gameObject.SetActive( true );
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.None )
				sliderHp.gameObject.SetActive( true );
			if( RalvizoSingletonMonoBehaviour<DataEntity>.Instance.enumViewOffGuage == DataEntity.EnumViewOffHeadUI.None )
				imageElement.gameObject.SetActive( true );
		}
		
		/// <summary>
		/// 吹き出しの表示範囲を指定
		/// </summary>
		/// <param name="_fWidth"></param>
		/// <param name="_fHeight"></param>
		public void SetViewMax( float _fWidth, float _fHeight )
		{
			fMaxWidth = _fWidth;
			fMaxHeight = _fHeight;
			fViewSpaceWidth = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fViewSpaceWidth;
			fViewSpaceHeight = RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fViewSpaceHeight;
		}
		public void SetActiveSkillAura( bool isActive )
		{
			objSkillAura.SetActive( isActive );
		}
		
		/// <summary>
		/// 吹き出しの色を味方は青、敵は赤にする
		/// </summary>
		/// <param name="iPlayerTeamId"></param>
		/// <param name="iUserTeamId"></param>
		public void SetTeamColor( int iPlayerTeamId, int iUserTeamId )
		{
			if( iPlayerTeamId == iUserTeamId )
			{
				imageTeamColor.sprite = spriteBgAlly;
				textUnitName.color = colorAlly;
				imageSliderColor.sprite = spriteGuageAlly;	//吹き出しのゲージの色
				imageGuageBg.sprite = spriteBlueTeamGuageBg;
			}
			else
			{
				imageTeamColor.sprite = spriteBgEnemy;
				textUnitName.color = colorEnemy;
				imageSliderColor.sprite = spriteGuageEnemy;	//吹き出しのゲージの色
				imageGuageBg.sprite = spriteRedTeamGuageBg;
			}
		}
		/// <summary>
		/// Slider value is HP over max HP, e.g. 30 of 120 gives 0.25. An iHpMax of 0 makes this
		/// float division give infinity or NaN instead of throwing.
		/// </summary>
		public void SetUIHpGuage( int iHp, int iHpMax )
		{
			sliderHp.value = (float)iHp / (float)iHpMax;
			
			if( iHp <= 0 )
			{
				// At zero or less HP the fade object is shown for MySelf and Enemy targets but
				// left unchanged for teammates; any positive HP hides it.
				if( enumPlayer != EnumPlayer.Mine )
				{
					objTweeAlphaHpGuage.SetActive( true );
				}
			}
			else
			{
				objTweeAlphaHpGuage.SetActive( false );
			}
		}
		/// <summary>
		/// Showing the death object rewinds and replays its tween each time; hiding it does not
		/// stop the tween.
		/// </summary>
		public void SetActiveDeath( bool isActive )
		{
			objDeath.SetActive( isActive );
			if( isActive )
			{
				tweenPositionDeath.ResetBegin();
				tweenPositionDeath.Play( uTools.PlayDirection.Forward );
			}
		}
		/// <summary>
		/// 順位アイコンの更新
		/// </summary>
		/// <param name="iRank"></param>
		public void SetUIRanking( int iRank )
		{
			imageRankingIcon.sprite = RalvizoSingletonMonoBehaviour<BattleBalloonManager>.Instance.spriteListRanking[iRank];
		}
	}
}
