namespace Ralvizo
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	/// <summary>
	/// The help master is a server DB file; until it has been downloaded there is no help.
	/// </summary>
	public class HelpMstAccess
	{
		/// <summary>
		/// The help for a scene and page, or null when there is none.
		/// </summary>
		public HelpMstRecord GetHelpMst(string sceneName, string pageName)
		{
			if (!hasDBFile())
			{
				return null;
			}
			return AppUtilty.GetData<HelpMstRecord>(this, w => w.sceneName == sceneName && w.pageName == pageName).FirstOrDefault();
		}

		/// <summary>
		/// Every help record, or null when the master is not downloaded.
		/// </summary>
		public IEnumerable<HelpMstRecord> GetHelpMstAll()
		{
			if (!hasDBFile())
			{
				return null;
			}
			return AppUtilty.GetData<HelpMstRecord>(this);
		}

		private bool hasDBFile()
		{
			return File.Exists(LocalDBManager.Instance.localCachePath(typeof(HelpMstRecord)));
		}
	}
}
