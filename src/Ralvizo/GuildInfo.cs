/*
 * Guild record plus maximum sub-master and member counts.
 */
namespace Ralvizo {
	public class GuildInfo {
		public int maxSubMasterNum;
		public int maxMemberNum;
		public GuildDataRecord guildData;
	}
}
