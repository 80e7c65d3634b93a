/*
 * Builds the merge caution text from warning flags, localizes it, shows it, and then grows the
 * popup by however much the comment block grew. Warnings come in the order level max, skill max,
 * rarity, status max, and the status part lists the affected stats. A confirmation question always
 * ends the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UnitMergePopupMergeCaution : MonoBehaviour {

	public Text textComment;
	public RectTransform rectCommentBlock;

	public string strLvmax;
	public string strSkillLvmax;
	public string strLuckMax;
	public string strRare;
	public string strStatusMax;

	float fDefaulHeight;
	float fDefaultTextHeight;

	void Start()
	{
		// Base heights are recorded here; SetUIHeight adds the comment block's growth on top of
		// them.
		fDefaulHeight = GetComponent<RectTransform>().sizeDelta.y;
		fDefaultTextHeight = rectCommentBlock.sizeDelta.y;
	}

	/// <summary>
	/// Waits a frame before reading the block size. For example, a block grown from 100 to 160 with
	/// a base height of 400 gives a height of 460.
	/// </summary>
	IEnumerator SetUIHeight()
	{
		yield return null;
		float fSizeDis = this.rectCommentBlock.sizeDelta.y - fDefaultTextHeight;
		this.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, fDefaulHeight + fSizeDis);
	}

	public void SetUI(bool isLvMax, bool isSkillLvMax, bool isRare, bool isDefense, bool isPower, bool isAttack)
	{
		string strTmp = string.Empty;

		if(isLvMax)
		{
			strTmp += strLvmax;
		}

		if(isSkillLvMax)
		{
			if(strTmp != string.Empty)
			{
				// Level and skill warnings share a single line break; the later sections are
				// separated by a blank line.
				strTmp += "\n";
			}

			strTmp += strSkillLvmax;
		}

		if(isRare)
		{
			if(strTmp != string.Empty)
			{
				strTmp += "\n\n";
			}
			
			strTmp += strRare;
		}

		Debug.Log("isAttack=" + isAttack);

		if(isDefense || isPower || isAttack)
		{
			if(strTmp != string.Empty)
			{
				strTmp += "\n\n";
			}

			strTmp += strStatusMax;

			// Stats are always listed ATK, POW, DEF, regardless of the parameter order.
			if(isAttack)
			{
				strTmp += "\n" + "<color=#ff0000ff>・ATK</color>";
			}
			
			if(isPower)
			{
				strTmp += "\n" + "<color=#ff0000ff>・POW</color>";
			}
			
			if(isDefense)
			{
				strTmp += "\n" + "<color=#ff0000ff>・DEF</color>";
			}
		}

		if(strTmp != string.Empty)
		{
			strTmp += "\n\n";
		}

		strTmp += "本当に合成してもよろしいですか？";

		// The whole assembled string, including line breaks and color tags, is the key given to
		// the localizer.
		this.textComment.text = Lorroren.Localize.T.Get().GetString(strTmp);

		StartCoroutine(SetUIHeight());
	}

}
