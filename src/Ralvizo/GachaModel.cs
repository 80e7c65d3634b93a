/*
 * Holds one gacha display response together with the textures and 3D models loaded for it.
 * Initialize replaces the response, and the texture and model fields stay null until code such as
 * GachaImageGetResource assigns them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    public class GachaModel
    {
        protected GachaDisplayInfoRes serverGachaData = new GachaDisplayInfoRes();
        public IDictionary<string, Texture2D> BannerTexture;
        public IDictionary<string, Texture2D> ItemIconTexture;
        public IDictionary<string, Texture2D> Unit2DTexture;
        public IDictionary<string, Texture2D> UnitIconTexture;
        public IDictionary<string, Texture2D> OmakeItemIconTexture;
        public List<GameObject> ListUnit3D;

        public GachaDisplayInfoRes ServerGachaData
        {
            get
            {
                return this.serverGachaData;
            }
        }

        public void Initialize(GachaDisplayInfoRes ResData)
        {
            this.serverGachaData = ResData;
        }
    }
}
