namespace SPC{
	// Kinds and shader property names chosen in the ShaderParamContoroller inspector. A label's
	// name is the shader property it drives; None drives nothing.

	public enum RenderMateriallType {
		Renderer,
		TrailRender,
	}

	public enum SourceEditType {
		Renderer,
		MeshFilter,
		SkinnedMesh,
	}

	public enum ShaderUVLabelType {
		None,
		_MainTex,
	}

	public enum ShaderUVLabelAddType {
		Normal,
		Curve,
	}

	public enum ShaderUVAnimeType {
		Normal,
		Atlus,
	}

	public enum ShaderColorLabelType {
		None,
	}

	public enum ShaderParamLabelType {
		None,
	}

	public enum ShaderParamAddType {
		Normal,
		Curve,
	}

	public enum ShaderParamColorAnimeType {
		Loop,
		Clamp,
		PingPong,
	}
}
