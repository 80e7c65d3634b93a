/*
 * Fills the battle entry top screen from a BattleEntryTopModel: Initialize sets the free battle
 * badge, the private and online first-meeting counters, and the two banners, one after another.
 * The badge appears only when the model's tip has a nonzero master id. Each counter appears only
 * when its remaining count is positive. Banner sprites come from the BannerImageLoader singleton
 * by banner master id. SetActiveClickPrivate is separate from Initialize and only toggles whether
 * the private button can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// BattleEntry上のUIに設定テキストなどを反映するクラス
	/// </summary>
	public class BattleEntryTopView : MonoBehaviour
	{
		[SerializeField]
		private GameObject	objOnlineFreeBadge;
		[SerializeField]
		private GameObject	objOnlineColosseumBadge;
		[SerializeField]
		private GameObject	objNewFace;
		[SerializeField]
		private GameObject	objNewFaceOnLine;

		[SerializeField]
		private Text		textOnlineFreeBadge;
		[SerializeField]
		private Text		textOnlineColosseumBadge;
		[SerializeField]
		private Text		textNewFace;
		[SerializeField]
		private Text		textNewFaceOnLine;

		[SerializeField]
		private Button		buttonPrivate;
		
		[SerializeField]
		private Image		imageBannerOnLine;
		[SerializeField]
		private Image		imageBannerPrivate;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(BattleEntryTopModel	model)
		{
			setOnlineDataUI(model);
			setPrivateUI( model.RemainPrivateFirstRelationRewardLimitCount );
			setOnLineUI( model.RemainOnlineFirstRelationRewardLimitCount);
			setBanner(model.OnlineBannerMstRecord, model.PrivateBannerMstRecord);
		}

		private void setOnlineDataUI(BattleEntryTopModel	model)
		{
			var	battleTipEntity	=	model.FreeBattleTipEntity;

			// A tip master id of 0 means no free battle tip, so the badge is hidden; any other id
			// shows it with the tip's detail text.
			bool	isDisplay	=	( battleTipEntity.battleTipMstId != 0 );

			if ( isDisplay == false )
			{
				setFreeBadgeUI ( false , null);
			}
			else
			{
				setFreeBadgeUI ( true , model.FreeBattleTipEntity.detail);
			}
		}

		/// <summary>
		/// When hidden, the old text is left as it is, because only the active case writes it.
		/// </summary>
		private void setFreeBadgeUI(bool	isActive , string	message )
		{
			this.objOnlineFreeBadge.SetActive ( isActive );

			if ( isActive == true )
			{
				// The tip detail is shown with a second line appended as colored rich text, so a
				// detail "X" becomes "X", a newline, then the colored marker.
				this.textOnlineFreeBadge.text	=	message + "\n<color=#ffff00ff>開催中</color>";
			}
		}
			
		private void setPrivateUI ( int	iNewFace )
		{

            // Zero or negative counts hide the counter. A count of 3 shows the first-meeting label
            // with "あと3人", the number colored.
            if (iNewFace <= 0)
			{
				this.objNewFace.SetActive ( false );
			}
			else
			{
				this.objNewFace.SetActive ( true );

				this.textNewFace.text	=	"初顔合わせ\nあと<color=#ffff00ff>" + iNewFace.ToString () + "</color>人";
			}
		}
	
		/// <summary>
		/// Same rule as setPrivateUI, applied to the online counter objects.
		/// </summary>
		private void setOnLineUI( int iNewFace )
		{
			if( iNewFace <= 0 )
			{
				this.objNewFaceOnLine.SetActive ( false );
			}
			else
			{
				this.objNewFaceOnLine.SetActive ( true );

				this.textNewFaceOnLine.text	=	"初顔合わせ\nあと<color=#ffff00ff>" + iNewFace.ToString () + "</color>人";
			}

		}

		private void setBanner(BannerMstRecord onlineBannerMst, BannerMstRecord privateBannerMst )
		{
			Sprite spriteOnLine		=	new Sprite ();
			Sprite	spritePrivate	=	new Sprite ();

			// A null record keeps the sprite created above; only a present record asks the loader
			// for its banner.
			if (onlineBannerMst != null)
			{
				spriteOnLine = Ralvizo.RalvizoSingletonMonoBehaviour<Ralvizo.BannerImageLoader>.Instance.GetBannerSprite(onlineBannerMst.bannerMstId);
			}

			if (privateBannerMst != null)
			{
				spritePrivate = Ralvizo.RalvizoSingletonMonoBehaviour<Ralvizo.BannerImageLoader>.Instance.GetBannerSprite(privateBannerMst.bannerMstId);
			}

			setUIButtonBanner ( spriteOnLine , spritePrivate  );
		}

		private void setUIButtonBanner ( Sprite	spriteOnLine , Sprite	spritePrivate )
		{
			//ターゲットに表示する画像
			if( spriteOnLine != null )
			{
				imageBannerOnLine.sprite	=	spriteOnLine;

				imageBannerOnLine.gameObject.SetActive ( true );
			}

			//compのImageの画像を差し替える
			if( spritePrivate != null )
			{
				imageBannerPrivate.sprite	=	spritePrivate;

				imageBannerPrivate.gameObject.SetActive ( true );
			}
		}

		public void SetActiveClickPrivate ( bool	isActive )
		{
			// Only interactable changes; the button stays visible.
			buttonPrivate.interactable = isActive;
		}
	}

}
