/*
 * Animates one material, or the vertex colors of a copied mesh, on this object every frame. Start
 * picks the target from materialType and sourceEdit: a renderer material by index, the trail
 * renderer's material, or a copy of a MeshFilter or SkinnedMeshRenderer mesh. It also stores the
 * starting float and the atlas tile sizes. Update moves texture offset and scale by rate, by curve
 * or by atlas frame. It samples a gradient with clamp, loop or ping-pong timing, and drives one
 * float by rate or curve, using time since OnEnable. Shader property names come from the enum
 * names through ToString, so those names must match the shader. OnDestroy destroys the mesh copy.
 */
using UnityEngine;

namespace SPC{
	/// <summary>
	/// シェーダーパラメーター制御クラス（UV、Color、Paramなどのシェーダー制御クラス）
	/// </summary>
	[AddComponentMenu ("Creative-Tool/Shader/ShaderParamContoroller")]
	public class ShaderParamContoroller : MonoBehaviour {

		#region　変数
		//マテリアルの分別
		public RenderMateriallType materialType;
		/// <summary>
		/// Index into Renderer.materials, which returns per-renderer material instances; an index
		/// past the end throws in Start.
		/// </summary>
		public int materialIndex = 0;

		public ShaderUVLabelType UVLabel;
		public ShaderUVLabelAddType UVLabelAdd;
		public ShaderUVAnimeType UVAnime;
		/// <summary>
		/// Per-second rates used by the non-curve UV mode; they are subtracted each frame.
		/// </summary>
		public Vector2 offset=Vector2.zero;
		public Vector2 scale=Vector2.zero;
		public AnimationCurve offsetXAnimation = new AnimationCurve (new Keyframe(0, 0), new Keyframe(1, 0));
		public AnimationCurve offsetYAnimation = new AnimationCurve (new Keyframe(0, 0), new Keyframe(1, 0));
		public AnimationCurve scaleXAnimation = new AnimationCurve (new Keyframe(0, 1), new Keyframe(1, 1));
		public AnimationCurve scaleYAnimation = new AnimationCurve (new Keyframe(0, 1), new Keyframe(1, 1));

		public ShaderColorLabelType ColorLabel;
		public ShaderParamColorAnimeType colorAnimetype;
		public Gradient gradient = new Gradient ();
		/// <summary>
		/// Length in seconds of one color cycle; the gradient is sampled at colorTime / timeScale,
		/// so 0.5 s into a 2 s cycle samples 0.25.
		/// </summary>
		public float timeScale = 1;
		float startTime=0;
		float totalTime=0;
		float colorTime=0;
		bool isColorTimeReverse=false;

		public ShaderParamLabelType ParamLabel;
		public ShaderParamAddType paramAdd;
		public float addNum;
		public ShaderParamColorAnimeType paramAnimetype;
		public AnimationCurve animationThis=new AnimationCurve();
		/// <summary>
		/// Atlas grid size; Start turns these into a tile size of one over the count.
		/// </summary>
		public int xTile = 1;
		public int yTile = 1;
		/* アニメーションカーブはグラフの右のプロパティで腑Loopを無効にしておくこと */
		public AnimationCurve atlusAnimation = AnimationCurve.Linear (0, 0, 1, 0);
		/// <summary>
		/// Bounds for the animated float, used differently by the clamp, loop and ping-pong modes.
		/// </summary>
		public float addNumMax = 1;
		public float addNumMin = 0;
		Material mat;
		/// <summary>
		/// The starting value of -1 cannot equal a floored frame from a non-negative curve, so the
		/// first atlas frame is always applied; OnEnable resets it.
		/// </summary>
		int nowIndex = -1;
		/// <summary>
		/// Value read from the material in Start, which loop mode jumps back to when the float
		/// leaves its bounds.
		/// </summary>
		float defultParamNum=0;
		private bool isParamTimeReverse=false;
		public bool randomAtlusStart=false;
		public Vector2 _atlusAnimation=Vector2.zero;
		public float _atlusTimeScale=1;
		float xAdd;
		float yAdd;
		/// <summary>
		/// Time offset added to atlas curve time, so several copies can start on different frames.
		/// </summary>
		float atlusRandomTime=0;

		public SourceEditType sourceEdit;
		Mesh mesh;
		SkinnedMeshRenderer skinnedMeshRenderer;
		MeshFilter meshFilter;
		Color[] meshColor;

		#endregion
		#region　関数
		void Start()
		{
			startTime = Time.time;

			if (materialType == RenderMateriallType.Renderer) {
				if (sourceEdit == SourceEditType.Renderer) {
					mat = gameObject.GetComponent<Renderer> ().materials [materialIndex];
				} else if (sourceEdit == SourceEditType.MeshFilter) {

					meshFilter = gameObject.GetComponent<MeshFilter> ();
					// Works on a copy of the shared mesh, so the color writes below do not change
					// the asset itself.
					mesh = Instantiate (meshFilter.sharedMesh);

					mesh.vertices = meshFilter.sharedMesh.vertices;
					mesh.triangles = meshFilter.sharedMesh.triangles;
					mesh.uv = meshFilter.sharedMesh.uv;

					// One color slot per vertex; Update fills every slot with the same gradient
					// color.
					meshColor = new Color[mesh.vertices.Length];

				} else if (sourceEdit == SourceEditType.SkinnedMesh) {

					skinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer> ();
					mesh = Instantiate (skinnedMeshRenderer.sharedMesh);

					mesh.vertices = skinnedMeshRenderer.sharedMesh.vertices;
					mesh.triangles = skinnedMeshRenderer.sharedMesh.triangles;
					mesh.uv = skinnedMeshRenderer.sharedMesh.uv;

					meshColor = new Color[mesh.vertices.Length];

				}

			} else if (materialType == RenderMateriallType.TrailRender) {
				mat = gameObject.GetComponent<TrailRenderer> ().material;
				// Trails always animate the main texture, whatever UVLabel was set to.
				UVLabel = ShaderUVLabelType._MainTex;
			}

			if (ParamLabel != ShaderParamLabelType.None) {
				if(paramAdd==ShaderParamAddType.Normal){
					if(paramAnimetype==ShaderParamColorAnimeType.Loop){
						// Only the loop mode needs the starting value, and it is read once here.
						defultParamNum=mat.GetFloat(ParamLabel.ToString());
					}
				}
			}

			if (UVAnime == ShaderUVAnimeType.Atlus) {
				// For example, xTile 4 and yTile 2 give xAdd 0.25 and yAdd 0.5, so one tile fills
				// the UV range.
				xAdd = 1.0f / xTile;
				yAdd = 1.0f / yTile;
				if(randomAtlusStart){
					// Picks a start point up to the last key's time, which needs the atlas curve
					// to have at least one key.
					atlusRandomTime=Random.Range(0f,atlusAnimation[atlusAnimation.length-1].time);
				}
				mat.SetTextureScale ("_MainTex", new Vector2 (xAdd, yAdd));
			}
		}

		void Update () {
			totalTime = Time.time - startTime;


			// Trails run this block even when UVLabel is None.
			if (UVLabel != ShaderUVLabelType.None || materialType == RenderMateriallType.TrailRender) {
				if (UVAnime == ShaderUVAnimeType.Normal) {
					//カーブをつかわないUV変更
					if (UVLabelAdd == ShaderUVLabelAddType.Normal) {

						// Offset moves opposite to the rate; with offset.x 0.5, the x offset drops
						// by 0.5 every second.
						mat.SetTextureOffset (UVLabel.ToString (), new Vector2 (mat.GetTextureOffset (UVLabel.ToString ()).x - Time.deltaTime * offset.x, mat.GetTextureOffset (UVLabel.ToString ()).y - Time.deltaTime * offset.y));
						// The default scale rate of zero leaves the texture scale unchanged.
						mat.SetTextureScale (UVLabel.ToString (), new Vector2 (mat.GetTextureScale (UVLabel.ToString ()).x - Time.deltaTime * scale.x, mat.GetTextureScale (UVLabel.ToString ()).y - Time.deltaTime * scale.y));

					} else {
						/* カーブを使ったときのUV */
						mat.SetTextureOffset (UVLabel.ToString (), new Vector2 (offsetXAnimation.Evaluate (totalTime), offsetYAnimation.Evaluate (totalTime)));
						mat.SetTextureScale (UVLabel.ToString (), new Vector2 (scaleXAnimation.Evaluate (totalTime), scaleYAnimation.Evaluate (totalTime)));


					}
				} else if (UVAnime == ShaderUVAnimeType.Atlus) {
					//アトラスアニメーション
					//もし時間が前のIndexから変わっていないなら計算自体をしない
					if(nowIndex != (int)Mathf.Floor(atlusAnimation.Evaluate (totalTime+atlusRandomTime))){
						
						// The curve value is floored to a frame index, and the material is touched
						// only when that index changes.
						nowIndex=(int)Mathf.Floor(atlusAnimation.Evaluate (totalTime+atlusRandomTime));

						// Frames count left to right from the top row. With xTile 4, yTile 2 and
						// index 5, the column is 5 % 4 = 1, giving x 0.25, and the row is 5 / 4 =
						// 1 in integer division, giving y (2 - 1 - 1) * 0.5 = 0.
						mat.SetTextureOffset ("_MainTex", new Vector2 ((1 + nowIndex % xTile - 1) * xAdd, (yTile - 1 - Mathf.Floor (nowIndex / xTile)) * yAdd));
					}
				}
			}

			// Mesh sources and trails run the color block even when ColorLabel is None.
			if (ColorLabel != ShaderColorLabelType.None || materialType == RenderMateriallType.TrailRender || sourceEdit != SourceEditType.Renderer) {
				//カラーのアニメーション設定
				switch (colorAnimetype) {
				case ShaderParamColorAnimeType.Clamp:	
					// Clamp stops adding once colorTime passes timeScale, so it can end up to one
					// frame beyond it.
					if(colorTime<=timeScale){
						colorTime += Time.deltaTime;
					}
					break;
				case ShaderParamColorAnimeType.Loop:		
					colorTime += Time.deltaTime;
					// Loop restarts at exactly 0, dropping whatever time ran past timeScale.
					if (colorTime > timeScale) {
						colorTime = 0;
					}
					break;
				case ShaderParamColorAnimeType.PingPong:
					//OBJがアクティブでいる限り有効
					if (isColorTimeReverse) {
						colorTime -= Time.deltaTime;
					} else {
						colorTime += Time.deltaTime;
					}
					// Ping-pong pins colorTime to the bound it crossed and reverses direction.
					if (colorTime > timeScale) {
						isColorTimeReverse=true;
						colorTime =timeScale;
					} else if (colorTime < 0) {
						isColorTimeReverse=false;
						colorTime =0;
					}
					break;
				}

				// Renderer and trail targets take the color as a material property; mesh sources
				// get it written into every vertex color.
				if (materialType == RenderMateriallType.TrailRender || sourceEdit == SourceEditType.Renderer) {
					mat.SetColor (ColorLabel.ToString (), gradient.Evaluate (colorTime / timeScale));
				} else {


					Color col = gradient.Evaluate (colorTime / timeScale);
					int len = meshColor.Length;

					for(int i=0;i<len;i++){
						meshColor [i] = col;
					}
					// The copy is assigned back to the filter or skinned renderer every frame
					// after its colors change.
					mesh.colors =meshColor;

					if (sourceEdit == SourceEditType.MeshFilter) {
						meshFilter.sharedMesh = mesh;
					} else {
						skinnedMeshRenderer.sharedMesh=mesh;
					}
				}


			}

			if (ParamLabel != ShaderParamLabelType.None) {
				if (paramAdd == ShaderParamAddType.Normal) {
					//Floatのアニメーション設定
					switch (paramAnimetype) {
					case ShaderParamColorAnimeType.Clamp:		
						/* 設定の値に到達したら動作を止める */
						if (addNumMin < mat.GetFloat (ParamLabel.ToString ()) && mat.GetFloat (ParamLabel.ToString ()) < addNumMax) {
							// Clamp moves the float only while it is strictly between the bounds,
							// so a value that starts at or outside a bound never moves.
							mat.SetFloat (ParamLabel.ToString (), mat.GetFloat (ParamLabel.ToString ()) + addNum * Time.deltaTime);
						}
						break;
					case ShaderParamColorAnimeType.Loop:		
						// A value outside the bounds is first reset to the value stored in Start,
						// and then the rate is added.
						if ((addNumMin > mat.GetFloat (ParamLabel.ToString ())) || (mat.GetFloat (ParamLabel.ToString ()) > addNumMax)) {
							/* 逆に行き過ぎた場合に無理やり戻す処理 */
							mat.SetFloat (ParamLabel.ToString (),defultParamNum ); 
						}
						mat.SetFloat (ParamLabel.ToString (), mat.GetFloat (ParamLabel.ToString ()) + addNum * Time.deltaTime);
						break;
					case ShaderParamColorAnimeType.PingPong:
						if (isParamTimeReverse) {
							mat.SetFloat (ParamLabel.ToString (), mat.GetFloat (ParamLabel.ToString ()) - addNum * Time.deltaTime);
						} else {
							mat.SetFloat (ParamLabel.ToString (), mat.GetFloat (ParamLabel.ToString ()) + addNum * Time.deltaTime);
						}
						// When the value passes a bound it is pinned to that bound and the
						// direction turns back into the range.
						if (addNumMin > mat.GetFloat (ParamLabel.ToString ())) {
							// Reversal turns the direction back toward the inside of the range.
							isParamTimeReverse = false;
							/* 行き過ぎた場合に値を無理やり変換 */
							mat.SetFloat (ParamLabel.ToString (), addNumMin);
						} else if (mat.GetFloat (ParamLabel.ToString ()) > addNumMax) {
							isParamTimeReverse = true;
							/* 行き過ぎた場合に値を無理やり変換 */
							mat.SetFloat (ParamLabel.ToString (), addNumMax);

						}
						// Curve mode, in the branch below, ignores the bounds and sets the float
						// straight from animationThis at totalTime.
						break;
					}
				} else {
					/* アニメーションカーブ適応 */
					mat.SetFloat (ParamLabel.ToString (), animationThis.Evaluate (totalTime));
				}

			}
		}

		void OnEnable(){
			/* OBJアクティブ化時に値をリセット */
			startTime=Time.time;
			// The ping-pong direction flags are not reset here and keep their values across
			// re-enables.
			totalTime=0;
			colorTime=0;
			nowIndex = -1;
		}

		/* skinnedMesh用処理 */
		void OnDestroy()
		{
			// Renderer and trail targets never make a mesh copy, so there is nothing to destroy.
			if (mesh == null){
				return;
			}

			mesh.Clear();
			Destroy(mesh);
		}
		#endregion
	}
}
