/*
 * Builds an in-memory catalogue of one ACF description, its ACB cue sheets and each sheet's cues,
 * and keeps it in the static field acfInfo, which every caller shares. GetCueInfo is the entry
 * point. On the first call, or when forceReload is set, it fills the catalogue from the fixed
 * table in GetCueInfoInternal; otherwise it leaves the existing tree as it is. If acfInfo is still
 * null after that step, it scans Unity's StreamingAssets folder and builds a placeholder catalogue
 * from the .acf and .acb files it finds there. The three nested classes share InfoBase's id, name
 * and comment, and each adds only file paths, a GUID string and child collections.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/**
 * @brief ユーザ情報クラス仮実装
 */
public class CriAtomAcfInfo {
	
	/// <summary>
	/// Common base for the three catalogue levels. The field initializers are only defaults: every
	/// constructor in this file assigns name, id and comment itself, so the placeholder name
	/// survives only if an instance is created some other way.
	/// </summary>
	public class InfoBase
	{
		/** ID */
		public int id;
		/** 名前 */
		public string name="dummyCueSheet";
		/** コメント */
		public string comment=string.Empty;
	}
	
	/** ACF情報 */
	public class AcfInfo:InfoBase
	{
		/** ACFファイルパス */
		public string acfPath="dummyCueSheet.acf";
		/** ACB情報 */
		public List<AcbInfo> acbInfoList = new List<AcbInfo>();
		/** アトムGUID */
		public string atomGuid = string.Empty;
		/** ADXoutオーディオエフェクトバスセッティングリファレンス名 */
		public string dspBusSetting = "DspBusSetting_0";
		/** AISAC名リスト */
		public List<string> aisacControlNameList = new List<string>();
		
		/// <summary>
		/// Sets every scalar field from the arguments. acbInfoList and aisacControlNameList stay as
		/// the empty lists made by their initializers, so callers fill them after construction and
		/// can count on them being non-null unless the public fields are reassigned.
		/// </summary>
		public AcfInfo(string n, int inId, string com, string inAcfPath, string _guid, string _dspBusSetting){
			name = n;
			id = inId;
			comment = com;
			acfPath = inAcfPath;
			atomGuid = _guid;
			dspBusSetting = _dspBusSetting;
		}
	}
	/** ACB情報 */
	public class AcbInfo:InfoBase
	{
		/** ACBファイルパス */
		public string acbPath="dummyCueSheet.acb";
		/** AWBファイルパス */
		public string awbPath="dummyCueSheet_streamfiles.awb";
		/** アトムGUID */
		public string atomGuid = string.Empty;
		
		/** キューInfoList */
		public Dictionary<int,CueInfo> cueInfoList = new Dictionary<int,CueInfo>();
		
		/// <summary>
		/// Stores the paths and GUID exactly as given, with no checks; an empty awbPath or atomGuid
		/// is accepted, as the StreamingAssets branch of GetCueInfo shows. cueInfoList starts empty
		/// and is keyed by an int that, in every entry built in this file, equals the CueInfo's own
		/// id.
		/// </summary>
		public AcbInfo(string n, int inId, string com, string inAcbPath, string inAwbPath, string _guid){
			name = n;
			id = inId;
			comment = com;
			acbPath = inAcbPath;
			awbPath = inAwbPath;
			atomGuid = _guid;
		}
	}
	/** キュー情報 */
	public class CueInfo:InfoBase
	{
		/// <summary>
		/// Sets only name, id and comment. A cue has no path of its own and is reached through the
		/// cueInfoList of the AcbInfo that holds it.
		/// </summary>
		public CueInfo(string n, int inId, string com){
			name = n;
			id = inId;
			comment = com;
		}
	}
	/**
	 * 情報取得
	 */
	public static AcfInfo acfInfo = null;

	/// <summary>
	/// Returns true when acfInfo ends up non-null. On a first call, acfInfo is null, so
	/// GetCueInfoInternal runs and assigns a new AcfInfo; the null check below is then skipped and
	/// the result is true. A later call with forceReload false changes nothing and returns true.
	/// forceReload true replaces the whole tree with a fresh one, while references that callers
	/// took earlier still point at the old objects.
	/// </summary>
	public static bool GetCueInfo(bool forceReload) {
		// Either condition triggers a rebuild; comparing forceReload with true behaves the same as
		// testing it alone.
		if ((acfInfo == null) || (forceReload == true)) {
			GetCueInfoInternal();
		}
			
		//ダミー情報を作成(ステージ未選択の場合、アトム初期化にリストがからの場合入る為ナルだと困る)
		if (acfInfo == null)
		{
			// Directory.GetFiles returns the full paths of files directly in the folder, not in
			// its subfolders, and throws if the folder does not exist. This branch therefore
			// depends on StreamingAssets being a readable directory on the running platform.
			string[] fileNameList = Directory.GetFiles(Application.streamingAssetsPath);
			// Counter for the ids of placeholder AcbInfo entries. It advances only when an .acb
			// file is accepted, so ids run 0, 1, 2 without gaps in the order the files are
			// enumerated.
			int id = 0;
			// Nothing stops the loop after a match, so when several .acf files exist, each one
			// replaces the previous AcfInfo and the last one in enumeration order wins. GetFiles
			// does not promise any particular order.
			foreach(var file in fileNameList)
			{
				// Path.GetExtension keeps the leading dot and the comparison is case-sensitive:
				// "Sound.acf" matches, but "Sound.ACF" and "Sound.acf.meta" (whose extension is
				// ".meta") do not. Backslashes are turned into forward slashes before the
				// extension is taken.
				if (Path.GetExtension(file.Replace("\\","/")) == ".acf")
				{
					//名前リストを取得
					acfInfo = new AcfInfo(
					Path.GetFileNameWithoutExtension(file),
					0,
					string.Empty,
					Path.GetFileName(file),
					string.Empty,
					string.Empty
					);
				}
			}
			// .acb files are collected only when an .acf was found. With no .acf, acfInfo stays
			// null and the method returns false even if .acb files exist.
			if (acfInfo != null)
			{
				// A second pass over the same array is needed because the sheets must be attached
				// to the AcfInfo that the first pass settled on.
				foreach(var file in fileNameList)
				{
					if (Path.GetExtension(file.Replace("\\","/")) == ".acb")
					{
						// Only the bare file name is kept as acbPath, because Path.GetFileName
						// strips the directory. awbPath and the GUID are left empty because
						// nothing on disk supplies them here.
						AcbInfo acbInfo = new AcbInfo(
						Path.GetFileNameWithoutExtension(file), 
							id, 
						string.Empty,
						Path.GetFileName(file),
						string.Empty,
						string.Empty
						);
						// Each placeholder sheet gets one cue, named DummyCue, with id 0.
						CueInfo cueInfo = new CueInfo(
						"DummyCue",
						0, 
						string.Empty
						);
						// The key 0 matches the cue's id. Each AcbInfo here is new, so this Add
						// cannot hit a duplicate key.
						acbInfo.cueInfoList.Add(0, cueInfo);
						// Sheets are appended in the order their ids were given, to a list that
						// started empty, so in this branch too acbInfoList[i].id equals i.
						acfInfo.acbInfoList.Add(acbInfo);
						// Example: files "a.acb", "x.txt" and "b.acb", in that order, give ids 0
						// and 1; "x.txt" uses no id.
						id++;
					}
				}
			}
		}
		
		// false is reported only when neither the fixed table nor the folder scan produced an
		// AcfInfo. In every other case the catalogue is read through acfInfo itself.
		if (acfInfo == null) {
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Rebuilds the whole catalogue from a fixed table: a new AcfInfo, its AISAC name list, then 27
	/// AcbInfo entries with ids 0 to 26 in list order, so acbInfoList[i].id equals i. Nothing is
	/// read from disk. Because a fresh object is assigned each time, repeated calls never pile up
	/// duplicate entries.
	/// </summary>
	private static void GetCueInfoInternal(){
		// The GUID and bus-setting arguments go straight into atomGuid and dspBusSetting. The
		// folder-scan branch, by contrast, passes empty strings for both.
		acfInfo = new AcfInfo(
				"ACF",
				0, 
				string.Empty,
				"RalvizoSound.acf",
				"16d1f699-2b36-4155-8103-ab5aaf90ebeb",
				"DspBusSetting_0"
				);
		// List order gives the indexes. "Any" is at 0 and "Distance" at 1, then AisacControl02
		// through AisacControl15 fill positions 2 to 15. Each numbered name's suffix therefore
		// equals its index, and the list holds 16 names.
		acfInfo.aisacControlNameList.Add("Any");
		acfInfo.aisacControlNameList.Add("Distance");
		acfInfo.aisacControlNameList.Add("AisacControl02");
		acfInfo.aisacControlNameList.Add("AisacControl03");
		acfInfo.aisacControlNameList.Add("AisacControl04");
		acfInfo.aisacControlNameList.Add("AisacControl05");
		acfInfo.aisacControlNameList.Add("AisacControl06");
		acfInfo.aisacControlNameList.Add("AisacControl07");
		acfInfo.aisacControlNameList.Add("AisacControl08");
		acfInfo.aisacControlNameList.Add("AisacControl09");
		acfInfo.aisacControlNameList.Add("AisacControl10");
		acfInfo.aisacControlNameList.Add("AisacControl11");
		acfInfo.aisacControlNameList.Add("AisacControl12");
		acfInfo.aisacControlNameList.Add("AisacControl13");
		acfInfo.aisacControlNameList.Add("AisacControl14");
		acfInfo.aisacControlNameList.Add("AisacControl15");
		acfInfo.acbInfoList.Clear();
		// One variable is reused for every sheet. Each new AcbInfo is added to acbInfoList first
		// and filled afterwards; this works because the list holds a reference to the same object,
		// so cues added after the Add still appear in the listed entry.
		AcbInfo id;
		// Each sheet entry pairs an .acb file and an .awb file with the same base name, plus its
		// own GUID string.
		id = new AcbInfo(
		"Unit_100012_30",
		0,
		string.Empty,
		"Unit_100012_30.acb",
		"Unit_100012_30.awb",
		"f0a1ec9c-0b9b-44a6-88db-38f8b62dd679"
		);
		acfInfo.acbInfoList.Add(id);
		// Dictionary.Add throws on a repeated key. A duplicated key inside one sheet's block would
		// therefore stop the build partway, with acfInfo already assigned but only partly filled,
		// and the exception would propagate out of GetCueInfo. Here the keys run 0 to 14 with no
		// gaps.
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(1, new CueInfo("Cv_Death", 1, string.Empty));
		id.cueInfoList.Add(2, new CueInfo("Cv_Lose", 2, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(4, new CueInfo("Cv_Win", 4, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id.cueInfoList.Add(6, new CueInfo("Cv_Jump", 6, string.Empty));
		id.cueInfoList.Add(7, new CueInfo("Cv_Damage", 7, string.Empty));
		id.cueInfoList.Add(8, new CueInfo("Cv_Title", 8, string.Empty));
		id.cueInfoList.Add(9, new CueInfo("Cv_Daldatra", 9, string.Empty));
		id.cueInfoList.Add(10, new CueInfo("Cv_Heal", 10, string.Empty));
		id.cueInfoList.Add(11, new CueInfo("Cv_Joy", 11, string.Empty));
		id.cueInfoList.Add(12, new CueInfo("Cv_Anger", 12, string.Empty));
		id.cueInfoList.Add(13, new CueInfo("Cv_Sadness", 13, string.Empty));
		id.cueInfoList.Add(14, new CueInfo("Cv_Happiness", 14, string.Empty));
		// Entries ending in _30 carry cue keys 0 to 14, while those ending in _50, _61 and _62
		// hold only 0, 3 and 5. Each cue keeps the same name at the same key as in the _30 set;
		// for example, Cv_Skill is key 3 in both.
		id = new AcbInfo(
		"Unit_100012_50",
		1,
		string.Empty,
		"Unit_100012_50.acb",
		"Unit_100012_50.awb",
		"3759e58e-6550-4ac5-979d-d41676ba51af"
		);
		acfInfo.acbInfoList.Add(id);
		// Keys are not contiguous, so callers must look cues up by key or iterate the dictionary,
		// not index from 0 to Count-1. Here Count is 3 but the highest key is 5.
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_100012_61",
		2,
		string.Empty,
		"Unit_100012_61.acb",
		"Unit_100012_61.awb",
		"b33d79e0-16b9-480a-a4e6-dd722d82c0b0"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_100012_62",
		3,
		string.Empty,
		"Unit_100012_62.acb",
		"Unit_100012_62.awb",
		"17ebba35-f0ff-40a0-a6ed-6428eab05465"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		// The second group of four unit sheets follows the same _30, _50, _61, _62 pattern, with
		// ids 4 to 7.
		id = new AcbInfo(
		"Unit_200010_30",
		4,
		string.Empty,
		"Unit_200010_30.acb",
		"Unit_200010_30.awb",
		"0cce50bc-f351-4ddd-84be-fcf5df86b66a"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(1, new CueInfo("Cv_Death", 1, string.Empty));
		id.cueInfoList.Add(2, new CueInfo("Cv_Lose", 2, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(4, new CueInfo("Cv_Win", 4, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id.cueInfoList.Add(6, new CueInfo("Cv_Jump", 6, string.Empty));
		id.cueInfoList.Add(7, new CueInfo("Cv_Damage", 7, string.Empty));
		id.cueInfoList.Add(8, new CueInfo("Cv_Title", 8, string.Empty));
		id.cueInfoList.Add(9, new CueInfo("Cv_Daldatra", 9, string.Empty));
		id.cueInfoList.Add(10, new CueInfo("Cv_Heal", 10, string.Empty));
		id.cueInfoList.Add(11, new CueInfo("Cv_Joy", 11, string.Empty));
		id.cueInfoList.Add(12, new CueInfo("Cv_Anger", 12, string.Empty));
		id.cueInfoList.Add(13, new CueInfo("Cv_Sadness", 13, string.Empty));
		id.cueInfoList.Add(14, new CueInfo("Cv_Happiness", 14, string.Empty));
		id = new AcbInfo(
		"Unit_200010_50",
		5,
		string.Empty,
		"Unit_200010_50.acb",
		"Unit_200010_50.awb",
		"c5e29c14-adc2-4626-a1c5-92671fd134bb"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_200010_61",
		6,
		string.Empty,
		"Unit_200010_61.acb",
		"Unit_200010_61.awb",
		"0284c050-b3b6-4ca9-b11e-16450385bf03"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_200010_62",
		7,
		string.Empty,
		"Unit_200010_62.acb",
		"Unit_200010_62.awb",
		"0bfc9580-b258-4b90-9bfb-8475e7456908"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		// Third group, ids 8 to 11, with the same cue layout.
		id = new AcbInfo(
		"Unit_300012_30",
		8,
		string.Empty,
		"Unit_300012_30.acb",
		"Unit_300012_30.awb",
		"2831f6ea-9f71-4559-bf1f-831fc4f295b0"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(1, new CueInfo("Cv_Death", 1, string.Empty));
		id.cueInfoList.Add(2, new CueInfo("Cv_Lose", 2, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(4, new CueInfo("Cv_Win", 4, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id.cueInfoList.Add(6, new CueInfo("Cv_Jump", 6, string.Empty));
		id.cueInfoList.Add(7, new CueInfo("Cv_Damage", 7, string.Empty));
		id.cueInfoList.Add(8, new CueInfo("Cv_Title", 8, string.Empty));
		id.cueInfoList.Add(9, new CueInfo("Cv_Daldatra", 9, string.Empty));
		id.cueInfoList.Add(10, new CueInfo("Cv_Heal", 10, string.Empty));
		id.cueInfoList.Add(11, new CueInfo("Cv_Joy", 11, string.Empty));
		id.cueInfoList.Add(12, new CueInfo("Cv_Anger", 12, string.Empty));
		id.cueInfoList.Add(13, new CueInfo("Cv_Sadness", 13, string.Empty));
		id.cueInfoList.Add(14, new CueInfo("Cv_Happiness", 14, string.Empty));
		id = new AcbInfo(
		"Unit_300012_50",
		9,
		string.Empty,
		"Unit_300012_50.acb",
		"Unit_300012_50.awb",
		"e7190ed6-99d7-4778-9adf-455c8c335b53"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_300012_61",
		10,
		string.Empty,
		"Unit_300012_61.acb",
		"Unit_300012_61.awb",
		"2e90de9c-6e52-42e1-8cf1-72d1c8f9ae4b"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_300012_62",
		11,
		string.Empty,
		"Unit_300012_62.acb",
		"Unit_300012_62.awb",
		"66ae08d7-2953-4e8d-a41c-44bfce9b7e3c"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		// Fourth group, ids 12 to 15. Ids keep counting across groups instead of restarting at 0.
		id = new AcbInfo(
		"Unit_300007_30",
		12,
		string.Empty,
		"Unit_300007_30.acb",
		"Unit_300007_30.awb",
		"7abb71a4-016d-45e9-ae54-2885f3530731"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(1, new CueInfo("Cv_Death", 1, string.Empty));
		id.cueInfoList.Add(2, new CueInfo("Cv_Lose", 2, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(4, new CueInfo("Cv_Win", 4, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id.cueInfoList.Add(6, new CueInfo("Cv_Jump", 6, string.Empty));
		id.cueInfoList.Add(7, new CueInfo("Cv_Damage", 7, string.Empty));
		id.cueInfoList.Add(8, new CueInfo("Cv_Title", 8, string.Empty));
		id.cueInfoList.Add(9, new CueInfo("Cv_Daldatra", 9, string.Empty));
		id.cueInfoList.Add(10, new CueInfo("Cv_Heal", 10, string.Empty));
		id.cueInfoList.Add(11, new CueInfo("Cv_Joy", 11, string.Empty));
		id.cueInfoList.Add(12, new CueInfo("Cv_Anger", 12, string.Empty));
		id.cueInfoList.Add(13, new CueInfo("Cv_Sadness", 13, string.Empty));
		id.cueInfoList.Add(14, new CueInfo("Cv_Happiness", 14, string.Empty));
		id = new AcbInfo(
		"Unit_300007_50",
		13,
		string.Empty,
		"Unit_300007_50.acb",
		"Unit_300007_50.awb",
		"642783f1-74d5-49e3-95a5-d0bbccfc6629"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_300007_61",
		14,
		string.Empty,
		"Unit_300007_61.acb",
		"Unit_300007_61.awb",
		"93f3f38d-fee0-45c2-ab97-ee16133ed210"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		id = new AcbInfo(
		"Unit_300007_62",
		15,
		string.Empty,
		"Unit_300007_62.acb",
		"Unit_300007_62.awb",
		"5ac00064-de8f-4017-b4ce-f90f14ead2cb"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Cv_Appeal", 0, string.Empty));
		id.cueInfoList.Add(3, new CueInfo("Cv_Skill", 3, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Cv_Start", 5, string.Empty));
		// Main_Preset's cues are added out of numeric order (4, 28, 5, 2, ...) and leave out keys
		// 0, 3, 6 and 8 to 26. Lookups by key are unaffected, but callers should not expect
		// Dictionary enumeration to come out sorted.
		id = new AcbInfo(
		"Main_Preset",
		16,
		string.Empty,
		"Main_Preset.acb",
		"Main_Preset.awb",
		"560698b3-2218-45ec-9d0c-eb859588d212"
		);
		acfInfo.acbInfoList.Add(id);
		// On every line, the key equals the id passed to the CueInfo.
		id.cueInfoList.Add(4, new CueInfo("Bgm_GameStart", 4, string.Empty));
		id.cueInfoList.Add(28, new CueInfo("Bgm_Credit", 28, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Me_GameStart", 5, string.Empty));
		id.cueInfoList.Add(2, new CueInfo("Bgm_Main", 2, string.Empty));
		id.cueInfoList.Add(7, new CueInfo("Bgm_Home", 7, string.Empty));
		id.cueInfoList.Add(27, new CueInfo("Bgm_Battle_Before", 27, string.Empty));
		id.cueInfoList.Add(1, new CueInfo("Bgm_Battle_Result", 1, string.Empty));
		id.cueInfoList.Add(29, new CueInfo("Se_Eff_ClassUp", 29, string.Empty));
		id.cueInfoList.Add(30, new CueInfo("Se_Eff_Evolution", 30, string.Empty));
		id.cueInfoList.Add(31, new CueInfo("Se_Eff_Gacha_Change", 31, string.Empty));
		id.cueInfoList.Add(32, new CueInfo("Se_Eff_Gacha_Fly", 32, string.Empty));
		id.cueInfoList.Add(33, new CueInfo("Se_Eff_Gacha_Impact", 33, string.Empty));
		id.cueInfoList.Add(34, new CueInfo("Se_Eff_Gacha_Pull", 34, string.Empty));
		id.cueInfoList.Add(35, new CueInfo("Se_Eff_Gacha_Release", 35, string.Empty));
		id.cueInfoList.Add(36, new CueInfo("Se_Eff_Gacha_Ufo", 36, string.Empty));
		id.cueInfoList.Add(37, new CueInfo("Se_Eff_GetUnit_Appear3", 37, string.Empty));
		id.cueInfoList.Add(38, new CueInfo("Se_Eff_GetUnit_Appear4", 38, string.Empty));
		id.cueInfoList.Add(39, new CueInfo("Se_Eff_GetUnit_Appear5", 39, string.Empty));
		id.cueInfoList.Add(40, new CueInfo("Se_Eff_GetUnit_Before", 40, string.Empty));
		id.cueInfoList.Add(41, new CueInfo("Se_Eff_GetUnit_FirstRipple3", 41, string.Empty));
		id.cueInfoList.Add(42, new CueInfo("Se_Eff_GetUnit_FirstRipple4", 42, string.Empty));
		id.cueInfoList.Add(43, new CueInfo("Se_Eff_GetUnit_FirstRipple5", 43, string.Empty));
		id.cueInfoList.Add(44, new CueInfo("Se_Eff_GetUnit_New", 44, string.Empty));
		id.cueInfoList.Add(45, new CueInfo("Se_Eff_GetUnit_Ripple", 45, string.Empty));
		id.cueInfoList.Add(46, new CueInfo("Se_Eff_GetUnit_Star3", 46, string.Empty));
		id.cueInfoList.Add(47, new CueInfo("Se_Eff_GetUnit_Star4", 47, string.Empty));
		id.cueInfoList.Add(48, new CueInfo("Se_Eff_GetUnit_Star5", 48, string.Empty));
		id.cueInfoList.Add(49, new CueInfo("Se_Eff_GetUnit_Text3", 49, string.Empty));
		id.cueInfoList.Add(50, new CueInfo("Se_Eff_GetUnit_Text4", 50, string.Empty));
		id.cueInfoList.Add(51, new CueInfo("Se_Eff_GetUnit_Text5", 51, string.Empty));
		id.cueInfoList.Add(52, new CueInfo("Se_Eff_Gold", 52, string.Empty));
		id.cueInfoList.Add(53, new CueInfo("Se_Eff_Merge_Gauge", 53, string.Empty));
		id.cueInfoList.Add(54, new CueInfo("Se_Eff_Merge_Roll", 54, string.Empty));
		id.cueInfoList.Add(55, new CueInfo("Se_Eff_Merge_Success_A", 55, string.Empty));
		id.cueInfoList.Add(56, new CueInfo("Se_Eff_Merge_Success_B", 56, string.Empty));
		id.cueInfoList.Add(57, new CueInfo("Se_Eff_RankUp", 57, string.Empty));
		id.cueInfoList.Add(58, new CueInfo("Se_Ui_Close", 58, string.Empty));
		id.cueInfoList.Add(59, new CueInfo("Se_Ui_Decide", 59, string.Empty));
		id.cueInfoList.Add(60, new CueInfo("Se_Ui_Open", 60, string.Empty));
		id.cueInfoList.Add(61, new CueInfo("Se_Ui_Select", 61, string.Empty));
		// Cue keys belong to each sheet separately: Se_Ui_Select is key 61 in Main_Preset but 6
		// here, while Bgm_GameStart is 4 in both. A cue name alone does not fix its key across
		// sheets.
		id = new AcbInfo(
		"Main_TopScene",
		17,
		string.Empty,
		"Main_TopScene.acb",
		"Main_TopScene.awb",
		"3e64ff30-97ba-4063-94d8-ea4b0e08e094"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(4, new CueInfo("Bgm_GameStart", 4, string.Empty));
		id.cueInfoList.Add(5, new CueInfo("Me_GameStart", 5, string.Empty));
		id.cueInfoList.Add(6, new CueInfo("Se_Ui_Select", 6, string.Empty));
		id.cueInfoList.Add(24, new CueInfo("Se_Ui_Close", 24, string.Empty));
		id.cueInfoList.Add(25, new CueInfo("Se_Ui_Decide", 25, string.Empty));
		id.cueInfoList.Add(26, new CueInfo("Se_Ui_Open", 26, string.Empty));
		// Battle_Preset starts at key 7 and then runs from 58 to 97 with 64 and 67 absent, so a
		// lookup for either of those keys finds nothing.
		id = new AcbInfo(
		"Battle_Preset",
		18,
		string.Empty,
		"Battle_Preset.acb",
		"Battle_Preset.awb",
		"709468af-9d65-44f0-852d-e773c895f986"
		);
		acfInfo.acbInfoList.Add(id);
		// Bgm_Battle is key 7 here, while each single-cue Battle_ sheet below stores it at key 0.
		id.cueInfoList.Add(7, new CueInfo("Bgm_Battle", 7, string.Empty));
		id.cueInfoList.Add(58, new CueInfo("Se_Unit_TrapShield", 58, string.Empty));
		id.cueInfoList.Add(59, new CueInfo("Se_Battle_Applause_10", 59, string.Empty));
		id.cueInfoList.Add(60, new CueInfo("Se_Battle_End", 60, string.Empty));
		id.cueInfoList.Add(61, new CueInfo("Se_Battle_Start", 61, string.Empty));
		id.cueInfoList.Add(62, new CueInfo("Se_Item_Giant", 62, string.Empty));
		id.cueInfoList.Add(63, new CueInfo("Se_Item_Heal", 63, string.Empty));
		id.cueInfoList.Add(65, new CueInfo("Se_Item_Hide", 65, string.Empty));
		id.cueInfoList.Add(66, new CueInfo("Se_Item_Invincible", 66, string.Empty));
		id.cueInfoList.Add(68, new CueInfo("Se_Item_Thunder", 68, string.Empty));
		id.cueInfoList.Add(69, new CueInfo("Se_Skill_Aura", 69, string.Empty));
		id.cueInfoList.Add(70, new CueInfo("Se_Skill_Explode", 70, string.Empty));
		id.cueInfoList.Add(71, new CueInfo("Se_Skill_Flame", 71, string.Empty));
		id.cueInfoList.Add(72, new CueInfo("Se_Skill_Homing", 72, string.Empty));
		id.cueInfoList.Add(73, new CueInfo("Se_Skill_Laser", 73, string.Empty));
		id.cueInfoList.Add(74, new CueInfo("Se_Skill_Meteor_Fall", 74, string.Empty));
		id.cueInfoList.Add(75, new CueInfo("Se_Skill_Sonic", 75, string.Empty));
		id.cueInfoList.Add(76, new CueInfo("Se_Trap_Bomb", 76, string.Empty));
		id.cueInfoList.Add(77, new CueInfo("Se_Trap_Burn", 77, string.Empty));
		id.cueInfoList.Add(78, new CueInfo("Se_Trap_Needle", 78, string.Empty));
		id.cueInfoList.Add(79, new CueInfo("Se_Trap_Dark", 79, string.Empty));
		id.cueInfoList.Add(80, new CueInfo("Se_Trap_Ice", 80, string.Empty));
		id.cueInfoList.Add(81, new CueInfo("Se_Trap_Slow", 81, string.Empty));
		id.cueInfoList.Add(82, new CueInfo("Se_Trap_Tornado", 82, string.Empty));
		id.cueInfoList.Add(83, new CueInfo("Se_Unit_BreakBlock", 83, string.Empty));
		id.cueInfoList.Add(84, new CueInfo("Se_Unit_ChargeSkill", 84, string.Empty));
		id.cueInfoList.Add(85, new CueInfo("Se_Unit_Death", 85, string.Empty));
		id.cueInfoList.Add(86, new CueInfo("Se_Unit_GetItem", 86, string.Empty));
		id.cueInfoList.Add(87, new CueInfo("Se_Unit_HitBlock", 87, string.Empty));
		id.cueInfoList.Add(88, new CueInfo("Se_Unit_HitEnemy_A", 88, string.Empty));
		id.cueInfoList.Add(89, new CueInfo("Se_Unit_HitEnemy_B", 89, string.Empty));
		id.cueInfoList.Add(90, new CueInfo("Se_Unit_HitSkill", 90, string.Empty));
		id.cueInfoList.Add(91, new CueInfo("Se_Unit_Jump", 91, string.Empty));
		id.cueInfoList.Add(92, new CueInfo("Se_Unit_Land", 92, string.Empty));
		id.cueInfoList.Add(93, new CueInfo("Se_Unit_Revive", 93, string.Empty));
		id.cueInfoList.Add(94, new CueInfo("Se_Battle_Applause_05", 94, string.Empty));
		id.cueInfoList.Add(95, new CueInfo("Se_Item_Warp", 95, string.Empty));
		id.cueInfoList.Add(96, new CueInfo("Se_Skill_Meteor_Hit", 96, string.Empty));
		id.cueInfoList.Add(97, new CueInfo("Se_Trap_Tornado_Blast", 97, string.Empty));
		// Battle_Noon through Battle_Indoor, ids 19 to 26, each hold one cue, Bgm_Battle at key 0,
		// and differ only in name, file names and GUID.
		id = new AcbInfo(
		"Battle_Noon",
		19,
		string.Empty,
		"Battle_Noon.acb",
		"Battle_Noon.awb",
		"e580c247-b996-4fd4-a7b8-fb429920954d"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Night",
		20,
		string.Empty,
		"Battle_Night.acb",
		"Battle_Night.awb",
		"86ec97ca-82b6-4743-9661-a2c0e6b7be8f"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Cyber",
		21,
		string.Empty,
		"Battle_Cyber.acb",
		"Battle_Cyber.awb",
		"b2eb0c27-ec51-4aab-bc29-ac1d59017c13"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Arena",
		22,
		string.Empty,
		"Battle_Arena.acb",
		"Battle_Arena.awb",
		"9f710110-cf80-4bb8-8a21-f4055c2a0783"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Fantasy",
		23,
		string.Empty,
		"Battle_Fantasy.acb",
		"Battle_Fantasy.awb",
		"1576bb05-bc59-42a9-99c6-7c93917dec44"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Jp",
		24,
		string.Empty,
		"Battle_Jp.acb",
		"Battle_Jp.awb",
		"94b56211-2d50-4889-b4fb-d672d1d0a9e4"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Electro",
		25,
		string.Empty,
		"Battle_Electro.acb",
		"Battle_Electro.awb",
		"289fb2da-cf3b-4053-a712-8599d38a3c6c"
		);
		acfInfo.acbInfoList.Add(id);
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
		id = new AcbInfo(
		"Battle_Indoor",
		26,
		string.Empty,
		"Battle_Indoor.acb",
		"Battle_Indoor.awb",
		"82edfe6b-e945-4745-9baa-045f8eba746c"
		);
		acfInfo.acbInfoList.Add(id);
		// Last entry. A sheet added after it needs id 27 to keep acbInfoList[i].id equal to i.
		id.cueInfoList.Add(0, new CueInfo("Bgm_Battle", 0, string.Empty));
	}
}
