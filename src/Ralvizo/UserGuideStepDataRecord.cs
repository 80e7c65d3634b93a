/*
 * Maps a UserGuideStepData row keyed by userId, so each user has at most one stored guide stepId.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;
using MessagePack;

namespace Ralvizo{
	[AppRecordBase.Create]
	[Table("UserGuideStepData")]
	public class UserGuideStepDataRecord : AppRecordBase{

		[PrimaryKey]
		public int userId { get; set; }
		public int stepId { get; set; }
		public DateTime createdTime { get; set; }
		public DateTime updatedTime { get; set; }
	}
}
