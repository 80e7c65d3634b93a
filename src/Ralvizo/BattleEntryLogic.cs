#define ENABLE_VALBETEC

namespace Ralvizo
{
	using UnityEngine;
	using Lorroren.Common;
	using Lorroren.ResourceManager;
	using Lorroren.Localize;
	using Lorroren.Http;
	using UnityEngine.UI;
	using System.Collections;
	using System.Collections.Generic;
	using System;
	using System.Linq;
    using System.IO;

	public static class BattleEntryLogic
	{
        #region PreLoad UnitResource
        public static IEnumerator PreLoadBattleMst( MonoBehaviour monoBehaviour, Action callback )
		{
			int apiCount = 1;
			Action onLoadMstCallBack = () =>
			{
				--apiCount;
			};
            if (BattleCommonConst.USE_LOCAL_MST)
            {
                monoBehaviour.StartCoroutine(BattleEntryLogic.SetBattleCommonMstFromLocal(onLoadMstCallBack));
            }
			else
			{
				BattleService.GetBattleTutorialMst(( BattleTutorialMstRes res ) =>
				{
					BattleDataEntity.SetBattleTutorialMstList( res.battleTutorialMstList );
					onLoadMstCallBack.Invoke();
				});
			}
			
			while ( 0 < apiCount )
			{
				yield return null;
			}

			callback.Invoke();
		}

		public static IEnumerator PreLoadUnitResource( MonoBehaviour monoBehaviour, int unitMstId, int unitUniqueId, string imageFileName, Action callback )
		{

			Debug.Log( "#### PreLoadUnitResource START" );
			var dicKey = unitMstId.ToString();
			var apiCount = 3;
			Action onLoadResourceCallBack = () =>
			{
				--apiCount;
			};
			monoBehaviour.StartCoroutine( LoadUnit3dModel( monoBehaviour, dicKey, unitMstId, unitUniqueId, onLoadResourceCallBack ) );
			monoBehaviour.StartCoroutine( LoadUnitIcon( monoBehaviour, dicKey, unitMstId, unitUniqueId, imageFileName, onLoadResourceCallBack ) );
			monoBehaviour.StartCoroutine( LoadUnitCutIn( monoBehaviour, dicKey, unitMstId, unitUniqueId, imageFileName, onLoadResourceCallBack ) );

#if ENABLE_VALBETEC
            Debug.LogFormat("[PreLoadUnitResource] allocated / reserved (unused)    {0} / {1} ({2})",
				Profiler.GetTotalAllocatedMemory() / 1048576,
				Profiler.GetTotalReservedMemory() / 1048576,
				Profiler.GetTotalUnusedReservedMemory() / 1048576);
#endif

			while ( 0 < apiCount )
			{
				yield return null;
			}

			Debug.Log( "#### PreLoadUnitResource END" );
			callback.Invoke();
		}

		public static IEnumerator PreLoadTutorialResource( MonoBehaviour monoBehaviour, int tutorialType, Action callback )
		{
			var apiCount = 1;
			Action onLoadResourceCallBack = () =>
			{
				--apiCount;
			};
			monoBehaviour.StartCoroutine( LoadTutorialImage( monoBehaviour, tutorialType, onLoadResourceCallBack ) );

			while ( 0 < apiCount )
			{
				yield return null;
			}

			callback.Invoke();
		}

		public static IEnumerator LoadUnit3dModel( MonoBehaviour monoBehaviour, string dicKey, int unitMstId, int unitUniqueId, Action callback )
		{
			// 既に読み込んでいる場合はロードしない

			if ( unitUniqueId <= 0 || BattleDataEntity.Unit3dModel.ContainsKey( dicKey ) )
			{
				callback.Invoke();
                yield break;
			}

			Debug.Log( "#### LoadUnit3dModel unitMstId: " + unitMstId );

			Action<string, GameObject> onLoadCallback = ( key, model ) =>
			{
				if ( !BattleDataEntity.Unit3dModel.ContainsKey( key ) )
				{
					BattleDataEntity.Unit3dModel.Add( key, model );
				}

				callback.Invoke();
			};

			if ( BattleCommonConst.USE_ASSET_BUNDLE )
			{
				monoBehaviour.StartCoroutine( LoadUnit3DModelFromExternal( monoBehaviour, dicKey, unitUniqueId, onLoadCallback ) );
				yield break;
			}

			LoadUnit3dModelFromResources( dicKey, MakeUnit.UnitModelDefaultPath, unitUniqueId, onLoadCallback );
		}

		public static IEnumerator LoadUnitIcon( MonoBehaviour monoBehaviour, string dicKey, int unitMstId, int unitUniqueId, string imageFileName, Action callback )
		{
			if ( unitUniqueId <= 0 || BattleDataEntity.UnitIcon.ContainsKey( dicKey ) )
			{
				callback.Invoke();
                yield break;
			}

			Debug.Log( "#### LoadUnitIcon unitMstId: " + unitMstId );

			Action<string, Sprite> onLoadCallback = ( key, sprite ) =>
			{
				if ( !BattleDataEntity.UnitIcon.ContainsKey( key ) )
				{
					BattleDataEntity.UnitIcon.Add( key, sprite );
				}

				callback.Invoke();
			};

			imageFileName += BattleCommonConst.IMAGE_EXTENSION;
			monoBehaviour.StartCoroutine( LoadSpriteFromExternal( monoBehaviour, dicKey, ViewElementEintity.Instance.strUnitIconImagePath, imageFileName, onLoadCallback ) );
		}

		public static IEnumerator LoadUnitCutIn( MonoBehaviour monoBehaviour, string dicKey, int unitMstId, int unitUniqueId, string imageFileName, Action callback )
		{
			// 既に読み込んでいる場合はロードしない

			if ( unitUniqueId <= 0 || BattleDataEntity.UnitCutIn.ContainsKey( dicKey ) )
			{
				callback.Invoke();
                yield break;
			}

			Debug.Log( "#### LoadUnitCutIn unitMstId: " + unitMstId );

			Action<string, Sprite> onLoadCallback = ( key, sprite ) =>
			{
				if ( !BattleDataEntity.UnitCutIn.ContainsKey( key ) )
				{
					BattleDataEntity.UnitCutIn.Add( key, sprite );
				}

				callback.Invoke();
			};

			imageFileName += BattleCommonConst.IMAGE_EXTENSION;
			monoBehaviour.StartCoroutine( LoadSpriteFromExternal( monoBehaviour, dicKey, ViewElementEintity.Instance.strUnitCutInImagePath, imageFileName, onLoadCallback ) );
		}

		public static IEnumerator LoadTutorialImage( MonoBehaviour monoBehaviour, int tutorialType, Action callback )
		{
			string imagePath = string.Empty;

			if ( tutorialType <= 0 )
			{
				callback.Invoke();
                yield break;
			}

			var tutorialMstList = BattleTutorialController.GetTutorialMstListByType(
				BattleDataEntity.BattleTutorialMstList,
				tutorialType
			);

			var loadCount = tutorialMstList.Count;
			foreach ( var tutorialMst in tutorialMstList )
			{
				var dicKey = tutorialMst.battleTutorialMstId.ToString();

				if ( BattleDataEntity.CanUseTutorialImageCache && BattleDataEntity.TutorialImage.ContainsKey( dicKey ) )
				{
#if ENABLE_VALBETEC
                    ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[CacheExists:{0}] LoadTutorialImage: {1}",
						ResourceEntryHelper.LocalResourceEntryVersion,
						dicKey);
#endif
                    --loadCount;
					continue;
				}

                Action<string, Sprite> onLoadCallback = ( key, sprite ) =>
				{
					if ( BattleDataEntity.TutorialImage.ContainsKey( key ) )
					{
						BattleDataEntity.TutorialImage.Remove( key );
					}
					BattleDataEntity.TutorialImage.Add( key, sprite );
                    BattleDataEntity.UpdateTutorialImageCacheVersion();
#if ENABLE_VALBETEC
                    ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[CacheNotExists:{0}] LoadTutorialImage: {1}",
						ResourceEntryHelper.LocalResourceEntryVersion,
						dicKey);
#endif
                    --loadCount;
				};

                monoBehaviour.StartCoroutine( LoadSpriteFromExternal(
					monoBehaviour,
					dicKey,
					imagePath,
					tutorialMst.img,
					onLoadCallback
				) );
			}

			while ( 0 < loadCount )
			{
				yield return null;
			}

			callback.Invoke();
		}

		public static IEnumerator LoadUnit3DModelFromExternal( MonoBehaviour monoBehaviour, string dicKey, int unitUniqueId, Action<string, GameObject> callback )
		{
			var loaded = false;

			GameObject _loadUnitModel;

			using ( var assetBundlerLoader = AssetBundleManager.CreateLoadAssetBundleOperation( MakeUnit.Unit3dModelAssetBundlePath + unitUniqueId + "/" + unitUniqueId + "_model", true ) )
			{
				yield return monoBehaviour.StartCoroutine( assetBundlerLoader );

				using ( var assetLoader = assetBundlerLoader.CreateAssetLoader() )
				{
					var request = assetLoader.LoadAssetAsync( unitUniqueId + "_model" );
					yield return monoBehaviour.StartCoroutine( request );

					_loadUnitModel = ( ( UnityEngine.Object )request.asset ) as GameObject;

					loaded = true;
				}
			}

			while ( !loaded )
			{
				yield return null;
			}

			callback.Invoke( dicKey, _loadUnitModel );
		}

        public static IEnumerator LoadStagePrefabFromExternal(MonoBehaviour monoBehaviour, string stageName,Action<GameObject> callback)
        {
			var loaded = false;

            var stageFullPath = (BattleBootstrap.StagePrefabAssetBundlePath + stageName);
ValbeTec.StaticUnityLoggerT<Debug>.Log("CreateLoadAssetBundleOperation stageFullPath:" + stageFullPath.ToLower());
			GameObject _loadObject;
			
			using ( var assetBundlerLoader = AssetBundleManager.CreateLoadAssetBundleOperation( stageFullPath.ToLower()
            , true ) )
			{
				yield return monoBehaviour.StartCoroutine( assetBundlerLoader );

				using ( var assetLoader = assetBundlerLoader.CreateAssetLoader() )
				{
                    var request = assetLoader.LoadAssetAsync(stageName);
					yield return monoBehaviour.StartCoroutine( request );

					_loadObject = ( ( UnityEngine.Object )request.asset ) as GameObject;

					loaded = true;
				}
			}

			while ( !loaded )
			{
				yield return null;
			}

			callback.Invoke( _loadObject );
        }
        
		public static IEnumerator LoadSpriteFromExternal( MonoBehaviour monoBehaviour, string dicKey, string imagePath, string imageFileName, Action<string, Sprite> callback )
		{
			// ファイルパスリスト
			var fileFullPathList = new List<string>();
			var fileFullPath = imagePath + imageFileName;
			fileFullPathList.Add( fileFullPath );

			var loaded = false;
			IDictionary<string, Texture2D> standTexture;

			using ( var loader = new TextureLoader( fileFullPathList ) )
			{
				yield return monoBehaviour.StartCoroutine( loader );
				standTexture = loader.DetachContents();

				loaded = true;
			}

			while ( !loaded )
			{
				yield return null;
			}

			Sprite sprite = null;

			if ( standTexture.ContainsKey( fileFullPath ) )
			{
				var texture = standTexture[fileFullPath];
				sprite = Sprite.Create(
					texture,
					new Rect( 0, 0, texture.width, texture.height ),
					Vector2.zero
				);
			}

			callback.Invoke( dicKey, sprite );
		}

		public static void LoadUnit3dModelFromResources( string dicKey, string unitModelPath, int unitUniqueId, Action<string, GameObject> callback )
		{
			//アセットバンドル非対応のためにこのままにしておく
			var _instantiateObject = Resources.Load( unitModelPath + unitUniqueId + "/" + unitUniqueId + "_model", typeof( GameObject ) ) as GameObject;
			callback.Invoke( dicKey, _instantiateObject );
		}

		public static void LoadSpriteFromResources( string dicKey, string imagePath, int unitMstId, Action<string, Sprite> callback )
		{
			var sprite = Resources.Load<Sprite>( imagePath + unitMstId );
			callback.Invoke( dicKey, sprite );
		}

        #endregion

        #region Create、Update
        public static IEnumerator SetBattleDataEntity( MonoBehaviour monoBehaviour )
		{
			yield return monoBehaviour.StartCoroutine( SetBattleData( () =>
			{
			} ) );

            if (BattleCommonConst.USE_LOCAL_MST)
            {
                yield return monoBehaviour.StartCoroutine(SetBattleMstFromLocal(BattleDataEntity.BattleData, () =>
                {
                }));
            }
			else
			{
				yield return monoBehaviour.StartCoroutine(SetBattleMstFromServer(BattleDataEntity.BattleData, () =>
				{
				}));
			}
			
		}

		public static IEnumerator SetBattleData( Action callback )
		{
			var apiCount = 3;

			BattleService.GetBattleData( ( BattleDataSelectRes _res ) =>
			{
				BattleDataEntity.SetBattleData( _res.battleDataRecord );
				--apiCount;
			} );

			BattleService.GetBattleUserData( ( BattleUserDataRes _res ) =>
			{
				BattleDataEntity.SetBattleUserDataList( _res.battleUserDataList );
				--apiCount;
			} );

			BattleService.GetBattleUserUnitData( ( BattleUserUnitDataRes _res ) =>
			{
				BattleDataEntity.SetBattleUserUnitDataList( _res.battleUserUnitDataList );
				--apiCount;
			} );

			while ( 0 < apiCount )
			{
				yield return null;
            }

			callback.Invoke();
		}

        public static IEnumerator SetBattleCommonMstFromLocal( Action callback )
        {
            // キャッシュチェック
            if (BattleDataEntity.CanUseMasterCache) 
            {
#if ENABLE_VALBETEC
                ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[CacheExists:{0}] SetBattleCommonMstFromLocal",
                    ResourceEntryHelper.LocalResourceEntryVersion);
#endif
                callback.Invoke();
                yield break;
            }

			var battleAccess = new BattleDataAccess();
			var unitSkillMstAccess = new UnitSkillMstAccess();
			var unitAbilitySetMstDataAccess = new UnitAbilitySetMstDataAccess();

            BattleDataEntity.SetBattleCommonMst( battleAccess.GetBattleCommonMst( 1 ) );
            BattleDataEntity.SetBattleTutorialMstList( battleAccess.GetAllListBattleTutorialMst() ); 
            BattleDataEntity.SetStageMstList( battleAccess.GetAllListStageMst() ); 
            BattleDataEntity.SetBattleCpuMovePatternMstList( battleAccess.GetAllListBattleCpuMovePatternMst() ); 
            BattleDataEntity.SetBattleCpuMovePatternDetailMstList( battleAccess.GetAllListBattleCpuMovePatternDetailMst() ); 
			BattleDataEntity.SetUnitSkillMstList( unitSkillMstAccess.GetAllList() );
			BattleDataEntity.SetUnitAbilitySetMstList( unitAbilitySetMstDataAccess.GetAllList() );

            BattleDataEntity.AbilityMstEntity.SetUnitAbilityTrapDurabilityMst( unitAbilitySetMstDataAccess.GetAllListTrapDurability() );
			BattleDataEntity.AbilityMstEntity.SetUnitAbilityTrapAttackMst( unitAbilitySetMstDataAccess.GetAllListTrapAttack() );
			BattleDataEntity.AbilityMstEntity.SetUnitAbilityElementAttackMst( unitAbilitySetMstDataAccess.GetAllListElementAttack() );
			BattleDataEntity.AbilityMstEntity.SetUnitAbilityElementDefenseMst( unitAbilitySetMstDataAccess.GetAllListElementDefense() );
            BattleDataEntity.AbilityMstEntity.SetUnitAbilityBreakMst( unitAbilitySetMstDataAccess.GetAllListBreak() );
            BattleDataEntity.AbilityMstEntity.SetUnitAbilityItemEffectkMst( unitAbilitySetMstDataAccess.GetAllListItemEffect() );
            BattleDataEntity.AbilityMstEntity.SetUnitAbilityParameterUpkMst( unitAbilitySetMstDataAccess.GetAllListParamerUp() );

			yield return null;

			BattleDataEntity.UpdateMasterCacheVersion();
#if ENABLE_VALBETEC
            ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[CacheNotExists:{0}] SetBattleCommonMstFromLocal",
                ResourceEntryHelper.LocalResourceEntryVersion);
#endif
            callback.Invoke();
        }

        public static IEnumerator SetBattleMstFromLocal( BattleDataRecord battleData, Action callback )
        {
            var battleAccess = new BattleDataAccess();
			BattleDataEntity.SetBattleMst( battleAccess.GetBattleMst( battleData.battleMstId ) );
			BattleDataEntity.SetBattleSoloMst( battleAccess.GetBattleSoloMst( battleData.battleMstId ) );

            yield return null;

            callback.Invoke();
        }


        public static IEnumerator SetBattleMstFromServer( BattleDataRecord battleData, Action callback )
		{
			var apiCount = 16;

			BattleService.GetBattleCommonMst( ( BattleCommonMstRes _res ) =>
			{
				BattleDataEntity.SetBattleCommonMst( _res.battleCommonMstList[0] );
				--apiCount;
			} );

			BattleService.GetBattleMst( ( BattleMstRes _res ) =>
			{
				var mst = _res.battleMstList.Where( ( _mst ) =>
				{
					return ( _mst.battleMstId == battleData.battleMstId );
				} ).FirstOrDefault();
				BattleDataEntity.SetBattleMst( mst );
				--apiCount;
			} );

            BattleService.GetBattleSoloMst(( BattleSoloMstRes res) =>
            {
                var mst = res.battleSoloMstList.Where(( _mst ) =>
                {
                    return (_mst.battleSoloMstId == battleData.battleMstId);
                }).FirstOrDefault();
                BattleDataEntity.SetBattleSoloMst(mst);
                --apiCount;
            });

            StageService.GetStageMst( ( StageMstRes _res ) =>
			{
				BattleDataEntity.SetStageMstList( _res.stageMstList );
				--apiCount;
			} );

			BattleService.GetBattleTutorialMst( ( BattleTutorialMstRes _res ) =>
			{
				BattleDataEntity.SetBattleTutorialMstList( _res.battleTutorialMstList );
				--apiCount;
			} );

			BattleService.GetUnitSkillMst( ( UnitSkillMstRes _res ) =>
			{
				BattleDataEntity.SetUnitSkillMstList( _res.unitSkillMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilitySetMst( ( UnitAbilitySetMstRes _res ) =>
			{
				BattleDataEntity.SetUnitAbilitySetMstList( _res.unitAbilitySetMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityTrapDurabilityMst( ( UnitAbilityTrapDurabilityMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityTrapDurabilityMst( _res.unitAbilityTrapDurabilityMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityTrapAttackMst( ( UnitAbilityTrapAttackMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityTrapAttackMst( _res.unitAbilityTrapAttackMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityElementAttackMst( ( UnitAbilityElementAttackMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityElementAttackMst( _res.unitAbilityElementAttackMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityElementDefenseMst( ( UnitAbilityElementDefenseMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityElementDefenseMst( _res.unitAbilityElementDefenseMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityBreakMst( ( UnitAbilityBreakMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityBreakMst( _res.unitAbilityBreakMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityItemEffectMst( ( UnitAbilityItemEffectMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityItemEffectkMst( _res.unitAbilityItemEffectMstList );
				--apiCount;
			} );

			BattleService.GetUnitAbilityParameterUpMst( ( UnitAbilityParameterUpMstRes _res ) =>
			{
				BattleDataEntity.AbilityMstEntity.SetUnitAbilityParameterUpkMst( _res.unitAbilityParameterUpMstList );
				--apiCount;
			} );

            BattleService.GetBattleCpuMovePatternMst((BattleCpuMovePatternMstRes res) =>
            {
                BattleDataEntity.SetBattleCpuMovePatternMstList(res.battleCpuMovePatternMstList);
                --apiCount;
            });

            BattleService.GetBattleCpuMovePatternDetailMst((BattleCpuMovePatternDetailMstRes res) =>
            {
                BattleDataEntity.SetBattleCpuMovePatternDetailMstList(res.battleCpuMovePatternDetailMstList);
                --apiCount;
            });

            while ( 0 < apiCount )
			{
				yield return null;
			}

            callback.Invoke();
        }
    
		public static IEnumerator UpdateBattleData( BattleStatus status )
		{
			var apiCount = 1;
			Action<BattleDataUpdateRes> callback = ( res ) =>
			{
				--apiCount;
			};
			BattleService.UpdateBattleData( status, callback );

			while ( 0 < apiCount )
			{
				yield return null;
			}
		}

        public static IEnumerator GetUserDataOwn(MonoBehaviour monoBehaviour)
        {
            if(!Application.isEditor){
                GetUserDataOwnFromLocal();
            }
            else{
                yield return monoBehaviour.StartCoroutine(GetDataOnLobby());
            }
        }
        public static void GetUserDataOwnFromLocal()
        {
            var userAccess = new UserDataAccess();
            var unitAccess = new UnitMstAccess();

            BattleDataEntity.SetUserData(userAccess.GetUserData());
            ValbeTec.StaticUnityLoggerT<Debug>.Log(userAccess.GetUserData().userId + ":" + userAccess.GetUserData().name);
            BattleDataEntity.SetUnitMstList(unitAccess.GetAllList().ToArray());

        }

        public static IEnumerator GetDataOnLobby()
        {
            var apiCount = 3;

            BattleService.GetUserDataOwn((UserDataOwnRes _res) =>
            {
                BattleDataEntity.SetUserData(_res.userDataRecord);
                --apiCount;
            });

            BattleService.GetUnitMst((UnitMstRes mst) =>
            {
                BattleDataEntity.SetUnitMstList(mst.unitMstList);
                --apiCount;
            });

            BattleService.GetUnitAbilitySetMst((UnitAbilitySetMstRes res) =>
            {
                BattleDataEntity.SetUnitAbilitySetMstList(res.unitAbilitySetMstList);
                --apiCount;
            });

            while (0 < apiCount)
            {
                yield return null;
            }
        }

		public static IEnumerator PushQuestStartLogger( int battleDataId )
		{
			var apiCount = 1;
			Action<BattleDataUpdateRes> callback = ( res ) =>
			{
				--apiCount;
			};
			BattleService.PushQuestStartLogger( battleDataId, callback );

			while ( 0 < apiCount )
			{
				yield return null;
			}
		}
        #endregion

        #region 他Pageに遷移
        public static void TransitBattleSceneAsNewGame( MonoBehaviour monoBehaviour, string sceneName )
		{
			if ( PhotonNetwork.isMasterClient )
			{
				PhotonNetwork.DestroyAll();
			}

			PhotonNetwork.isMessageQueueRunning = false;
			BattleLogic.PreInitialize();

			Action onFinLoadStagePrefab = () =>
			{
				if ( PhotonNetwork.connected )
				{
					SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleMain.SCENE, BattleMain.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
				}
			};
            BattleDataEntity.SetStagePrefab(monoBehaviour, sceneName, onFinLoadStagePrefab);
        }

		public static void TransitBattleSceneAsReconnection( string sceneName, string roomName )
		{
			if ( PhotonNetwork.isMasterClient )
			{
				PhotonNetwork.DestroyAll();
            }

			BattleLogic.PreInitialize();

			Action callBackOnJoinedRoom = () =>
			{
				sceneName = BattlePageCommon.BASE_DIR_BATTLE_MAIN + sceneName;

				ValbeTec.StaticUnityLoggerT<Debug>.Log("callBackOnJoinedRoom: " + sceneName);

				PhotonNetwork.isMessageQueueRunning = false;
				SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( sceneName, BattleMain.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
			};

			RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.JoinRoom( roomName, callBackOnJoinedRoom );
		}

		public static void CreateBattleDataQuickMatch( Action<int> callback, int ruleType, int matchType, BattleTopEntity.BattleTopOnlineDataEntity battleScheduleDataEntity )
		{
			if ( !PhotonNetwork.inRoom )
			{
				return;
			}
			var orderedList = PhotonNetwork.playerList.OrderByDescending( player => player.isMasterClient )
				.ThenBy( player => player.ID ).ToArray();
			var resList = new List<BattleUserDataRecord>();
			bool isCPUExist = false;
			// プレイヤーを入れる
			for ( int i = 0; i < PhotonNetwork.room.playerCount; i++ )
			{
				var oldData = new PhotonPlayerContext( orderedList[i] );
				var newData = new BattleUserDataRecord();
				newData.userId = oldData.UserId;
				newData.teamId = oldData.TeamId;
				newData.positionId = oldData.PositionId;
				newData.userRole = oldData.UserRole;
				newData.deckNo = oldData.DeckNo;
				newData.isCpu = false;
				newData.inflowChannel = ( int )oldData.InflowChannel;
				resList.Add( newData );
			}
			// CPUを入れる
			while ( resList.Count < MatchingDataEntity.maxPlayers )
			{
				var oldData = new PhotonPlayerContext( orderedList[0] );
				var newData = new BattleUserDataRecord();
				newData.userId = oldData.UserId;
				newData.teamId = oldData.TeamId;
				newData.positionId = oldData.PositionId;
				newData.userRole = ( int )BattleUserRole.Ai;
				newData.deckNo = oldData.DeckNo;
				newData.isCpu = true;
				newData.inflowChannel = 0;
				resList.Add( newData );
				isCPUExist = true;
			}

			// チーム設定
			var teamIds = new int[] { 1, 1, 2, 2, 1, 2 };
			var positionIds = new int[] { 1, 2, 4, 5, 3, 6 };
			if ( ruleType == ( int )BattleRuleType.BattleRoyal )
			{
				teamIds = new int[] { 1, 1, 1, 2, 2, 2 };
				positionIds = new int[] { 1, 2, 3, 4, 5, 6 };
			}
			var index = 1;
			foreach ( var row in resList )
			{
				row.positionId = positionIds[index - 1];

				if ( ruleType == ( int )BattleRuleType.BattleRoyal )
				{
					row.teamId = index;
				}
				else
				{
					row.teamId = teamIds[index - 1];
				}

				index++;
			}
			
			var createDataReq = new BattleCreateDataReq();
			createDataReq.lobbyName = MatchingDataEntity.lobbyName;
			createDataReq.roomId = MatchingDataEntity.roomName;
			createDataReq.battleMstId = battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId;
			createDataReq.ruleType = ruleType;
			createDataReq.matchType = matchType;
			createDataReq.battleUserDataList = resList.ToArray();
			createDataReq.cost = battleScheduleDataEntity.battleTopBattleMstDataEntity.cost;
			createDataReq.isCpuExist = isCPUExist;    //CPUいるかどうか
			BattleService.CreateBattleData( createDataReq, ( BattleCreateDataRes res ) =>
			{
				callback.Invoke( res.battleDataId );
			} );
		}

		public static void CreateBattleDataPrivateMatch( Action<int> callback, BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStageEntity, int matchType )
		{
			if ( !PhotonNetwork.inRoom )
			{
				return;
			}

			var resList = new List<BattleUserDataRecord>();
			var orderedList = PhotonNetwork.playerList.OrderByDescending( player => player.isMasterClient )
				.ThenBy( player => player.customProperties["Element"] ).ToArray();
			var isCPUExist = false;

			// プレイヤーを入れる
			for ( int i = 0; i < PhotonNetwork.room.playerCount; i++ )
			{
				var oldData = new PhotonPlayerContext( orderedList[i] );
				var newData = new BattleUserDataRecord();
				newData.userId = oldData.UserId;
				newData.teamId = oldData.TeamId;
				newData.positionId = oldData.PositionId;
				newData.userRole = oldData.UserRole;
				newData.deckNo = oldData.DeckNo;
				newData.isCpu = false;
				newData.inflowChannel = ( int )oldData.InflowChannel;
				resList.Add( newData );
			}
			var addedPositionIds = resList.Select( player => player.positionId ).ToList();
			// CPUを入れる
			if(resList.Count < MatchingDataEntity.maxPlayers)
			{
				isCPUExist = true;
				for ( int positionId = 1; positionId <= MatchingDataEntity.maxPlayers; positionId++ )
				{
					if ( addedPositionIds.Contains( positionId ) ) continue;

					var newData = new BattleUserDataRecord();
					newData.userId = 0;
					newData.teamId = positionId > 3 ? 2 : 1;
					newData.positionId = positionId;
					newData.userRole = ( int )BattleUserRole.Ai;
					newData.deckNo = 1;
					newData.isCpu = true;
					newData.inflowChannel = 0;
					resList.Add( newData );
				}
			}

			if ( MatchingDataEntity.stageId == BattleCommonConst.RANDOM_STAGE_ID )
			{
				var model = new BattleEntryStageModel();
				var stageList = model.getPrivateStageList();
				var random =(int)UnityEngine.Random.Range(1f,stageList.Count);
				MatchingDataEntity.stageId = stageList[random].stageMstId;
				PhotonRoomContext.SetStageAndRule( 0, MatchingDataEntity.stageId, MatchingDataEntity.StageName, (BattleRuleType)MatchingDataEntity.ruleId, MatchingDataEntity.RuleName );
			}
			var createDataReq = new BattleCreateDataReq();
			createDataReq.lobbyName = MatchingDataEntity.lobbyName;
			createDataReq.roomId = MatchingDataEntity.roomName;
			createDataReq.battleMstId = PhotonRoomContext.BattleMstId;
			createDataReq.ruleType = MatchingDataEntity.ruleId;
			createDataReq.matchType = matchType;
			createDataReq.stageId = MatchingDataEntity.stageId;
			createDataReq.battleUserDataList = resList.ToArray();
			createDataReq.cost = battlePrivateSelectStageEntity.privateMatchScheduleEntity.cost;
			createDataReq.isCpuExist = isCPUExist;    //CPUいるかどうか
			BattleService.CreateBattleData( createDataReq, ( BattleCreateDataRes res ) =>
			{
				callback.Invoke( res.battleDataId );
			} );
		}

        public static void CreateBattleDataPartyMatch(Action<int> callback, int ruleType, int matchType , BattleTopEntity.BattleTopOnlineDataEntity battleScheduleDataEntity)
        {
            if (!PhotonNetwork.inRoom)
            {
                return;
            }

            var resList = new List<BattleUserDataRecord>();
            var orderedList = PhotonNetwork.playerList.OrderByDescending(player => player.isMasterClient)
                .ThenBy(player => player.ID).ToArray();
			var masterPlayerData = new PhotonPlayerContext( orderedList[0] );

            bool isCPUExist = false;

            // プレイヤーを入れる
            for (int i = 0; i < PhotonNetwork.room.playerCount; i++)
            {
				var playerData = new PhotonPlayerContext( orderedList[i] );
                var newData = new BattleUserDataRecord();
				newData.userId = playerData.UserId;
				newData.teamId = playerData.TeamId;
				newData.positionId = playerData.PositionId;
				newData.userRole = playerData.UserRole;
				newData.deckNo = playerData.DeckNo;
				newData.isCpu = false;
				newData.inflowChannel = ( int)playerData.InflowChannel;               
				resList.Add(newData);

				if ( playerData.CpuOn )
				{
					var newCpuData = new BattleUserDataRecord();
					newCpuData.userId = playerData.UserId;
					newCpuData.teamId = playerData.TeamId;
					newCpuData.positionId = playerData.PositionId;
					newCpuData.userRole = ( int )BattleUserRole.Ai;
					newCpuData.deckNo = playerData.DeckNo;
					newCpuData.isCpu = true;
					newCpuData.inflowChannel = 0;               
					resList.Add( newCpuData );

					isCPUExist = true;
				}
            }

            // CPUを入れる
            while (resList.Count < MatchingDataEntity.maxPlayers)
            {
                var newData = new BattleUserDataRecord();
				newData.userId = masterPlayerData.UserId;
				newData.positionId = masterPlayerData.PositionId;
				newData.userRole = ( int )BattleUserRole.Ai;
				newData.deckNo = masterPlayerData.DeckNo;
				newData.isCpu = true;
				newData.inflowChannel = 0;
                resList.Add(newData);

                isCPUExist = true;
            }

			int teamPositionId = 1;
			int enemyTeamPositionId = 4;
			foreach ( var data in resList )
			{
				// チーム設定
				if ( data.teamId == 1 )
				{ 
					data.positionId = teamPositionId;
					teamPositionId ++;
					continue;
				} 

				if ( data.teamId == 2 )
				{
					data.positionId = enemyTeamPositionId;
					enemyTeamPositionId ++;
					continue;
				} 

				if ( ( int )masterPlayerData.TeamId == 1 )	// 自分のチームが先
				{
					if ( teamPositionId <= 3 )
					{
						data.teamId = 1;
						data.positionId = teamPositionId;
						teamPositionId ++;
						continue;
					}

					data.teamId = 2;
					data.positionId = enemyTeamPositionId;
					enemyTeamPositionId ++;
					continue;
				}

				if ( enemyTeamPositionId <= 6 )	// 自分のチームが後
				{
					data.teamId = 2;
					data.positionId = enemyTeamPositionId;
					enemyTeamPositionId ++;
					continue;
				}

				data.teamId = 1;
				data.positionId = teamPositionId;
				teamPositionId ++;
			}

            var createDataReq = new BattleCreateDataReq();
            createDataReq.lobbyName = MatchingDataEntity.lobbyName;
            createDataReq.roomId = MatchingDataEntity.roomName;
            createDataReq.ruleType = ruleType;
            createDataReq.matchType = matchType;
            createDataReq.battleMstId = battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId;
            createDataReq.battleUserDataList = resList.ToArray();
            createDataReq.cost = battleScheduleDataEntity.battleTopBattleMstDataEntity.cost;
            createDataReq.isCpuExist = isCPUExist;    //CPUいるかどうか
            BattleService.CreateBattleData(createDataReq, (BattleCreateDataRes res) =>
            {
                callback.Invoke(res.battleDataId);
            });
        }

		public static void CreateBattleDataSolo( Action<int> callback, BattleTopEntity.BattleSoloMstEntity battleSoloMstEntity )
		{
			var resList = new List<BattleUserDataRecord>();
			var newData = new BattleUserDataRecord();
			newData.userId = AppUtilty.UserId;
			newData.teamId = 1;
			newData.positionId = 1;
			newData.userRole = ( int )BattleUserRole.Master;
			newData.deckNo = MatchingDataEntity.unitDeckActiveRecord.deckNo;
			newData.isCpu = false;
			newData.inflowChannel = ( int )InflowChannel.BattleTop;
			resList.Add( newData );

			var createDataReq = new BattleCreateDataReq();
			createDataReq.lobbyName = "Solo";
			createDataReq.roomId = "0";
			createDataReq.battleMstId = battleSoloMstEntity.battleSoloMstId;
			createDataReq.ruleType = battleSoloMstEntity.ruleType;
			createDataReq.matchType = ( int )BattleMatchType.Solo;
			createDataReq.battleUserDataList = resList.ToArray();
			createDataReq.cost = battleSoloMstEntity.cost;
			BattleService.CreateBattleData( createDataReq, ( BattleCreateDataRes res ) =>
			{
				callback.Invoke( res.battleDataId );
			} );
		}

		public static void CreateBattleDataTutorial( Action<int> callback, int battleSoloMstId, int cost )
		{
			var resList = new List<BattleUserDataRecord>();
			var battleAccess = new BattleDataAccess();
			var battleSoloMst = battleAccess.GetBattleSoloMst( battleSoloMstId );

			var newData = new BattleUserDataRecord();
			newData.userId = AppUtilty.UserId;
			newData.teamId = 1;
			newData.positionId = 1;
			newData.userRole = ( int )BattleUserRole.Master;
			newData.deckNo = BattleCommonConst.BATTLE_TUTORIAL_DECKNO;
			newData.isCpu = false;
			newData.inflowChannel = ( int )InflowChannel.BattleTop;
			resList.Add( newData );

			var createDataReq = new BattleCreateDataReq();
			createDataReq.lobbyName = "Tutorial";
			createDataReq.roomId = "0";
			createDataReq.battleMstId = battleSoloMstId;
			createDataReq.ruleType = battleSoloMst.ruleType;
			createDataReq.matchType = ( int )BattleMatchType.Solo;
			createDataReq.battleUserDataList = resList.ToArray();
			createDataReq.cost = cost;
			BattleService.CreateBattleData( createDataReq, ( BattleCreateDataRes res ) =>
			{
				callback.Invoke( res.battleDataId );
			} );
		}

		public static void OpenErrorPopupOtherPlayerDisconnected()
		{
			var popupTitle = T.Get().GetString( "マッチングエラー" );
			var popupBody = string.Format( T.Get().GetString( "味方プレイヤーの通信が切断されたためバトルトップ画面に戻ります。", Environment.NewLine ) );
			var buttons = new AppErrorButton[]
			{
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton( AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString( "閉じる" ), null )
			};
			OpenErrorPopup( popupTitle, popupBody, buttons );
		}

		public static void OpenErrorPopupDisconnect()
		{
			var popupTitle = T.Get().GetString( "通信エラー" );
			var popupBody = string.Format( T.Get().GetString( "通信が切断されました。{0}通信環境のよい所で再度お試しください。", Environment.NewLine ) );
			var buttons = new AppErrorButton[]
			{
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton( AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString( "閉じる" ), null )
			};
			OpenErrorPopup( popupTitle, popupBody, buttons );
		}

		public static void OpenErrorPopupData()
		{
			var popupTitle = T.Get().GetString( "データ取得失敗" );
			var popupBody = string.Format( T.Get().GetString( "データ取得に失敗しました。{0}通信環境のよい所で再度お試しください。", Environment.NewLine ) );
			var buttons = new AppErrorButton[]
			{
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton( AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString( "閉じる" ), null )
			};
			OpenErrorPopup( popupTitle, popupBody, buttons );
		}

		public static void OpenErrorPopupInvalidRoomNumber()
		{
			var popupTitle = T.Get().GetString( "エラー" );
			var popupBody = string.Format( T.Get().GetString( "入力した番号が間違っています" ) );
			var buttons = new AppErrorButton[]
			{
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton( AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString( "閉じる" ), null )
			};
			OpenErrorPopup( popupTitle, popupBody, buttons );
		}

		public static void OpenErrorPopup( string popupTitle, string popupBody )
		{
			var buttons = new AppErrorButton[]
			{
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton( AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString( "閉じる" ), TransitToBattleTopPageHideSE )
			};
			OpenErrorPopup( popupTitle, popupBody, buttons );
		}

		public static void OpenErrorPopup( string popupTitle, string popupBody, AppErrorButton[] buttons )
		{
			var error = new TelvonexResError();
			error.code = 9999;
			error.domain = T.Get().GetString( popupTitle );
			error.reason = T.Get().GetString( string.Format( popupBody, Environment.NewLine ) );
			SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup( error, buttons, AppErrorHandler.ErrorType.NetwokError, null );
		}

		public static void TransitToBattleTopPageHideSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopAll();
			TransitToBattleTopPage();
		}

		public static void TransitToBattleSoloTopPage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntrySolo.SCENE, BattleEntrySolo.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToBattleSoloTopPage( object[] param )
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntrySolo.SCENE, BattleEntrySolo.TOP_PAGE, param, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToBattleTopPage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntryTop.SCENE, BattleEntryTop.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToBattleSelectRule()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntryTop.SCENE, BattleEntryTop.SELECT_RULE_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToBattleSelectStage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntryTop.SCENE, BattleEntryTop.STAGE_SELECT_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToTop()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( Top.SCENE, Top.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToHomePage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattlePageCommon.MYPAGE_SCENE, BattlePageCommon.MYPAGE_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToPartyCheckIn( object[] param )
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntryFreeMatching.SCENE, BattleEntryFreeMatching.TOP_PAGE, param, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToDeckPage( object[] param )
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( BattleEntryTop.SCENE, BattleEntryTop.DECK_PAGE, param, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToGachaPage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( CommonConst.GENERAL_PAGE_PATH + "GachaScene", "GachaTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static void TransitToUnitPage()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage( CommonConst.GENERAL_PAGE_PATH + "UnitScene", "UnitTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading );
		}

		public static IEnumerator RegistUnitDeck()
		{
			var apiCount = 2;

			UnitService.RegistMainUnitDeck( ( UnitDeckMainDataRes res ) =>
			{
				--apiCount;
			} );

			UnitService.RegistSubUnitDeck( ( UnitDeckSubDataRes res ) =>
			{
				--apiCount;
			} );

			while ( 0 < apiCount )
			{
				yield return null;
			}
		}

		public static bool IsAllTutorialBattleCleared()
		{
			var battleAccess = new BattleDataAccess();
			var tutorialBattleList = battleAccess.GetTutorialBattleSoloMst();
			foreach ( var battleSoloMst in tutorialBattleList )
			{
				var history = battleAccess.GetBattleSoloUserHistoryDataByBattleSoloMstId( battleSoloMst.battleSoloMstId );
				if ( history == null || history.isCleared == 0 )
				{
					return false;
				}
			}
			return true;
		}

		public static int LastBattleDataIdByFreeOrColosseum()
		{
			var battleAccess = new BattleDataAccess();
			var colosseumAccess = new ColosseumDataAccess();
			var careerData = battleAccess.GetBattleUserCareerDataRecord( AppUtilty.UserId );
			var colosseumUserData = colosseumAccess.GetColosseumUserData( AppUtilty.UserId );

			if ( careerData == null && colosseumUserData == null )
			{
				return 0;
			}

			if ( careerData != null && colosseumUserData == null )
			{
				return careerData.lastFreeBattleDataId;
			}

			if ( careerData == null && colosseumUserData != null )
			{
				return colosseumUserData.lastColosseumBattleDataId;
			}

			return careerData.lastFreeBattleDataId < colosseumUserData.lastColosseumBattleDataId
				? colosseumUserData.lastColosseumBattleDataId
				: careerData.lastFreeBattleDataId;
		}

		public static BattleSoloMstRecord GetFirstBattleSoloMst()
		{
			var battleAccess = new BattleDataAccess();
			var battleCommonMst = battleAccess.GetBattleCommonMst( 1 );
			if ( battleCommonMst == null )
			{
				return null;
			}

			var battleSoloMst = battleAccess.GetBattleSoloMst( battleCommonMst.firstBattleSoloMstId );
			return battleSoloMst;
		}

		public static bool ExistsFirstBattleSoloMst()
		{
			var battleSoloMst = GetFirstBattleSoloMst();
			return battleSoloMst != null;
		}

		public static bool IsTutorialBattle( BattleSoloMstRecord battleSoloMst )
		{
			return battleSoloMst.tutorialType > 0;
		}

		public static void GetMatchingParameter( BattleFormat battleFormat, int playerSkill, BattleRuleType battleRuleType, bool isGuideBattle = false )
		{
			GroupMatchingService.GetMatchingParameters( battleFormat, playerSkill, battleRuleType, isGuideBattle, ( MatchingParameterRes res ) =>
			{
				MatchingDataEntity.maxRetryCount = res.maxRetryCount;
				MatchingDataEntity.playerSkill = res.playerSkill;
				MatchingDataEntity.playerDivision = res.playerDivision;
				MatchingDataEntity.timeLimit = res.timeLimit;
				MatchingDataEntity.maxPlayers = res.maxPlayers;
				MatchingDataEntity.openToQuickMatchTimeLimit = res.openToQuickMatchTimeLimit;
				MatchingDataEntity.matchingTimeout = res.matchingTimeout != 0 ? res.matchingTimeout : 15;
				MatchingDataEntity.baseRtt = res.baseRtt != 0 ? res.baseRtt : 100;
				MatchingDataEntity.matchingTimeLag = res.matchingTimeLag != 0 ? res.matchingTimeLag : 1;

				if ( battleFormat == BattleFormat.Colosseum )
				{
					var colosseumAccess = new ColosseumDataAccess();
					var colosseumClassMstId = colosseumAccess.GetColosseumUserData( AppUtilty.UserId ).colosseumClassMstId;
					MatchingDataEntity.playerDivision = colosseumAccess.GetColosseumClassMst( colosseumClassMstId ).largeClass.ToString();
				}
			} );
		}

		public static bool IsGuideBattle()
		{
			var isGuideBattle = false;
			if ( PlayerPrefs.GetInt( "DebugGuideStepStatus", 1 ) == 1 )
			{
				var guideStepAccess = new UserGuideStepDataAccess();
				var guideStepData = guideStepAccess.GetUserGuideStepData( AppUtilty.UserId );
				if ( guideStepData == null || guideStepData.stepId < CommonConst.USER_GUIDE_STEP_BATTLE )
				{
					isGuideBattle = true;
				}
			}
			return isGuideBattle;
		}

		public static int GetPlayerSkill( UnitDeck unitDeck )
		{
			var mainDeckData = unitDeck.GetCurrentMainDeckData();
			var playerSkill = 0;
			if ( mainDeckData != null )
			{
				playerSkill = mainDeckData.unitMstRecord.rarity;
			}
			return playerSkill;
		}
        #endregion
	}
}
