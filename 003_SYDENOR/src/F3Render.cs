using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------------------
/// <summary>
/// Writes the quads of one draw into a Mesh. Between BeginMeshRender and EndMeshRender it collects
/// the quads RenderCustomQuad receives, already transformed and in the order LB, RB, LT, RT; at
/// the end it fills the mesh, one submesh per run of the same texture and material, and gives the
/// renderer fresh material copies, which the caller destroys before its next build. With a clipper
/// pushed, quads outside it are dropped and crossing ones are cut into triangles.
/// </summary>
public class F3Render
{
	public static Color32 color32_white = new Color32(255, 255, 255, 255);
	public static eImageRetainMode s_nDefaultImageRetainMode = eImageRetainMode.kImageRetainMode_RawData;
	public static bool s_bDefaultLazyCreateTextureMode = false;
	public static bool s_bDefaultQuarterSizedTextureMode = false;

	public Material mtrlDefault;
	public Material mtrlAdditive;

	public F3Render()
	{
		mtrlDefault = new Material(Shader.Find("Sprites/Default"));
		mtrlDefault.name = "F3 Alpha Blend";
		mtrlDefault.hideFlags = HideFlags.HideAndDontSave;
		mtrlAdditive = new Material(Shader.Find("Legacy Shaders/Particles/Additive"));
		mtrlAdditive.name = "F3 Additive";
		mtrlAdditive.hideFlags = HideFlags.HideAndDontSave;
	}

	class SubMesh
	{
		public F3Texture texture;
		public Material material;
		public List<int> triangles = new List<int>();
	}

	static Mesh s_Mesh;
	static MeshRenderer s_Renderer;
	static int s_RenderQueue;
	static List<Vector3> s_Vertices = new List<Vector3>();
	static List<Vector2> s_UVs = new List<Vector2>();
	static List<Color32> s_Colors = new List<Color32>();
	static List<SubMesh> s_SubMeshes = new List<SubMesh>();

	static F3ClipperStack s_ClipperStack = new F3ClipperStack();
	static F3List<Vec2> s_ClipTri = new F3List<Vec2>();
	static F3List<Vec2> s_ClipTex = new F3List<Vec2>();

	public static void BeginMeshRender(Mesh mesh, MeshRenderer renderer, int renderQueue)
	{
		s_Mesh = mesh;
		s_Renderer = renderer;
		s_RenderQueue = renderQueue;
		s_Vertices.Clear();
		s_UVs.Clear();
		s_Colors.Clear();
		s_SubMeshes.Clear();
	}

	public static void EndMeshRender()
	{
		if (s_Mesh == null) {
			return;
		}
		s_Mesh.Clear();
		s_Mesh.vertices = s_Vertices.ToArray();
		s_Mesh.uv = s_UVs.ToArray();
		s_Mesh.colors32 = s_Colors.ToArray();
		s_Mesh.subMeshCount = s_SubMeshes.Count;

		Material[] materials = new Material[s_SubMeshes.Count];
		for (int i = 0; i < s_SubMeshes.Count; ++i) {
			s_Mesh.SetTriangles(s_SubMeshes[i].triangles.ToArray(), i);
			materials[i] = new Material(s_SubMeshes[i].material);
			materials[i].hideFlags = HideFlags.HideAndDontSave;
			materials[i].renderQueue = s_RenderQueue;
			if (s_SubMeshes[i].texture != null) {
				s_SubMeshes[i].texture.BindTexture(materials[i]);
			}
		}
		if (s_Renderer != null) {
			s_Renderer.sharedMaterials = materials;
		}

		s_Mesh = null;
		s_Renderer = null;
		s_SubMeshes.Clear();
	}

	/// <summary>
	/// Adds one quad; pos and uv are ordered LB, RB, LT, RT. A null effect is the default one.
	/// </summary>
	public static void RenderCustomQuad(Vec2[] pos, Vec2[] uv, Color32 color, F3Texture texture, F3SheetEffect effect)
	{
		if (s_Mesh == null) {
			return;
		}
		if (effect == null) {
			effect = F3SheetEffect.DEFAULT_EFFECT;
		}
		Material material = effect.GetMaterial();

		F3Clipper2D clipper = s_ClipperStack.GetClipper();
		int clipTest = clipper == null ? 0 : clipper.TestClipPoint4(pos);
		if (clipTest == 1) {
			return;
		}
		if (clipTest == 3) {
			s_ClipTri.Clear();
			s_ClipTex.Clear();
			int count = clipper.ClipStripPoint4(pos, uv, s_ClipTri, s_ClipTex);
			if (count == 0) {
				return;
			}
			List<int> clipped = GetTriangles(texture, material);
			for (int i = 0; i < s_ClipTri.size; i += 3) {
				int first = s_Vertices.Count;
				AddVertex(s_ClipTri[i], s_ClipTex[i], color);
				AddVertex(s_ClipTri[i + 1], s_ClipTex[i + 1], color);
				AddVertex(s_ClipTri[i + 2], s_ClipTex[i + 2], color);
				// Unity's front faces wind clockwise, the reverse of the F3 triangles.
				clipped.Add(first);
				clipped.Add(first + 2);
				clipped.Add(first + 1);
			}
			return;
		}

		List<int> triangles = GetTriangles(texture, material);
		int b = s_Vertices.Count;
		for (int i = 0; i < 4; ++i) {
			AddVertex(pos[i], uv[i], color);
		}
		// LB,RB,LT and LT,RB,RT, wound clockwise.
		triangles.Add(b); triangles.Add(b + 2); triangles.Add(b + 1);
		triangles.Add(b + 2); triangles.Add(b + 3); triangles.Add(b + 1);
	}

	static void AddVertex(Vec2 pos, Vec2 uv, Color32 color)
	{
		s_Vertices.Add(new Vector3(pos.x, pos.y, 0));
		s_UVs.Add(uv);
		s_Colors.Add(color);
	}

	static List<int> GetTriangles(F3Texture texture, Material material)
	{
		int last = s_SubMeshes.Count - 1;
		if (last < 0 || s_SubMeshes[last].texture != texture || s_SubMeshes[last].material != material) {
			SubMesh sub = new SubMesh();
			sub.texture = texture;
			sub.material = material;
			s_SubMeshes.Add(sub);
			last++;
		}
		return s_SubMeshes[last].triangles;
	}

	public static void PushClipper(F3Quad2D clipQuad, Mat3 mat)
	{
		s_ClipperStack.PushClipper(clipQuad, mat);
	}

	public static void PopClipper()
	{
		s_ClipperStack.PopClipper();
	}

	// Quads go straight into the open mesh, so a batch needs no work of its own.
	public static void BeginBatchRender()
	{
	}

	public static void EndBatchRender()
	{
	}

	// The GL path draws nothing: only the mesh path writes output.
	public static void BeginGLRender()
	{
	}

	public static void EndGLRender()
	{
	}
}

//---------------------------------------------------------------------------------
/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
public static class F3Singleton<T> where T : class, new()
{
	static T s_Instance;

	public static T Instance
	{
		get {
			if (s_Instance == null) {
				s_Instance = new T();
			}
			return s_Instance;
		}
	}
}

//---------------------------------------------------------------------------------
public static class F3Tools
{
	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null) {
			UnityEngine.Object.DestroyImmediate(obj);
		}
	}
}
