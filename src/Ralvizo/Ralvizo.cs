/*
 * Declares the data shapes sent to and received from the game server for guilds, missions,
 * notices, presents, friends, prize exchange, account transfer, unit merging and evolution, decks
 * and player profiles. Request classes inherit ReqBase, TelvonexReqBase and AppReqBase, and
 * response classes inherit AppResBase, most of them tagged MsgpackTypemap. No class has methods:
 * each is a set of public fields or auto-properties that a caller fills before sending or reads
 * after a reply. Many requests pair with a response of the same stem, and record types such as
 * UserDataRecord, UserUnitDataRecord and UserItemDataRecord recur across replies.
 */
using System;
namespace Ralvizo
{
	using Lorroren.Http;
	/// <summary>
	/// Groups the five records describing one applicant to a guild. It has the same shape as
	/// GuildUserInfo except for the first field, a join-request record in place of a membership
	/// record, so code can handle the last four fields of both alike.
	/// </summary>
	public class GuildJoinRequestUserInfo
	{
		public GuildJoinRequestDataRecord guildJoinRequestData;
		public UserDataRecord userData;
		public UserUnitDataRecord userUnitData;
		public ColosseumUserDataRecord colosseumUserData;
		public BattleUserCareerDataRecord battleUserCareerData;
	}
	/// <summary>
	/// One guild member, as returned in GuildSearchGuildDataRes.guildUserInfoList: the membership
	/// record plus that member's user, unit, colosseum and career records.
	/// </summary>
	public class GuildUserInfo
	{
		public GuildUserDataRecord guildUserData;
		public UserDataRecord userData;
		public UserUnitDataRecord userUnitData;
		public ColosseumUserDataRecord colosseumUserData;
		public BattleUserCareerDataRecord battleUserCareerData;
	}
	/// <summary>
	/// Carries only the target guildDataId. The reply returns the caller's GuildCode.JoinStatus
	/// rather than any guild data.
	/// </summary>
	public class GuildJoinGuildReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int guildDataId;
	}
	/// <summary>
	/// The join, reject, resign, send-request and update guild replies each carry a guildJoinStatus
	/// of the same enum type, so after any of these calls the membership state can be read straight
	/// from that call's reply.
	/// </summary>
	[MsgpackTypemap]
	public class GuildJoinGuildRes : AppResBase
	{
		public GuildCode.JoinStatus guildJoinStatus;
	}
	public class GuildRejectGuildJoinRequestReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int guildJoinRequestDataId;
	}
	/// <summary>
	/// Returns the same int guildJoinRequestDataId that GuildRejectGuildJoinRequestReq takes, which
	/// ties the reply to the rejected entry.
	/// </summary>
	[MsgpackTypemap]
	public class GuildRejectGuildJoinRequestRes : AppResBase
	{
		public int guildJoinRequestDataId;
		public GuildCode.JoinStatus guildJoinStatus;
	}
	[MsgpackTypemap]
	public class GuildResignGuildRes : AppResBase
	{
		public GuildCode.JoinStatus guildJoinStatus;
	}
	public class GuildSearchGuildDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string guildName;
	}
	/// <summary>
	/// The two arrays are independent. No index or key field in these classes links a GuildInfo
	/// entry to a GuildUserInfo entry, and either array can differ in length from the other.
	/// </summary>
	[MsgpackTypemap]
	public class GuildSearchGuildDataRes : AppResBase
	{
		public GuildInfo[] guildInfoList;
		public GuildUserInfo[] guildUserInfoList;
	}
	/// <summary>
	/// Has the same single guildDataId field as GuildJoinGuildReq, so only the class type tells the
	/// two requests apart.
	/// </summary>
	public class GuildSendGuildJoinRequestReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int guildDataId;
	}
	/// <summary>
	/// guildJoinRequestDataId here has the same int type as the id GuildRejectGuildJoinRequestReq
	/// takes, so it can be passed on without conversion.
	/// </summary>
	[MsgpackTypemap]
	public class GuildSendGuildJoinRequestRes : AppResBase
	{
		public int guildJoinRequestDataId;
		public GuildCode.JoinStatus guildJoinStatus;
	}
	public class GuildUpdateGuildDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string guildName;
		public string guildDescription;
		/// <summary>
		/// guildApprovalType is a plain int rather than a GuildCode enum, so the type system does
		/// not check its range.
		/// </summary>
		public int guildApprovalType;
	}
	[MsgpackTypemap]
	public class GuildUpdateGuildDataRes : AppResBase
	{
		public GuildCode.JoinStatus guildJoinStatus;
	}
	[MsgpackTypemap]
	public class HeaderDataSelectRes : AppResBase
	{
		public HeaderData headerData;
		public UserDataRecord userDataRecord;
	}
	[MsgpackTypemap]
	public class ItemMstSelectRes : AppResBase
	{
		public ItemMstRecord[] itemMstList;
	}
	[MsgpackTypemap]
	public class UserItemDataRes : AppResBase
	{
		public UserItemDataRecord[] userItemDataList;
	}
	[MsgpackTypemap]
	public class MaintenanceDataRes : AppResBase
	{
		/// <summary>
		/// maintenanceType is an int code. Start and end arrive as preformatted strings split into
		/// date and time parts rather than DateTime values, so they can be shown directly but
		/// cannot be compared or sorted as times without parsing.
		/// </summary>
		public int maintenanceType;
		public string startTimeText;
		public string startDateText;
		public string endTimeText;
		public string endDateText;
	}
	/// <summary>
	/// The all, daily, special and weekly mission replies share one shape, a MissionMstRecord array
	/// named missionMstRecordList, and differ only in class type.
	/// </summary>
	[MsgpackTypemap]
	public class GetAllMissionRes : AppResBase
	{
		public MissionMstRecord[] missionMstRecordList;
	}
	[MsgpackTypemap]
	public class GetDailyMissionRes : AppResBase
	{
		public MissionMstRecord[] missionMstRecordList;
	}
	[MsgpackTypemap]
	public class GetNewMissionAndClearedMissionCountRes : AppResBase
	{
		public int newMissionAndClearedMissionCount;
	}
	[MsgpackTypemap]
	public class GetSpecialMissionRes : AppResBase
	{
		public MissionMstRecord[] missionMstRecordList;
	}
	[MsgpackTypemap]
	public class GetWeeklyMissionRes : AppResBase
	{
		public MissionMstRecord[] missionMstRecordList;
	}
	/// <summary>
	/// Sends a whole MissionMstRecord rather than an id. The reply returns a record of the same
	/// type, a deleteFlg and a UserItemDataRecord array.
	/// </summary>
	public class ReceiveMissionRewardReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public MissionMstRecord missionMstRecord;
	}
	[MsgpackTypemap]
	public class ReceiveMissionRewardRes : AppResBase
	{
		public MissionMstRecord missionMstRecord;
		public bool deleteFlg;
		public UserItemDataRecord[] userItemDataList;
	}
	/// <summary>
	/// Like ReceiveMissionRewardReq, this request sends the full record, and the reply echoes a
	/// MissionMstRecord back.
	/// </summary>
	public class SetAlreadyReadMissionReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public MissionMstRecord missionMstRecord;
	}
	[MsgpackTypemap]
	public class SetAlreadyReadMissionRes : AppResBase
	{
		public MissionMstRecord missionMstRecord;
	}
	[MsgpackTypemap]
	public class SetUserReviewMissionDataRes : AppResBase
	{
		public bool isSuccess;
	}
	public class GetNoticeMstByIdReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int noticeMstId;
	}
	[MsgpackTypemap]
	public class GetNoticeMstByIdRes : AppResBase
	{
		public NoticeMstRecord noticeMstRecord;
	}
	/// <summary>
	/// nowForServer is a DateTime delivered in the same reply as the notice list. The DateTime Kind
	/// it has after deserialisation decides how it compares with local clock values.
	/// </summary>
	[MsgpackTypemap]
	public class NewNoticeMstSelectRes : AppResBase
	{
		public NoticeMstRecord[] noticeMstRecordList;
		public DateTime nowForServer;
	}
	/// <summary>
	/// Present ids are long throughout: minPresentDataId here, maxPresentDataId,
	/// limitPresentDataId, oldestPresentDataId and presentDataIdList. Values can therefore pass
	/// between these requests and replies without casts.
	/// </summary>
	public class DeletePresentDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long minPresentDataId;
	}
	[MsgpackTypemap]
	public class DeletePresentDataSelectRes : AppResBase
	{
		public PresentDataRecord[] presentDataRecordList;
	}
	public class NewPresentDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long maxPresentDataId;
	}
	[MsgpackTypemap]
	public class NewPresentDataSelectRes : AppResBase
	{
		public PresentDataRecord[] presentDataRecordList;
	}
	/// <summary>
	/// Has no fields, so the request type alone selects what the server returns.
	/// </summary>
	public class OldestPresentDataIdReq : ReqBase, TelvonexReqBase, AppReqBase
	{
	}
	[MsgpackTypemap]
	public class OldestPresentDataIdSelectRes : AppResBase
	{
		public long oldestPresentDataId;
	}
	[MsgpackTypemap]
	public class PresentDataCountRes : AppResBase
	{
		public int presentDataCount;
	}
	public class PresentDataDifferenceCheckReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long maxPresentDataId;
	}
	[MsgpackTypemap]
	public class PresentDataDifferenceCheckRes : AppResBase
	{
		public bool differenceCheckFlag;
	}
	public class PresentDataLimitReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long limitPresentDataId;
	}
	/// <summary>
	/// Each reply pairs a page of PresentDataRecord entries with continuedFlag. Being a bool, that
	/// flag gives no count of remaining records.
	/// </summary>
	[MsgpackTypemap]
	public class PresentDataLimitSelectRes : AppResBase
	{
		public PresentDataRecord[] presentDataRecordList;
		public bool continuedFlag;
	}
	/// <summary>
	/// Takes an array of ids, so several presents are handled in one call. An empty array sends no
	/// ids.
	/// </summary>
	public class PresentDataReceiveReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long[] presentDataIdList;
	}
	/// <summary>
	/// One receive call's outcome is spread over separate PresentDataRecord arrays, one per
	/// category named by its field, beside updated user, unit and item records. To find what
	/// happened to a given requested id, look across all of these arrays. totalCoin is a single int
	/// for the whole call.
	/// </summary>
	[MsgpackTypemap]
	public class PresentDataReceiveRes : AppResBase
	{
		public PresentDataRecord[] receivedPresentDataRecordList;
		public UserDataRecord userDataRecord;
		public UserUnitDataRecord[] userUnitDataRecordList;
		public UserItemDataRecord[] userItemDataRecordList;
		public PresentDataRecord[] receiveDeadlineOverPresentDataRecordList;
		public PresentDataRecord[] unitHoldOverPresentDataRecordList;
		public PresentDataRecord[] itemHoldOverPresentDataRecordList;
		public PresentDataRecord[] goldHoldOverPresentDataRecordList;
		public PresentDataRecord[] medalHoldOverPresentDataRecordList;
		public PresentDataRecord[] notUnitMstPresentDataRecordList;
		public PresentDataRecord[] notItemMstPresentDataRecordList;
		public int totalCoin;
	}
	/// <summary>
	/// リレーション一覧を個別に既読フラグをオンにする
	/// </summary>
	public class ClearViewFlagByRelationshipDataIdsReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// relationship is a string selector and relationshipDataIdList holds int ids. These are
		/// narrower than the long ids used for presents and units.
		/// </summary>
		public string relationship;
		public int[] relationshipDataIdList;
	}
	public class ClearViewFlagReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// Declared as an auto-property, unlike the public fields in most of these classes.
		/// Serializers can treat properties and fields differently, so turning one into the other
		/// can change what goes over the wire.
		/// </summary>
		public string relationship { get; set; }
	}
	[MsgpackTypemap]
	public class ClearViewFlagRes : AppResBase
	{
		/// <summary>
		/// result and message travel together in several relationship replies: a bool outcome plus
		/// a server-supplied string.
		/// </summary>
		public bool result;
		public string message;
	}
	/// <summary>
	/// フレンドのパスコードをもとにフレンドを成立させる
	/// </summary>
	[MsgpackTypemap]
	public class FriendPassNumberAcceptRes : AppResBase
	{
		public bool result;
		public string message;
		public RelationshipDataRecord[] relationshipDataList;
	}
	/// <summary>
	/// フレンドのパスコードを生成して保存して返す
	/// </summary>
	[MsgpackTypemap]
	public class FriendPassNumberGenerateRes : AppResBase
	{
		public bool result;
		public string message;
		/// <summary>
		/// passNumber is an int, so any leading zeros a user sees are lost in transit unless
		/// display code pads the value. FriendPassNumberInputReq takes the same int type back.
		/// </summary>
		public int passNumber;
	}
	/// <summary>
	/// フレンドのパスコードを入力したユーザから取得する
	/// </summary>
	public class FriendPassNumberInputReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int passNumber { get; set; }
	}
	/// <summary>
	/// フレンドのパスコードを入力したユーザから取得した自分の情報を格納してレスポンスを返す
	/// </summary>
	[MsgpackTypemap]
	public class FriendPassNumberInputRes : AppResBase
	{
		public bool result;
		public string message;
		/// <summary>
		/// colosseumClassMstId is returned as a bare int beside full user and unit records, rather
		/// than inside ColosseumUserDataRecord as in GuildUserInfo.
		/// </summary>
		public int colosseumClassMstId;
		public UserDataRecord userDataRecord;
		public UserUnitDataRecord userUnitDataRecord;
	}
	/// <summary>
	/// 友達申請のリレーション数を取得して返す
	/// </summary>
	[MsgpackTypemap]
	public class FriendRequestDataCountSelectRes : AppResBase
	{
		public int friendRequestDataCount;
	}
	[MsgpackTypemap]
	public class RelationshipDataSelectRes : AppResBase
	{
		public RelationshipDataRecord[] relationshipDataList;
	}
	public class RelationshipUpdateByRelationshipDataIdsReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// Sends int ids, the same element type as
		/// ClearViewFlagByRelationshipDataIdsReq.relationshipDataIdList.
		/// </summary>
		public int[] relationshipDataIdList;
	}
	/// <summary>
	/// リレーションデータの更新処理
	/// </summary>
	public class RelationshipUpdateReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// targetUserId is an int property, the same type as UserDataReq.userId, so a user id can
		/// be passed between the two unchanged.
		/// </summary>
		public int targetUserId { get; set; }
	}
	/// <summary>
	/// リレーションデータの更新処理
	/// </summary>
	[MsgpackTypemap]
	public class RelationshipUpdateRes : AppResBase
	{
		public bool result;
		public string message;
		public RelationshipDataRecord[] relationshipDataList;
	}
	public class SearchUserDataSelectReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string searchUserName { get; set; }
	}
	[MsgpackTypemap]
	public class SearchUserDataSelectRes : AppResBase
	{
		public SearchUserDataRecord[] searchUserDataList;
	}
	[MsgpackTypemap]
	public class ExecPrizeExchangeDataRes : AppResBase
	{
		public UserPrizeExchangeDataRecord[] userPrizeExchangeDataList;
		public UserItemDataRecord[] userItemDataList;
		/// <summary>
		/// Each element of receivedPrizeDataList holds the isPresentBox bool together with both a
		/// UserUnitDataRecord and a PresentDataRecord. Because the class is nested, outside code
		/// names it ExecPrizeExchangeDataRes.ReceivedPrizeDataList.
		/// </summary>
		public ExecPrizeExchangeDataRes.ReceivedPrizeDataList[] receivedPrizeDataList;
		public class ReceivedPrizeDataList
		{
			public bool isPresentBox;
			public UserUnitDataRecord unitData;
			public PresentDataRecord presentData;
		}
	}
	[MsgpackTypemap]
	public class UserPrizeExchangeDataRes : AppResBase
	{
		public UserPrizeExchangeDataRecord[] userPrizeExchangeDataList;
	}
	public class PrizeExchangeReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// prizeExchangeMstId selects the exchange entry and exchangeNum is an int count for it.
		/// The reply's arrays report the state after the exchange.
		/// </summary>
		public int prizeExchangeMstId;
		public int exchangeNum;
	}
	[MsgpackTypemap]
	public class SoundBattleMstRes : AppResBase
	{
		public SoundBattleMstRecord[] soundBattleMstList;
	}
	[MsgpackTypemap]
	public class SoundMainMstRes : AppResBase
	{
		public SoundMainMstRecord[] soundMainMstList;
	}
	[MsgpackTypemap]
	public class PrivateMatchScheduleMstRes : AppResBase
	{
		public PrivateMatchScheduleMstRecord[] privateMatchScheduleMstList;
	}
	[MsgpackTypemap]
	public class StagePrivateMatchMstRes : AppResBase
	{
		public StagePrivateMatchMstRecord[] stagePrivateMatchMstList;
	}
	/// <summary>
	/// サーバーの時刻を取得するAPI
	/// </summary>
	[MsgpackTypemap]
	public class ServerTimeRes : AppResBase
	{
		/// <summary>
		/// serverTime is an auto-property, unlike the fields of most response classes.
		/// </summary>
		public DateTime serverTime { get; set; }
	}
	public class DeltaDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public DeltaDataEntryRecord checkData;
	}
	public class ResourceEntryVersionRes : AppResBase
	{
		/// <summary>
		/// entryVersion is a float, so version numbers with many significant digits may not
		/// round-trip or compare exactly.
		/// </summary>
		public float entryVersion;
	}
	[MsgpackTypemap]
	public class CreateTransferIdCheckRes : AppResBase
	{
		public bool checkResult;
	}
	public class CreateTransferIdReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// The password sent here and the transferId returned by CreateTransferIdRes form the pair
		/// that ExecuteTransferReq sends later. Creating the id has to come before executing the
		/// transfer.
		/// </summary>
		public string transferPassword;
	}
	[MsgpackTypemap]
	public class CreateTransferIdRes : AppResBase
	{
		public string transferId;
	}
	public class ExecuteTransferReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string transferId;
		public string transferPassword;
	}
	[MsgpackTypemap]
	public class ExecuteTransferRes : AppResBase
	{
		public bool transferResult;
	}
	public class MigratedSetReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public bool migrated;
	}
	[MsgpackTypemap]
	public class TransferStatusCheckRes : AppResBase
	{
		/// <summary>
		/// Returns a check result together with the existing transferId string, in one reply.
		/// </summary>
		public bool transferIdCheckResult;
		public string transferId;
	}
	[MsgpackTypemap]
	public class TutorialRes : AppResBase
	{
		public bool isFinished;
		public int step;
		public bool isReceived;
	}
	[MsgpackTypemap]
	public class MergeLuckItemMstRes : AppResBase
	{
		public MergeLuckItemMstRecord[] mergeLuckItemMstList;
	}
	[MsgpackTypemap]
	public class MergeLuckMstRes : AppResBase
	{
		public MergeLuckMstRecord[] mergeLuckMstList;
	}
	[MsgpackTypemap]
	public class MergeSkillExpItemMstRes : AppResBase
	{
		public MergeSkillExpItemMstRecord[] mergeSkillExpItemMstList;
	}
	[MsgpackTypemap]
	public class MergeSkillExpMstRes : AppResBase
	{
		public MergeSkillExpMstRecord[] mergeSkillExpMstList;
	}
	[MsgpackTypemap]
	public class MergeTasuMstRes : AppResBase
	{
		public MergeTasuMstRecord[] mergeTasuMstList;
	}
	[MsgpackTypemap]
	public class MergeUnitExpItemMstRes : AppResBase
	{
		public MergeUnitExpItemMstRecord[] mergeUnitExpItemMstList;
	}
	[MsgpackTypemap]
	public class MergeUnitExpMstRes : AppResBase
	{
		public MergeUnitExpMstRecord[] mergeUnitExpMstList;
	}
	[MsgpackTypemap]
	public class SkillLevelMstRes : AppResBase
	{
		public SkillLevelMstRecord[] skillLevelMstList;
	}
	public class SoloBattlePartyDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// The party arrives as a plain string array, while the reply returns typed
		/// SoloBattlePartyDataRecord entries.
		/// </summary>
		public string[] partyUnitData;
	}
	[MsgpackTypemap]
	public class SoloBattlePartyDataRes : AppResBase
	{
		public SoloBattlePartyDataRecord[] partyData;
	}
	[MsgpackTypemap]
	public class UnitAbilityBreakMstRes : AppResBase
	{
		public UnitAbilityBreakMstRecord[] unitAbilityBreakMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityElementAttackMstRes : AppResBase
	{
		public UnitAbilityElementAttackMstRecord[] unitAbilityElementAttackMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityElementDefenseMstRes : AppResBase
	{
		public UnitAbilityElementDefenseMstRecord[] unitAbilityElementDefenseMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityItemEffectMstRes : AppResBase
	{
		public UnitAbilityItemEffectMstRecord[] unitAbilityItemEffectMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityParameterUpMstRes : AppResBase
	{
		public UnitAbilityParameterUpMstRecord[] unitAbilityParameterUpMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilitySetMstRes : AppResBase
	{
		public UnitAbilitySetMstRecord[] unitAbilitySetMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityTrapAttackMstRes : AppResBase
	{
		public UnitAbilityTrapAttackMstRecord[] unitAbilityTrapAttackMstList;
	}
	[MsgpackTypemap]
	public class UnitAbilityTrapDurabilityMstRes : AppResBase
	{
		public UnitAbilityTrapDurabilityMstRecord[] unitAbilityTrapDurabilityMstList;
	}
	[MsgpackTypemap]
	public class UnitCommonMstRes : AppResBase
	{
		public UnitCommonMstRecord[] unitCommonMstList;
	}
	[MsgpackTypemap]
	public class UnitDeckDataRes : AppResBase
	{
		/// <summary>
		/// One main deck record comes with an array of sub records.
		/// </summary>
		public UnitDeckMainDataRecord unitDeckMainData;
		public UnitDeckSubDataRecord[] unitDeckSubDataList;
	}
	public class UnitDeckMainDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// userUnitDataId is an int in the deck requests but a long in the detail, evolution, merge
		/// and sale requests. An id taken from those must fit in an int before it is placed here.
		/// </summary>
		public int userUnitDataId;
		public int deckNo;
	}
	[MsgpackTypemap]
	public class UnitDeckMainDataRes : AppResBase
	{
		public UnitDeckMainDataRecord[] unitDeckMainDataList;
		public UnitDeckSubDataRecord[] unitDeckSubDataList;
		public UserUnitDataRecord[] userUnitDataList;
		public UserGuideStepDataRecord userGuideStepData;
	}
	public class UnitDeckResetReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public int deckNo;
	}
	public class UnitDeckSubDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// The two sub slots are separate int fields rather than an array, so this request always
		/// carries exactly two ids, possibly zero.
		/// </summary>
		public int userUnitDataIdSub1;
		public int userUnitDataIdSub2;
		public int deckNo;
	}
	[MsgpackTypemap]
	public class UnitDeckSubDataRes : AppResBase
	{
		public UnitDeckSubDataRecord[] unitDeckSubDataList;
	}
	public class UnitDetailDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long userUnitDataId;
	}
	[MsgpackTypemap]
	public class UnitDetailDataRes : AppResBase
	{
		public UnitDetailDataRecord unitDetailDataRecord;
	}
	[MsgpackTypemap]
	public class UnitEvolutionMaterialMstRes : AppResBase
	{
		public UnitEvolutionMaterialMstRecord[] unitEvolutionMaterialMstList;
	}
	[MsgpackTypemap]
	public class UnitEvolutionMstRes : AppResBase
	{
		public UnitEvolutionMstRecord[] unitEvolutionMstList;
	}
	public class UnitEvolutionReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long userUnitDataId;
		public int evolutionType;
	}
	/// <summary>
	/// One entry of UnitEvolutionRes.beforeItemMaterialList.
	/// </summary>
	public class BeforeItemMaterialRecord{
		public int itemMstId;//進化素材のアイテムMstID
		public string img;//進化素材の画像
		public int rarity;//進化素材のレアリティ
		public int element;//進化素材の属性
	}
	/// <summary>
	/// Held by UnitEvolutionRes.afterUnitEvolution.
	/// </summary>
	public class AfterUnitEvolution
	{
		public int unitMstId;//進化後のキャラID
		public string name;//進化後のキャラ名
		public int rarity;//進化後のレアリティ
		public int maxRarity;//進化後の最大レアリティ
		public string image;//進化後の画像
	}
	[MsgpackTypemap]
	public class UnitEvolutionRes : AppResBase
	{
		public bool isResult;//処理の成功有無
		public string message;//サーバーからのメッセージ
		public int switchFlg;//キャラ画面のトーストメッセージ表示用のフラグ
		public int evolutionType;//進化種別
		public string beforeUnitImg;//進化前のキャラクターの画像
		public BeforeItemMaterialRecord[] beforeItemMaterialList;//進化前のアイテム素材のリスト
		public AfterUnitEvolution afterUnitEvolution;//進化後のキャラクターのMST情報
		public UserDataRecord userDataRecord;//JWTに保存するユーザー情報
		public UserUnitDataRecord userUnitDataRecord;//ユーザーの進化した生成キャラ情報
		public UserItemDataRecord[] userItemDataList;//ユーザーの消費したアイテムリスト
	}
	[MsgpackTypemap]
	public class UnitLevelMstRes : AppResBase
	{
		public UnitLevelMstRecord[] unitLevelMstList;
	}
	[MsgpackTypemap]
	public class UnitMergeCampaignRes : AppResBase
	{
		public bool isInCampaign;
	}
	public class UnitMergeDataItemReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long userUnitDataId;
		/// <summary>
		/// userItemId is an int, while the unit id beside it is a long. itemNum is the count
		/// consumed in this one call.
		/// </summary>
		public int userItemId;
		public int itemNum;
	}
	[MsgpackTypemap]
	public class UnitMergeDataItemRes : AppResBase
	{
		public bool result;
		public string message;
		/// <summary>
		/// successNum and mergeCount are separate ints. The reply returns single updated records
		/// rather than arrays.
		/// </summary>
		public int successNum;
		public int mergeCount;
		public UserDataRecord userData;
		public UserUnitDataRecord userUnitData;
		public UserItemDataRecord userItemData;
		public UserGuideStepDataRecord userGuideStepData;
	}
	public class UnitMergeDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public long userUnitDataId;
		/// <summary>
		/// Carries one long unit id and a long array of unit ids. The reply returns unitDataList as
		/// an array of records.
		/// </summary>
		public long[] userUnitDataIdList;
	}
	[MsgpackTypemap]
	public class UnitMergeDataRes : AppResBase
	{
		public bool result;
		public string message;
		public int successNum;
		public int mergeCount;
		public UserDataRecord userData;
		public UserUnitDataRecord[] unitDataList;
	}
	[MsgpackTypemap]
	public class UnitMergeGoldMstRes : AppResBase
	{
		public UnitMergeGoldMstRecord[] unitMergeGoldMstList;
	}
	[MsgpackTypemap]
	public class UnitMstRes : AppResBase
	{
		public UnitMstRecord[] unitMstList;
	}
	public class UnitSaleDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// Holds a long array despite the singular name, so several units go in one sale request.
		/// </summary>
		public long[] userUnitDataId;
	}
	[MsgpackTypemap]
	public class UnitSaleDataRes : AppResBase
	{
		public UserDataRecord userData;
		public UserUnitDataRecord[] userUnitDataList;
	}
	[MsgpackTypemap]
	public class UnitSaleMstRes : AppResBase
	{
		public UnitSaleMstRecord[] unitSaleMstList;
	}
	[MsgpackTypemap]
	public class UnitSkillMstRes : AppResBase
	{
		public UnitSkillMstRecord[] unitSkillMstList;
	}
	[MsgpackTypemap]
	public class UnitVoiceMstRes : AppResBase
	{
		public UnitVoiceMstRecord[] unitVoiceMstList;
	}
	[MsgpackTypemap]
	public class UnitVoiceSetMstRes : AppResBase
	{
		public UnitVoiceSetMstRecord[] unitVoiceSetMstList;
	}
	[MsgpackTypemap]
	public class UserUnitDataRes : AppResBase
	{
		public UserUnitDataRecord[] userUnitDataList;
	}
	[MsgpackTypemap]
	public class PlayerInfoRes : AppResBase
	{
		public BattleUserCareerDataRecord battleUserCareerData;
		public ColosseumUserDataRecord colosseumUserData;
		public BattleUseUnit[] useUnitList;
		/// <summary>
		/// The four max-score fields use separate classes with the same unitMstId and count shape.
		/// Each is a distinct type, so one cannot be assigned to another without copying the
		/// fields.
		/// </summary>
		public PlayerInfoColosseumMaxKill colosseumMaxKillCount;
		public PlayerInfoColosseumMaxDamage colosseumMaxDamagePoint;
		public PlayerInfoFreeMaxKill freeMaxKillCount;
		public PlayerInfoFreeMaxDamage freeMaxDamagePoint;
		public PlayerInfoPrivateBattle privateBattle;
		public PlayerInfoOnlineBattle onlineBattle;
		/// <summary>
		/// colosseumAverageScore is a float while all the other counts here are ints.
		/// </summary>
		public float colosseumAverageScore;
		public int loginHistoryCount;
		public GuildDataRecord guildData;
	}
	public class BattleUseUnit
	{
		public int unitMstId;
		public int useCount;
	}
	public class PlayerInfoColosseumMaxKill
	{
		public int unitMstId;
		public int count;
	}
	public class PlayerInfoColosseumMaxDamage
	{
		public int unitMstId;
		public int count ;
	}
	public class PlayerInfoFreeMaxKill
	{
		public int unitMstId;
		public int count;
	}
	public class PlayerInfoFreeMaxDamage
	{
		public int unitMstId;
		public int count;
	}
	public class PlayerInfoPrivateBattle
	{
		/// <summary>
		/// Count and limit travel as a pair, so progress can be shown against its cap from this
		/// object alone. PlayerInfoOnlineBattle has the same shape.
		/// </summary>
		public int firstRelationCount;
		public int firstRelationLimit;
	}
	public class PlayerInfoOnlineBattle
	{
		public int onlineFirstRelationCount;
		public int onlineFirstRelationLimit;
	}
	public class UserDataCommentUpdateReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string comment;
	}
	public class UserDataNameUpdateReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public string name;
	}
	[MsgpackTypemap]
	public class UserDataOwnRes : AppResBase
	{
		public UserDataRecord userDataRecord;
	}
	public class UserDataReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		/// <summary>
		/// userId is an int, matching RelationshipUpdateReq.targetUserId.
		/// </summary>
		public int userId;
	}
	[MsgpackTypemap]
	public class UserDataRes : AppResBase
	{
		/// <summary>
		/// Returns the user record, one unit record and the guild record, the last of the same type
		/// as PlayerInfoRes.guildData.
		/// </summary>
		public UserDataRecord userDataRecord;
		public UserUnitDataRecord userUnitDataRecord;
		public GuildDataRecord guildData;
	}
}
