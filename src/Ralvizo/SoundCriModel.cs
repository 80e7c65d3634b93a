/*
 * Groups sound playback for one GameObject that holds a CriAtomSource per cue, looked up by cue
 * name. Cue sheets are first registered with CriAtom from ACB/AWB paths, and MergeAtomSource then
 * adds or rebinds a source for each cue in the sheet; SetCueSheet runs both steps in that order.
 * Play and Stop find a source by an enum value's name, while mute and volume act on CriAtom
 * categories by the enum's integer value.
 */
#define ENABLE_VALBETEC
using UnityEngine;
using System.Collections.Generic;
using System;

using System.IO;

namespace Ralvizo {
	/// <summary>
	/// CriAtomのオブジェクト・リソースをまとめているクラス
	/// </summary>
	public class SoundCriModel
	{
		public static readonly string ACB_EXTENSION = ".acb";
		public static readonly string AWB_EXTENSION = ".awb";

		public GameObject Instance { get; private set;}
        //CueNameとAtomSourceのDictionary 
		private Dictionary<String, CriAtomSource> atomSourceDictionary = new Dictionary<string, CriAtomSource>();
		public SoundCriModel(string prefabName)
		{
			this.Instance = new GameObject(prefabName);
		}

		public void SetParent(Transform parent) {
			Instance.transform.SetParent (parent);
		}

		/// <summary>
		/// resourceDirPath配下のACB・AWBでCueSheetをCriAtomに登録する。
		/// </summary>
		/// <param name="cueSheet">Cue sheet.</param>
		public bool RegisterCueSheetToCriAtom(string cueSheet, string resourceDirPath) {

			// Paths are joined by plain concatenation, so resourceDirPath must end with a
			// separator, e.g. "Sound/" + "bgm" + ".acb" gives "Sound/bgm.acb".
			string ACBPath = resourceDirPath + cueSheet + SoundCriModel.ACB_EXTENSION;
			string AWBPath = resourceDirPath + cueSheet + SoundCriModel.AWB_EXTENSION;
            
            //登録済みであれば処理を終了する。
			if (CriAtom.GetCueSheet (cueSheet) != null) {
				// A return of false means the name was already registered; SetCueSheet ignores the
				// result and merges in either case.
				return false;
			} 
			CriAtom.AddCueSheet (cueSheet, ACBPath, AWBPath);
			return true;
		}

		/// <summary>
		/// 指定したACB・AWBのフルパスでCueSheetをCriAtomに登録する。
		/// ACBファイルが存在しなければ登録しない。
		/// </summary>
		/// <param name="cueSheet">Cue sheet.</param>
		public bool RegisterCueSheetToCriAtom(string cueSheet, string acbFillFullPath,  string awbFillFullPath) {

			//登録済みであれば処理を終了する。
			if (CriAtom.GetCueSheet (cueSheet) != null) {
				return false;
			} 
			// Only the ACB file's existence is checked, and the AWB path is passed on as given.
			if (!File.Exists (acbFillFullPath)) {
				return false;    
			}
			CriAtom.AddCueSheet (cueSheet, acbFillFullPath, awbFillFullPath);
			return true;
		}


		/// <summary>
		/// 登録したCueSheetをこのオブジェクトに統合して、CriAtomSourceを取得する。
        /// この時、CueSheetに複数のCueがあればCueの個数分CriSurceを作成する。
		/// </summary>
		/// <param name="cueSheet">Cue sheet.</param>
		public bool MergeAtomSource(string cueSheet) {

			//登録したCueSheetの探索
			CriAtomCueSheet criCueSheet = CriAtom.GetCueSheet (cueSheet);
			if (criCueSheet == null) {
				return false;
			}
			CriAtomEx.CueInfo[] cueSheetList = criCueSheet.acb.GetCueInfoList ();

			foreach (CriAtomEx.CueInfo cue in cueSheetList) {
				if (!atomSourceDictionary.ContainsKey (cue.name)) {
					var source = Instance.AddComponent<CriAtomSource> ();
					source.cueSheet = cueSheet;
					source.cueName = cue.name; 
					atomSourceDictionary.Add (cue.name, source); 
				} else {
					// A cue name that already has a source is rebound to this sheet, so when two
					// sheets share a cue name the most recently merged sheet wins.
					atomSourceDictionary [cue.name].cueSheet = cueSheet;
					atomSourceDictionary [cue.name].cueName = cue.name; 
				}
			}

			return true;
		}


		/// <summary>
		/// CriAtomにCueSheetを登録し、このオブジェクトに統合する。
		/// </summary>
		/// <param name="cueSheet">Cue sheet.</param>
		public void SetCueSheet(string cueSheetName, string resourceDirPath) {
			RegisterCueSheetToCriAtom (cueSheetName, resourceDirPath);
			MergeAtomSource (cueSheetName);
		}

		/// <summary>
		/// SoundType.Typeに宣言された再生名キーをもとにSoundの再生を行う。
		/// </summary>
		/// <param name="key">Key.</param>
		public void Play(Enum soundType) {
			// Enum member names must equal cue names; an unknown name only logs a warning and
			// plays nothing.
			if (!atomSourceDictionary.ContainsKey (soundType.ToString())) {
				ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat ("キュー名: {0}に対応するAtomSourceが存在しません。", soundType.ToString());
				return;
			}
			atomSourceDictionary[soundType.ToString()].Play();
		}

		/// <summary>このオブジェクトに保持するすべてのsourceをストップする。</summary>
		public void Stop() {
			foreach (CriAtomSource source in atomSourceDictionary.Values) {
				source.Stop();
			}
		}


		/// <summary>SoundTypeに宣言された再生名キーをもとにSoundの再生を停止する。</summary>
		public void Stop(Enum soundType) {
			if (!atomSourceDictionary.ContainsKey (soundType.ToString())) {
				ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat ("キュー名: {0}に対応するAtomSourceが存在しません。", soundType.ToString());
				return;
			}
			atomSourceDictionary[soundType.ToString()].Stop();
		}

		/// <summary>
		/// 再生のポーズ・解除を行う。
		/// このオブジェクトにあるCriAtomSourceにPauseをかける。
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public void Pause(bool enable) {
			foreach (CriAtomSource source in atomSourceDictionary.Values) {
				source.Pause(enable);
			}
		}

		/// <summary>
		/// ゲーム全体のサウンドのMuteを設定する。
		/// </summary>
		/// <param name="mute">Mute.</param>
		public void Mute(bool mute) {
			// Mutes or unmutes every category whose number is a Ralvizo.Sound.Type value, no
			// matter which sources this object holds.
			foreach (Ralvizo.Sound.Type value in Enum.GetValues(typeof(Ralvizo.Sound.Type))) {
				CriAtomExCategory.Mute(Convert.ToInt32(value), mute);
			}
		}
		 
		/// <summary>
		/// 現在のカテゴリーボリュームの値を取得する
		/// </summary>
		/// <returns>The category volume.</returns>
		/// <param name="soundType">Sound type.</param>
		public float GetCategoryVolume(Enum soundType) {
			// The enum's integer value is used as the category number, not its name.
			return CriAtom.GetCategoryVolume (Convert.ToInt32 (soundType));
		}

		/// <summary>
		/// カテゴリーボリュームを設定する
		/// </summary>
		/// <param name="soundType">AtomSourceのタイプ</param>
		/// <param name="volume">0->1までの値（線形リニア）</param>
		public void SetCategoryVolume(Enum soundType, float volume) {
			// Clamps volume to the range 0 to 1, e.g. -0.2 becomes 0, 1.5 becomes 1 and 0.4 stays
			// 0.4.
			volume = (0 <= volume ? volume : 0);
			volume = (1 >= volume ? volume : 1);
			CriAtom.SetCategoryVolume (Convert.ToInt32 (soundType), volume);
		}
	}
}
