/*
 * Marks a GameObject with the approval type the create screen reads.
 */
using UnityEngine;


namespace Ralvizo
{
	public class GuildTypeValue : MonoBehaviour {
		public GuildCode.ApprovalType GuildType;
	}
}
