/*
 * Fetches the images and 3D models a gacha screen needs for one GachaModel and stores them on that
 * model. StartLoadResource clears five completion flags and starts up to five coroutines that run
 * side by side: banners, unit icons, Omake item icons, pick-up stand images and pick-up 3D models.
 * Each coroutine sets its own flag and then calls checkDownloadFinish. Only the call that finds
 * all five flags set reports completion through the stored callback. isDownload limits the
 * component to one request at a time, and apiCount counts model loads still in flight.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GachaImageGetResource : SingletonGameObjectComponent<GachaImageGetResource>, ISingletonGameObjectComponent
    {
        private GachaModel gachaInfoModel;
        private Action<GachaModel> onSuccess;
        /// <summary>
        /// True from StartLoadResource until checkDownloadFinish sees every flag set; while it is
        /// true, further StartLoadResource calls are dropped.
        /// </summary>
        private bool isDownload;
        private bool isBanner;
        private bool isOmake;
        private bool isUnitIcon;
        private bool isUnitStand;
        private bool isUnitModel;
        /// <summary>
        /// Number of pick-up model loads not yet finished; it is set to the pick-up count before
        /// any load starts and drops by one per completed SetUnitModel.
        /// </summary>
        private int apiCount;

        public void StartLoadResource(GachaModel gachaModel, Action<GachaModel> onSuccess)
        {
            // A second request during a running load is ignored: its model and callback are not
            // stored, so that caller is never called back.
            if (this.isDownload)
            {
                return;
            }

            this.gachaInfoModel = gachaModel;
            this.onSuccess = onSuccess;
            this.isDownload = true;
            // All flags are cleared before any coroutine starts, so a finish from an earlier batch
            // cannot count toward this one.
            this.isBanner = false;
            this.isOmake = false;
            this.isUnitIcon = false;
            this.isUnitStand = false;
            this.isUnitModel = false;
            // Only the special section has pick-up models; without it the model flag is set up
            // front, so completion does not wait for a coroutine that never starts.
            if (gachaInfoModel.ServerGachaData.gachaTopSpecialInfo != null)
            {
                StartCoroutine(LoadUnit3DModelPickUp());
            }
            else
            {
                this.isUnitModel = true;
            }

            // Unity runs each coroutine up to its first yield inside StartCoroutine, so
            // LoadUnit2DSync without a special section calls checkDownloadFinish before this
            // method returns; that call returns early because other flags are still false.
            StartCoroutine(LoadUnit2DSync());
            StartCoroutine(LoadBannerSync());
            StartCoroutine(LoadUnitIconSync());
            StartCoroutine(LoadOmakeItemIconSync());
        }

        private IEnumerator LoadBannerSync()
        {
            // Collects one banner path per present section, in the order special, diamond, each
            // ticket entry, then medal, and loads them in one batch.
            var imageFilePaths = new List<string>();
            if (gachaInfoModel.ServerGachaData.gachaTopSpecialInfo != null)
            {
                var strBannerImage = gachaInfoModel.ServerGachaData.gachaTopSpecialInfo.bannerImage;
                imageFilePaths.Add(strBannerImage);
            }

            if (gachaInfoModel.ServerGachaData.gachaTopDiamondInfo != null)
            {
                var strBannerImage = gachaInfoModel.ServerGachaData.gachaTopDiamondInfo.bannerImage;
                imageFilePaths.Add(strBannerImage);
            }

            foreach (var ticketInfo in gachaInfoModel.ServerGachaData.gachaTicketInfo)
            {
                var strBannerImage = ticketInfo.bannerImage;
                imageFilePaths.Add(strBannerImage);
            }

            if (gachaInfoModel.ServerGachaData.gachaMedalInfo != null)
            {
                string strBannerImage = gachaInfoModel.ServerGachaData.gachaMedalInfo.bannerImage;
                imageFilePaths.Add(strBannerImage);
            }

            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                // The textures are taken from the loader inside the using block, before the loader
                // is disposed.
                gachaInfoModel.BannerTexture = loader.DetachContents();
            }

            // The flag is set only after the textures are assigned, so the completion callback
            // always sees them.
            this.isBanner = true;
            this.checkDownloadFinish();
        }

        private IEnumerator LoadUnitIconSync()
        {
            var imageFilePaths = new List<string>();
            foreach (var unit in gachaInfoModel.ServerGachaData.quickReport)
            {
                // Each path is the icon folder, then unitImage, then ".png", and is added only
                // once; for example, three results where two share a unitImage give two paths.
                var strUnitImage = ViewElementEintity.Instance.strUnitIconImagePath + unit.unitImage + ".png";
                if (!imageFilePaths.Contains(strUnitImage))
                {
                    imageFilePaths.Add(strUnitImage);
                }
            }

            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                gachaInfoModel.UnitIconTexture = loader.DetachContents();
            }

            this.isUnitIcon = true;
            this.checkDownloadFinish();
        }

        private IEnumerator LoadOmakeItemIconSync()
        {
            var imageFilePaths = new List<string>();
            // Icons from both the special and diamond sections share one list, so an item that
            // appears in both is loaded once.
            if (gachaInfoModel.ServerGachaData.gachaTopSpecialInfo != null)
            {
                foreach (var omakeSpecial in gachaInfoModel.ServerGachaData.gachaTopSpecialInfo.multipleOmake)
                {
                    var strItemImage = ViewElementEintity.Instance.strItemIconImagePath + omakeSpecial.objectImage + ".png";
                    if (!imageFilePaths.Contains(strItemImage))
                    {
                        imageFilePaths.Add(strItemImage);
                    }
                }
            }

            if (gachaInfoModel.ServerGachaData.gachaTopDiamondInfo != null)
            {
                foreach (MultipleOmakeList omakeDiamond in gachaInfoModel.ServerGachaData.gachaTopDiamondInfo.multipleOmake)
                {
                    var strUnitImage = ViewElementEintity.Instance.strItemIconImagePath + omakeDiamond.objectImage + ".png";
                    if (!imageFilePaths.Contains(strUnitImage))
                    {
                        imageFilePaths.Add(strUnitImage);
                    }
                }
            }

            using (var loader = new TextureLoader(imageFilePaths))
            {
                yield return StartCoroutine(loader);
                gachaInfoModel.OmakeItemIconTexture = loader.DetachContents();
            }

            this.isOmake = true;
            this.checkDownloadFinish();
        }

        private IEnumerator LoadUnit2DSync()
        {
            // Stand images come only from special pick-up units; with no special section the flag
            // is set at once and Unit2DTexture is left unassigned.
            if (gachaInfoModel.ServerGachaData.gachaTopSpecialInfo != null)
            {
                var imageFilePaths = new List<string>();
                foreach (PickUpUnit pickupUnit in gachaInfoModel.ServerGachaData.gachaTopSpecialInfo.pickUpUnits)
                {
                    string strPickUpUnitImage = ViewElementEintity.Instance.strUnitStandImagePath + pickupUnit.pickUpUnitImage + ".png";
                    if (!imageFilePaths.Contains(strPickUpUnitImage))
                    {
                        imageFilePaths.Add(strPickUpUnitImage);
                    }
                }

                using (var loader = new TextureLoader(imageFilePaths))
                {
                    yield return StartCoroutine(loader);
                    gachaInfoModel.Unit2DTexture = loader.DetachContents();
                }

                this.isUnitStand = true;
                this.checkDownloadFinish();
            }
            else
            {
                this.isUnitStand = true;
                this.checkDownloadFinish();
            }
        }

        private IEnumerator LoadUnit3DModelPickUp()
        {
            // With zero pick-up units apiCount is 0, the wait below is skipped and the model flag
            // is set at once.
            apiCount = gachaInfoModel.ServerGachaData.gachaTopSpecialInfo.pickUpUnits.Length;
            gachaInfoModel.ListUnit3D = new List<GameObject>();

            foreach (PickUpUnit pickupUnit in gachaInfoModel.ServerGachaData.gachaTopSpecialInfo.pickUpUnits)
            {
                // Each yield waits only for the bundle download; asset extraction runs as a
                // separate coroutine, so it can overlap the next download.
                yield return StartCoroutine(LoadUnit3DModelSync(pickupUnit.unitUniqueId, gachaInfoModel.ListUnit3D));
            }
            
            // Waits until every SetUnitModel started above has decremented apiCount; for example,
            // three pick-ups start at 3, and the flag is set only after the third decrement
            // reaches 0.
            while (apiCount > 0)
            {
                yield return null;
            }
            this.isUnitModel = true;
            this.checkDownloadFinish();
        }

        private IEnumerator LoadUnit3DModelSync(int intUnitUniqueId, List<GameObject> listUnit3D)
        {
            using (LoadAssetBundleOperation assetBundlerLoader =
                    AssetBundleManager.LoadAssetBundleFromWebAPI(CommonConst.ASSET_BUNDLE_URL_PREFIX,
                        string.Format(CommonConst.ASSETBUNDLE_UNITDESIGN_MODEL_PATH, intUnitUniqueId)))
            {
                yield return StartCoroutine(assetBundlerLoader);
                // This coroutine is not yielded, so this method ends once the bundle is downloaded
                // while the asset load goes on independently.
                StartCoroutine(SetUnitModel(assetBundlerLoader, intUnitUniqueId, listUnit3D));
            }
        }

        private IEnumerator SetUnitModel(LoadAssetBundleOperation assetBundlerLoader, int intUnitUniqueId, List<GameObject> listUnit3D)
        {
            using (AssetLoader assetLoader = assetBundlerLoader.CreateAssetLoader())
            {
                // The asset name is the unit id followed by "_model".
                var request = assetLoader.LoadAssetAsync(intUnitUniqueId + "_model");
                yield return StartCoroutine(request);
                // Models are added in the order their loads finish, which may differ from the
                // pickUpUnits order; a result that is not a GameObject is added as null.
                listUnit3D.Add(request.asset as GameObject);
                AssetBundleManager.UnloadAssetBundle(assetBundlerLoader);
                // The decrement is the last step, after the UnloadAssetBundle call, so the wait in
                // LoadUnit3DModelPickUp ends only after every unload call.
                this.apiCount--;
            }
        }

        private void checkDownloadFinish()
        {
            // Every loader calls this when it finishes; each call except the one that finds all
            // five flags set returns here.
            if (!isUnitIcon || !isUnitStand || !isUnitModel || !isBanner || !isOmake)
            {
                return;
            }

            // isDownload is cleared before the callback runs, so the callback may start a new
            // StartLoadResource.
            this.isDownload = false;
            if (onSuccess != null)
            {
                onSuccess(gachaInfoModel);
            }
        }

        public GameObject GetSingletonParent()
        {
            return LorrorenRootObject.Instance().gameObject;
        }

        public bool IsPersistentSingleton
        {
            get
            {
                return true;
            }
        }
    }
}
