/*
 * Holds one app version master row: version string, OS type, and flags for forced update, status,
 * deletion and beta.
 */
using UnityEngine;

namespace Ralvizo{
	public class AppVersionMstRecord {
		public int appVersionMstId { get; set; }
		public string appVersion { get; set; }
		public int osType { get; set; }
		public int mustUpdateFlag { get; set; }
		public int appStatus { get; set; }
		public int isDeleted { get; set; }
		public int betaFlag { get; set; }
	}
}
