/*
 * Login/register request message whose fields carry LoginInfo identifiers, the app version, a URL
 * parameter and a snapshot of device capabilities from UnityEngine.SystemInfo. The type is tagged
 * with the name "login/register.req" through MsgpackTypemap. CreateDefaultLoginRequest fills every
 * field in one pass, reading SystemInfo afresh on each call.
 */
using Lorroren.Login;
using Lorroren.Http;
using Lorroren.Common;

namespace Lorroren.Login
{
    /** リクエスト 共通情報 */
    [MsgpackTypemap("login/register.req", false)]
    public class LoginRequest : ReqBase, TelvonexReqBase
    {
        /// <summary>
        /// Taken from LoginInfo.Ttid.
        /// </summary>
        public string   ttid                       ;
        /// <summary>
        /// Taken from LoginInfo.InstallId.
        /// </summary>
        public string   iid                        ;
        public string   appVersion                 ;
        /// <summary>
        /// The url argument of CreateDefaultLoginRequest, stored unchanged.
        /// </summary>
        public string   urlParam                   ;
        public string   deviceModel                ;
        public OsType   osType                     ;
        public string   osVersion                  ;
        public int      graphicsDeviceId           ;
        public int      graphicsDeviceVendorId     ;
        public int      processorCount             ;
        public string   processorType              ;
        public int      supportedRenderTargetCount ;
        public bool     supports3DTextures         ;
        public bool     supportsAccelerometer      ;
        public bool     supportsComputeShaders     ;
        public bool     supportsGyroscope          ;
        public bool     supportsImageEffects       ;
        public bool     supportsInstancing         ;
        public bool     supportsLocationService    ;
        public bool     supportsRenderTextures     ;
        public bool     supportsRenderToCubemap    ;
        public bool     supportsShadows            ;
        /// <summary>
        /// Read by reflection; false when SystemInfo has no such property.
        /// </summary>
        public bool     supportsSparseTextures     ;
        /// <summary>
        /// An int, unlike the other supports fields, because SystemInfo.supportsStencil is an int.
        /// </summary>
        public int      supportsStencil            ;
        public bool     supportsVibration          ;

		/** デフォルトの LoginRequest を作成 */
		public static LoginRequest CreateDefaultLoginRequest(string url, string cryptKey, string appVersion)
		{
			// Every call returns a new request; nothing is cached or shared between calls.
			var req = new LoginRequest();
			// telvonexPackage(.Login)
            req.ttid              = LoginInfo.Ttid;
			req.iid               = LoginInfo.InstallId;
			req.urlParam          = url;
			req.appVersion        = appVersion;
			// Login系
			req.deviceModel       = UnityEngine.SystemInfo.deviceModel;
			// Always reported as Android, whatever platform is running.
			req.osType            = OsType.Android;
			// The descriptive operating system string from SystemInfo, not a parsed version
			// number.
			req.osVersion         = UnityEngine.SystemInfo.operatingSystem;
			req.graphicsDeviceId  = UnityEngine.SystemInfo.graphicsDeviceID;
			req.graphicsDeviceVendorId = UnityEngine.SystemInfo.graphicsDeviceVendorID;
			req.processorCount    = UnityEngine.SystemInfo.processorCount;
			req.processorType     = UnityEngine.SystemInfo.processorType;
			req.supportedRenderTargetCount = UnityEngine.SystemInfo.supportedRenderTargetCount;
			req.supports3DTextures         = UnityEngine.SystemInfo.supports3DTextures;
			req.supportsAccelerometer      = UnityEngine.SystemInfo.supportsAccelerometer;
			req.supportsComputeShaders     = UnityEngine.SystemInfo.supportsComputeShaders;
			req.supportsGyroscope          = UnityEngine.SystemInfo.supportsGyroscope;
			req.supportsImageEffects       = UnityEngine.SystemInfo.supportsImageEffects;
			req.supportsInstancing         = UnityEngine.SystemInfo.supportsInstancing;
			req.supportsLocationService    = UnityEngine.SystemInfo.supportsLocationService;
			req.supportsRenderTextures     = UnityEngine.SystemInfo.supportsRenderTextures;
			req.supportsRenderToCubemap    = UnityEngine.SystemInfo.supportsRenderToCubemap;
			req.supportsShadows            = UnityEngine.SystemInfo.supportsShadows;
			// The property is read by reflection instead of directly, so this code compiles even
			// where SystemInfo has no supportsSparseTextures member.
			try {
	            // A new SystemInfo instance is passed as the call's target. For a static property,
	            // reflection ignores the target, so only the property name and GetProperty decide
	            // the lookup.
	            req.supportsSparseTextures = (bool)typeof(UnityEngine.SystemInfo).InvokeMember(
                    "supportsSparseTextures",
                    System.Reflection.BindingFlags.GetProperty, 
                    null,
                    new UnityEngine.SystemInfo(),
                    null);
			} catch (System.MissingMemberException) {
				// A MissingMemberException leaves the flag false. Any other exception thrown by the
				// lookup propagates out of CreateDefaultLoginRequest.
				req.supportsSparseTextures = false;
			}
			//
			req.supportsStencil            = UnityEngine.SystemInfo.supportsStencil;
			// Every field is set before the request is returned; none is left at its default by
			// accident of order.
			req.supportsVibration          = UnityEngine.SystemInfo.supportsVibration;
			//
			return req;
		}
	}

}
