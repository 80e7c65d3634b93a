/*
 * Sets up and drives CRI Atom playback for the app through a single SoundCriModel attached to an
 * object instantiated from a Resources prefab. Initialize builds that object with the ACF under
 * the streaming-assets path, restores saved volumes and registers the bundled top-scene sheet.
 * SetPresetSound later reads the local masters, points the CriAtom at the downloaded ACF,
 * registers the Main and Battle preset sheets, then merges any Main sheets whose master period
 * includes now. SetMainSound, SetBattleSound, SetVoice and CreateVoice register further downloaded
 * sheets chosen from those masters. Play and Stop pass enum values to the model while tracking the
 * current BGM. Either initializer must have run first, since most members use soundModel or
 * criAtomInstance.
 */
#define ENABLE_VALBETEC

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;
using Lorroren.ResourceManager;
using System;
using System.Linq;

namespace Ralvizo
{
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        /// <summary>
        /// Both ResourceDirPath and FilePrefix branch on this flag. While it is true, downloaded
        /// files are read from a platform cache folder and carry the "Sound-" prefix.
        /// </summary>
        public static readonly bool USE_DOWNLOAD_RESOURCE = true;                                       // DLリソースからサウンドデータを
        public static readonly string PREFAB_PATH = "Prefabs/Sound/SoundManager";                       // 共通のプレハブパス
        /// <summary>
        /// Serves three purposes: it is the folder for the startup ACF, it is the directory passed
        /// when the bundled top-scene sheet is registered, and it is what ResourceDirPath returns
        /// when downloads are off.
        /// </summary>
        public static readonly string RESOURCE_PATH_STREAMING_ASSETS = "criware/iPhone/";               // ストリーミングアセットフォルダ配下の
        public static readonly string ACF_FILE_NAME = "RalvizoSound.acf";                             // acfファイルのパス

        /// <summary>
        /// convertFileName prepends this prefix. "Main_Preset" is registered and merged as
        /// "Sound-Main_Preset", and the downloaded ACF is looked up as "Sound-RalvizoSound.acf".
        /// </summary>
        public static readonly string DOWNLOAD_RESOURCE_FILE_PREFIX = "Sound-";                         // DLリソースのファイルにつけるファイル名プレフィックス
        /// <summary>
        /// Combined with VOICE_DELIMITER in setUnitVoice. For unit 123 at rarity 30 the sheet is
        /// "Unit_000123_30", with the id zero-padded to six digits.
        /// </summary>
        public static readonly string VOICE_PREFIX = "Unit";                                            // ボイスのキューシートにつける共通プレフィックス
        public static readonly string VOICE_DELIMITER = "_";                                            // リソースファイル名に使用する区切り文字(UnitServerV1OpenApiの区切りと同じ)

        /// <summary>
        /// Passed to every SoundCriModel created here. CreateVoice appends the Voice category name,
        /// which gives "CriAtomSourceVoice".
        /// </summary>
        string instanceName = "CriAtomSource";
        /// <summary>
        /// This sheet is registered from the streaming-assets directory under its bare name, with
        /// no "Sound-" prefix, unlike the downloaded sheets.
        /// </summary>
        string embededSheetName = "Main_TopScene";                                                      // TOPシーンの音源同梱したキューシート



        /// <summary>
        /// Stays null until an initializer has run. Both initialize and debugInitialize test it, so
        /// whichever runs first wins and the other returns early.
        /// </summary>
        GameObject soundManager;                                                                        // サウンドマネージャのオブジェクト  
        SoundCriModel soundModel;                                                                       // TOPシーン(通常時)の音源
        /// <summary>
        /// Holds the CriAtom component of the instantiated copy, not of the prefab asset.
        /// setPresetSound changes its acfFile to the downloaded file.
        /// </summary>
        CriAtom criAtomInstance;                                                                        // CriAtomインスタンス

        string presetSheetMain = "Main_Preset";                                                         // TOPシーンの音源のプリセットキューシート名
        string presetSheetBattle = "Battle_Preset";                                                     // バトルシーンの音源のプリセットキューシート名
        /// <summary>
        /// Holds a Sound.Main or Sound.Battle value, or Sound.Dummy.Init when no BGM is tracked.
        /// Keeping the boxed enum preserves its type, which checkSameBgm compares.
        /// </summary>
        System.Enum nowBgmSoundType = Sound.Dummy.Init;                                                 // 現在再生中のBGMのSound.Mainもしくは、Sound.Battle
        /// <summary>
        /// All three lists stay empty until setMstFromLocal or setMstFromServer fills them. Before
        /// that, SetMainSound and SetBattleSound only log a warning, and setUnitVoice falls back to
        /// rarity 30 alone.
        /// </summary>
        List<SoundMainMstRecord> soundMainMstList = new List<SoundMainMstRecord>();                    // Main_ キューで完結するサウンドマスタ
        List<SoundBattleMstRecord> soundBattleMstList = new List<SoundBattleMstRecord>();              // Battle_ キューのサウンドマスタ
        List<UnitMstRecord> unitMstList = new List<UnitMstRecord>();                                   // Unit_ボイスでの使用有無を判定するためだけに、ローカルマスタから取ってきて保持しておく。（サーバマスタも同じものが入ってる）

        /// <summary>
        /// Set only at the end of debugInitialize, so a second debug call after a complete run
        /// exits at once.
        /// </summary>
        bool hasDebugInitialized = false;

        /// <summary>
        /// リソースのディレクトリパスを取得
        /// </summary>
        /// <value>The resource dir path.</value>
        public string ResourceDirPath
        {            
            // While downloads are enabled, iPhone reads from the temporary cache path and every
            // other platform from the persistent data path, each with a trailing slash. In this
            // class it is used only to build the downloaded ACF path in setPresetSound.
            get
            {
                if (USE_DOWNLOAD_RESOURCE)
                {
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        return Application.temporaryCachePath + "/";
                    }
                    return Application.persistentDataPath + "/";
                }

                return RESOURCE_PATH_STREAMING_ASSETS;
            }
        }

        /// <summary>
        /// リソースのファイル名プレフィックスを取得
        /// </summary>
        /// <value>The file prefix.</value>
        public string FilePrefix
        {
            get
            {
                if (USE_DOWNLOAD_RESOURCE)
                {
                    return DOWNLOAD_RESOURCE_FILE_PREFIX;
                }

                return string.Empty;
            }
        }

        /// <summary>サウンド初期化</summary>
        public void Initialize()
        {
            // initialize contains no yield on its normal path, so StartCoroutine runs it to the
            // end before Initialize returns, and soundModel is usable right after the call.
            StartCoroutine(initialize());
        }

        IEnumerator initialize()
        {
            // 初期化済みなら戻る
            if (soundManager != null)
            {
                yield break;
            }

            var acfFileFullPath = RESOURCE_PATH_STREAMING_ASSETS + ACF_FILE_NAME;

            // The prefab must exist before the model, because SetParent uses its transform.
            // initializeVolume must follow the model, because GetVolume falls back to the model's
            // category volume. The sheet is registered before it is merged.
            soundManager = makeSoundManagerPrefab(PREFAB_PATH, acfFileFullPath);

            soundModel = new SoundCriModel(instanceName);
            soundModel.SetParent(soundManager.transform);

            initializeVolume();
            registerCueSheetFromStreamingAssets(soundModel, embededSheetName);                          // 「Main_TopScene」キューシートを登録(初期化時)
            soundModel.MergeAtomSource(embededSheetName);                                               // TOPシーンの音源を追加            
        }

        /// <summary>
        /// プリセット音源に差し替え
        /// </summary>
        public void SetPresetSound()
        {
            StartCoroutine(setPresetSound());
        }

        IEnumerator setPresetSound()
        {
            // setMstFromLocal yields one null, so everything below runs on a later frame, after
            // SetPresetSound has already returned.
            yield return StartCoroutine(setMstFromLocal());                                             // ローカルからマスタ情報取得

            // Replaces the startup ACF with the downloaded one, for example persistentDataPath +
            // "/Sound-RalvizoSound.acf" on a non-iPhone platform.
            criAtomInstance.acfFile = ResourceDirPath + convertFileName(ACF_FILE_NAME);                 // CriAtomにDLしたACFファイルを上書きで読み込む

            // Each sheet is registered under its prefixed name and then merged under that same
            // prefixed name. mergeAtomSource and registerCueSheetFromDownloadResource both apply
            // convertFileName, so callers pass the bare name.
            registerCueSheetFromDownloadResource(soundModel, presetSheetMain);                          // SoundCIModelにプリセットキューシートを再登録
            mergeAtomSource(soundModel, presetSheetMain);                                               // CriAtomにキューの定義を登録            
            registerCueSheetFromDownloadResource(soundModel, presetSheetBattle);                        // SoundCIModelにプリセットキューシートを再登録
            mergeAtomSource(soundModel, presetSheetBattle);                                             // CriAtomにキューの定義を登録

            // Runs after the presets so that sheets within their event period are merged last.
            MergeMainCueSheetWhenEventPeriod();                                                         // もしイベント期間中ならMain_系シートで同上書き登録する(根本から設定し直したら厄介なことになるので追加する機能だけ用意)             
        }

        #region デバッグメニュ用

        // アプリ起動時の初期化処理と異なる部分が少しあるので、デバッグ用にここ以下で初期化している。（差異を受けいれて統合はしなかった）
        // また、マスタも仮のものだけ手元やWebAPI経由で取って見れればいいので、

        public void DebugInitialize()
        {
            StartCoroutine(debugInitialize());
        }

        /// <summary>
        /// Unlike initialize, this path first waits for the three masters from the server. It takes
        /// the ACF from the download location and registers only the two preset sheets, without the
        /// bundled top-scene sheet.
        /// </summary>
        IEnumerator debugInitialize()
        {
            // 初期化済みなら戻る
            if (hasDebugInitialized)
            {
                yield break;
            }

            if (soundManager != null)
            {
                yield break;
            }

            // Waits until all three server callbacks have replaced the master lists.
            yield return StartCoroutine(setMstFromServer());                                            // サーバから取得

            var resourceConf = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;
            var acfFileFullPath = resourceConf.GetLocalFileFullPath(ResourceCategoryEx.Sound, ACF_FILE_NAME);

            soundManager = makeSoundManagerPrefab(PREFAB_PATH, acfFileFullPath);

            soundModel = new SoundCriModel(instanceName);
            soundModel.SetParent(soundManager.transform);

            initializeVolume();
            registerCueSheetFromDownloadResource(soundModel, presetSheetMain);                          // SoundCIModelにキューシートを登録
            mergeAtomSource(soundModel, presetSheetMain);                                               // CriAtomにキューの定義を登録
            registerCueSheetFromDownloadResource(soundModel, presetSheetBattle);                        // SoundCIModelにキューシートを登録
            mergeAtomSource(soundModel, presetSheetBattle);                                             // CriAtomにキューの定義を登録

            MergeMainCueSheetWhenEventPeriod();                                                         // もしイベント期間中ならMain_系シートで同上書き登録する(根本から設定し直したら厄介なことになるので追加する機能だけ用意)             

            hasDebugInitialized = true;
        }

        #endregion

        /// <summary>
        /// 必要なAtomSourceを保持したPrefabを生成
        /// </summary>
        /// <returns>The sound manager prefab.</returns>
        /// <param name="prefabPath">Prefab path.</param>
        /// <param name="acfFileFullPath">Acf file full path.</param>
        GameObject makeSoundManagerPrefab(string prefabPath, string acfFileFullPath)
        {
            // Sets acfFile on the loaded prefab asset before Instantiate so the copy starts with
            // that ACF; criAtomInstance points at the copy.
            var origin = Resources.Load<GameObject>(prefabPath);
            var atom = origin.GetComponent<CriAtom>();
            atom.acfFile = acfFileFullPath;

            // Instantiate copies the prefab, including the acfFile value just set on it. Later
            // changes go through criAtomInstance and affect only the copy.
            var instance = Instantiate(origin);
            criAtomInstance = instance.GetComponent<CriAtom>();
            return instance;
        }

        /// <summary>音量を（ローカルストレージから取得した前回保存時の音量に）初期化</summary>
        void initializeVolume()
        {
            // Walks Bgm, Se, Cv and Me. Each one takes its stored value, or the model's current
            // category volume when nothing is stored. SetVolume then writes that value back, so
            // after this runs all four keys exist in PlayerPrefs.
            var typeArray = (Sound.Type[])System.Enum.GetValues(typeof(Sound.Type));
            foreach (var type in typeArray)
            {
                var volume = GetVolume(type);
                SetVolume(type, volume);
            }
        }

        /// <summary>ローカルマスタを取得＆更新</summary>
        IEnumerator setMstFromLocal()
        {
            // Each access class reads its whole local table synchronously. The single yield only
            // hands control back for one frame.
            var soundMainMstAccess = new SoundMainMstAccess();
            soundMainMstList = soundMainMstAccess.GetAllList();

            var soundBattleMstAccess = new SoundBattleMstAccess();
            soundBattleMstList = soundBattleMstAccess.GetAllList();

            var unitMstAccess = new UnitMstAccess();
            unitMstList = unitMstAccess.GetAllList();

            yield return null;
        }

        /// <summary>サーバマスタを取得＆更新</summary>
        IEnumerator setMstFromServer()
        {
            // Each callback decrements the counter once. The loop checks it every frame and ends
            // when all three callbacks have run, whatever order they arrive in.
            var apiCount = 3;                                                                           // 一部WebAPIのみ使用            
            SoundService.GetSoundMainMst((res) => { soundMainMstList = res.soundMainMstList.ToList(); apiCount--; });
            SoundService.GetSoundBattleMst((res) => { soundBattleMstList = res.soundBattleMstList.ToList(); apiCount--; });
            SoundService.GetUnitMst((res) => { unitMstList = res.unitMstList.ToList(); apiCount--; });
            while (apiCount > 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// リソースファイル名を返却
        /// (狭義)ファイルプレフィックスと引数のファイル名を結合して返す
        /// </summary>
        /// <param name="fileName">File name.</param>
        string convertFileName(string fileName)
        {
            return FilePrefix + fileName;
        }

        /// <summary>ストリーミングアセットからキューシートを登録</summary>
        /// <param name="soundModel">Sound model.</param>
        /// <param name="cueSheet">Cue sheet.</param>
        void registerCueSheetFromStreamingAssets(SoundCriModel soundModel, string cueSheet)
        {
            soundModel.RegisterCueSheetToCriAtom(cueSheet, RESOURCE_PATH_STREAMING_ASSETS);
        }

        /// <summary>DLリソースからキューシートを登録</summary>
        /// <param name="soundModel">Sound model.</param>
        /// <param name="cueSheet">プレフィックスなしのシート名</param>
        void registerCueSheetFromDownloadResource(SoundCriModel soundModel, string cueSheet)
        {
            var resourceConf = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;

            // The acb and awb file paths are built from the bare sheet name, while the sheet is
            // registered under the prefixed name. For example "Main_Preset" is loaded from the
            // Main_Preset files but registered as "Sound-Main_Preset".
            var cueFilePath = resourceConf.GetLocalFileFullPath(ResourceCategoryEx.Sound, cueSheet + SoundCriModel.ACB_EXTENSION);
            var awbFilePath = resourceConf.GetLocalFileFullPath(ResourceCategoryEx.Sound, cueSheet + SoundCriModel.AWB_EXTENSION);

            soundModel.RegisterCueSheetToCriAtom(convertFileName(cueSheet), cueFilePath, awbFilePath);
        }

        /// <summary>指定の音源を取り込む</summary>
        /// <param name="soundModel">Sound model.</param>
        /// <param name="cueSheet">Cue sheet.</param>
        void mergeAtomSource(SoundCriModel soundModel, string cueSheet)
        {
            soundModel.MergeAtomSource(convertFileName(cueSheet));
        }

        /// <summary>期間限定公開中の(＝マスタ情報あり)Main_音源をマージ</summary>
        public void MergeMainCueSheetWhenEventPeriod()
        {
            // Both bounds are inclusive, so a record whose startTime or endTime equals the current
            // time still counts as active. This method only merges the sheet names it finds; it
            // does not register them.
            var recList = soundMainMstList.Where(record => record.startTime <= AppUtilty.Now && record.endTime >= AppUtilty.Now);            
            foreach (var record in recList)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("イベント期間中の音源を上書き: " + convertFileName(record.cueSheetName));
                mergeAtomSource(soundModel, record.cueSheetName);
            }
        }

        /// <summary>
        /// Sound.Mainの音源をセット
        /// </summary>
        /// <param name="soundMainMstId">Sound main mst identifier.</param>
        public void SetMainSound(int soundMainMstId)
        {
            // FirstOrDefault returns the first record with that id in list order. It returns null
            // when no record matches, and the method then only logs a warning.
            var soundMainMstRecord = soundMainMstList.Where(mst => mst.soundMainMstId == soundMainMstId).FirstOrDefault();
            if (soundMainMstRecord == null)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("該当するSoundMainが存在しません soundMainMstId: {0}", soundMainMstId);
                return;
            }

            // 初期化打ち切り防止のため
            // プリセットシート→音源マスタのキューシートの順でそれぞれ登録
            mergeAtomSource(soundModel, presetSheetMain);
            registerCueSheetFromDownloadResource(soundModel, soundMainMstRecord.cueSheetName);
            mergeAtomSource(soundModel, soundMainMstRecord.cueSheetName);
        }

        /// <summary>
        /// Sound.Battleの音源をセット
        /// </summary>
        /// <param name="soundBattleMstId">Sound main mst identifier.</param>
        public void SetBattleSound(int soundBattleMstId)
        {
            // Same lookup as SetMainSound, against the battle master list: the first match wins,
            // and a missing id only logs a warning.
            var soundBattleMstRecord = soundBattleMstList.Where(mst => mst.soundBattleMstId == soundBattleMstId).FirstOrDefault();
            if (soundBattleMstRecord == null)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("該当するSoundBattleMstが存在しません soundBattleMstId: {0}", soundBattleMstId);
                return;
            }

            // 初期化打ち切り防止のため
            // プリセットシート→音源マスタのキューシートの順でそれぞれ登録
            mergeAtomSource(soundModel, presetSheetBattle);
            registerCueSheetFromDownloadResource(soundModel, soundBattleMstRecord.cueSheetName);
            mergeAtomSource(soundModel, soundBattleMstRecord.cueSheetName);            
        }

        /// <summary>
        /// 現在バトルパーティのユニットのキャラボイスを使えるよう登録
        /// 保険のためDL済の場合は上書きもする
        /// </summary>
        /// <param name="unitUniqueId">Unit unique identifier.</param>
        /// <param name="unitRarity">Unit rarity.</param>
        public void SetVoice(int unitUniqueId, int unitRarity)
        {
            // TOPシーン(ホームで再生中のものと同じ)で使うSoundManager.soundManager.soundModelで使いまわす
            setUnitVoice(soundModel, unitUniqueId, unitRarity);
        }

        /// <summary>
        /// 現在バトルパーティのユニットのキャラボイスを使えるよう登録
        /// 保険のためDL済の場合は上書きもする。
        /// タイミングをズラすためリスンバッグごとインスタンスを生成してから実行したい場合に呼び出す。
        /// </summary>
        /// <returns>The voice.</returns>
        /// <param name="unitUniqueId">Unit unique identifier.</param>
        /// <param name="unitRarity">Unit rarity.</param>
        public SoundCriModel CreateVoice(int unitUniqueId, int unitRarity)
        {
            // ユニットボイスのインスタンス名にはSound.Category.Voiceを付け足す
            var voiceModel = new SoundCriModel(instanceName + Sound.Category.Voice);
            setUnitVoice(voiceModel, unitUniqueId, unitRarity);
            return voiceModel;
        }

        /// <summary>
        /// Registers the voice sheet for every rarity up to unitRarity, in master order; rarity 30
        /// is added at the end when missing.
        /// </summary>
        void setUnitVoice(SoundCriModel unitVoiceModel, int unitUniqueId, int unitRarity)
        {
            List<int> rareList = new List<int>();

            // Only rows for this unit are selected, so GroupBy yields at most one group. The loop
            // therefore takes that group's rarities in master order, or leaves the list empty when
            // the unit has no rows.
            var mstList = unitMstList.Where(rec => rec.unitUniqueId == unitUniqueId);
            var mstGroups = mstList.GroupBy(rec=>rec.unitUniqueId);

            foreach (var group in mstGroups)
            {
                rareList = group.Select(unitMst => unitMst.rarity).ToList();
            }

            // ★６はユニット別マスタに含まれてないので
            var star6 = 30;
            // Rarity 30 is appended at the end when missing. A unit with no master rows ends up
            // with the list [30] alone.
            if (!rareList.Contains(star6))
                rareList.Add(star6);

            foreach (int rare in rareList)
            {
                // The loop stops at the first rarity above unitRarity. With rarities [10, 20, 30]
                // and unitRarity 20, it registers _10 and _20 and stops at 30. A lower rarity
                // listed after a higher one is never reached.
                if(rare > unitRarity)
                    break;

                var unitVoice = string.Format("{1}{0}{2:D6}{0}{3}", VOICE_DELIMITER, VOICE_PREFIX, unitUniqueId, rare);                    
                registerCueSheetFromDownloadResource(unitVoiceModel, unitVoice);       // SoundCIModelにキューシートを登録
                mergeAtomSource(unitVoiceModel, unitVoice);                            // CriAtomに定義を登録
            }
        }

        /// <summary>
        /// サウンド再生
        /// </summary>
        /// <param name="soundType">Sound type.</param>
        public void Play(System.Enum soundType)
        {
            if (soundModel == null) return;

            // Values below 10001 take the BGM path. For example, Sound.Battle.Bgm_Battle (1) is
            // tracked, while Sound.Battle.Se_Unit_Jump (10002) is played without tracking.
            if (Convert.ToInt32(soundType) < Sound.SE_START_NUM)
            {
                // バグ防止
                if (checkSameBgm(nowBgmSoundType, soundType))
                {
                    return;
                }

                // 新しいサウンドでBGM再生＆現在のサウンドを置き換え
                nowBgmSoundType = soundType;
            }

            soundModel.Play(soundType);
        }

        /// <summary>
        /// 再生しようとしているBGMと現在再生中のBGMが同じならtrue
        /// </summary>
        /// <returns><c>true</c>, if same bgm was checked, <c>false</c> otherwise.</returns>
        /// <param name="nowSoundType">Now sound type.</param>
        /// <param name="newSoundType">New sound type.</param>
        bool checkSameBgm(System.Enum nowSoundType, System.Enum newSoundType)
        {
            // SEなら除外
            if (Convert.ToInt32(newSoundType) >= Sound.SE_START_NUM)
            {
                return false;
            }

            // 代入しようとしているSound.Mainの型と、現在再生中ののBGM(Sound.Mainで辞書管理している)のSound.Mainの型が異なるならfalse
            if (nowSoundType.GetType() != newSoundType.GetType())
            {
                return false;
            }

            // 中身が異なる場合はfalse
            if (Convert.ToInt32(nowSoundType) != Convert.ToInt32(newSoundType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// サウンド停止
        /// </summary>
        public void StopAll()
        {
            // The tracking is cleared even when the model is null, so the next BGM played is never
            // skipped.
            nowBgmSoundType = Sound.Dummy.Init;

            if (soundModel != null)
            {
                soundModel.Stop();
            }
        }

        /// <summary>
        /// サウンド停止
        /// </summary>
        /// <param name="soundType">Sound type.</param>
        public void Stop(System.Enum soundType)
        {
            // Any BGM-range value clears the tracking, even if it is not the track currently
            // playing. For example, Stop(Bgm_Home) while Bgm_Main plays still lets a following
            // Play(Bgm_Main) restart.
            if (Convert.ToInt32(soundType) < Sound.SE_START_NUM)
            {
                // BGM停止時は現在再生中のBGMを初期化しておく
                nowBgmSoundType = Sound.Dummy.Init;
            }

            if (soundModel != null)
            {
                soundModel.Stop(soundType);
            }
        }

        /// <summary>
        /// サウンド一時停止
        /// </summary>
        /// <param name="enable">If set to <c>true</c> is pause.</param>
        public void Pause(bool enable)
        {
            if (soundModel != null)
            {
                soundModel.Pause(enable);
            }
        }

        /// <summary>
        /// サウンドを強制的にミュート
        /// </summary>
        /// <param name="mute"></param>
        public void Mute(bool mute)
        {
            // Unlike Pause and Stop, this calls the model without checking for null, so it needs
            // an initializer to have run first.
            soundModel.Mute(mute);
        }

        /// <summary>
        /// カテゴリの音量を取得(ストレージ優先)
        /// </summary>
        /// <returns>The category volume.</returns>
        /// <param name="type">Type.</param>
        public float GetVolume(Sound.Type type)
        {
            // -1 marks a missing key. With nothing stored, GetFloat returns -1 and the method
            // falls through to the model's current category volume.
            var defaultVolume = -1f;
            var volume = PlayerPrefs.GetFloat(getVolumeKey(type), defaultVolume);
            if (volume != defaultVolume)
            {
                return volume;
            }

            return soundModel.GetCategoryVolume(type);
        }

        /// <summary>
        /// カテゴリの音量を設定
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="volume">Volume.</param>
        public void SetVolume(Sound.Type type, float volume)
        {
            // 音量をローカルストレージに記憶しておく
            PlayerPrefs.SetFloat(getVolumeKey(type), volume);

            // 音量を設定
            soundModel.SetCategoryVolume(type, volume);
        }

        string getVolumeKey(Sound.Type type)
        {
            switch (type)
            {
                case Sound.Type.Bgm:
                    return Sound.KeySoundVolumeBgm;

                case Sound.Type.Se:
                    return Sound.KeySoundVolumeSe;

                case Sound.Type.Cv:
                    return Sound.KeySoundVolumeCv;

                case Sound.Type.Me:
                    return Sound.KeySoundVolumeMe;

                // Values outside the four members fall back to the BGM key.
                default:
                    return Sound.KeySoundVolumeBgm;
            }
        }

        /// <summary>
        /// Unity calls this when the app is paused or resumed, and all playback follows that state
        /// through Pause.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {            
            Pause(pauseStatus);
        }
    }
}
