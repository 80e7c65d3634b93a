/*
 * Hooks the Noah SDK into the app lifecycle through a NoahHandler subclass. If another GameObject
 * named Noah already exists, the new one destroys itself; otherwise it connects on Start and again
 * on resume. Results chain: a Connect EXCEED commits action_id, a Commit EXCEED or NG sends the
 * device UUID as GUID, and the GUID reply is only logged. The remaining public methods forward to
 * the base handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lorroren;
using Lorroren.Common;
using Lorroren.NativeInterfaces;
using NoahUnity;



namespace Ralvizo
{
    public class NoahLauncher : NoahHandler
	{
        /// <summary>
        /// A different object already named Noah makes this one destroy itself and skip base.Awake,
        /// so only the first survives as the handler.
        /// </summary>
        public void Awake()
        {
            var n_duplicate = GameObject.Find("Noah");
            if (n_duplicate != null && n_duplicate != gameObject)
            {
                GameObject.Destroy(gameObject);
            }
            else
            {
                base.Awake();
            }
        }
		
        public void Start()
        {
			// Connect uses the handler's consumer and secret keys; its reply arrives in
			// ConnectCallBack.
			Noah.Instance.Connect(NoahUnity.NoahHandler.consumer_key, NoahUnity.NoahHandler.secret_key, ConnectCallBack);
        }
		
		/// <summary>
		/// A null table is ignored. The result field is parsed as an integer and mapped to a
		/// ResultState; only EXCEED goes further, by committing action_id, while SUCCESS, APP and
		/// other states end here.
		/// </summary>
		private void ConnectCallBack(System.Collections.Hashtable hashTable)
		{
			if (hashTable == null)
			{
				return;
			}

			string result = hashTable["result"].ToString();
            UnityEngine.Debug.Log("NoahPass ConnectCallBack result: " + result);
            switch (NoahUnity.Noah.ConvertResultState(int.Parse(result)))
            {
                case NoahUnity.Noah.ResultState.SUCCESS:
                    break;

                case NoahUnity.Noah.ResultState.APP:
                    break;

                case NoahUnity.Noah.ResultState.EXCEED:
                    Noah.Instance.Commit(NoahUnity.NoahHandler.action_id, CommitCallBack);
                    break;
            }
		}
		
        /// <summary>
        /// EXCEED and NG both register the device UUID as GUID, but only when the UUID is
        /// non-empty; SUCCESS and APP stop here.
        /// </summary>
        private void CommitCallBack(System.Collections.Hashtable hashTable)
		{
			if (hashTable == null)
			{
				return;
			}

			string result = hashTable["result"].ToString();
            UnityEngine.Debug.Log("NoahPass CommitCallBack result: " + result);
            switch (NoahUnity.Noah.ConvertResultState(int.Parse(result)))
            {
                case NoahUnity.Noah.ResultState.SUCCESS:
                    break;

                case NoahUnity.Noah.ResultState.APP:
                    break;

                case NoahUnity.Noah.ResultState.EXCEED:
                    if (!string.IsNullOrEmpty(DaldatraIdentifierManager.UUID))
                    {
                        Noah.Instance.SetGUID(DaldatraIdentifierManager.UUID, GUIDCallBack);
                    }
                    break;

                case NoahUnity.Noah.ResultState.NG:
                    if (!string.IsNullOrEmpty(DaldatraIdentifierManager.UUID))
                    {
                        Noah.Instance.SetGUID(DaldatraIdentifierManager.UUID, GUIDCallBack);
                    }
                    break;
            }
		}
		
		/// <summary>
		/// Last step of the chain: the result is logged with the UUID and every state ends here.
		/// </summary>
		private void GUIDCallBack(System.Collections.Hashtable hashTable)
		{
			if (hashTable == null)
			{
				return;
			}
			
			string result = hashTable["result"].ToString();
            UnityEngine.Debug.LogFormat("NoahPass SendGUID result[{0}]: {1}", DaldatraIdentifierManager.UUID, result);

            switch (NoahUnity.Noah.ConvertResultState(int.Parse(result)))
            {
                case NoahUnity.Noah.ResultState.SUCCESS:
                    break;

                case NoahUnity.Noah.ResultState.APP:
                    break;

                case NoahUnity.Noah.ResultState.EXCEED:
                    break;
            }
		}
		
		/// <summary>
		/// Going to background closes the banner and suspends; returning resumes and connects
		/// again, which reruns the whole callback chain from ConnectCallBack.
		/// </summary>
		public void OnApplicationPause(bool flag)
		{
			if (flag == true)
			{
				Noah.Instance.CloseBanner();
				Noah.Instance.Suspend();
			}
			else
			{
				Noah.Instance.Resume();
				Noah.Instance.Connect(NoahUnity.NoahHandler.consumer_key, NoahUnity.NoahHandler.secret_key, ConnectCallBack);
			}
		}

        /// <summary>
        /// This and the following public methods call the base implementation with the same
        /// argument and add nothing of their own.
        /// </summary>
        public void OnDestroy()
        {
            base.OnDestroy();
        }

        public void On15minutes()
        {
            base.On15minutes();
        }

        public void OnCommit(string arg)
        {
            base.OnCommit(arg);
        }

        public void OnConnect(string arg)
        {
            base.OnConnect(arg);
        }

        public void OnDelete(string arg)
        {
            base.OnDelete(arg);
        }

        public void OnGetPoint(string arg)
        {
            base.OnGetPoint(arg);
        }

        public void OnGUID(string arg)
        {
            base.OnGUID(arg);
        }

        public void OnPurchased(string arg)
        {
            base.OnPurchased(arg);
        }

        public void OnUsedPoint(string arg)
        {
            base.OnUsedPoint(arg);
        }

        public void OnBannerView(string arg)
        {
            base.OnBannerView(arg);
        }

        public void OnReview(string arg)
        {
            base.OnReview(arg);
        }

        public void OnRewardView(string arg)
        {
            base.OnRewardView(arg);
        }

        public void OnOffer(string arg)
        {
            base.OnOffer(arg);
        }

        public void OnShop(string arg)
        {
            base.OnShop(arg);
        }

        public void NoahBannerWallViewControllerDidFnish(string arg)
        {
            base.NoahBannerWallViewControllerDidFnish(arg);
        }

        public void NoahOfferViewControllerDidDisappear(string arg)
        {
            base.NoahOfferViewControllerDidDisappear(arg);
        }
    }
}
