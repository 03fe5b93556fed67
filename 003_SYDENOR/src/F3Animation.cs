/*
 * Plays an animation from an F3Sprite by drawing a single sheet, a scene or a multi-scene. It
 * draws into the object's mesh, or through immediate GL calls when isGLMode is true. The sprite
 * comes from sprAsset or resourceName, and SetClip then resolves clipName to drawingNo and
 * _clipLength according to aniType. While playing, Update advances _deltaTime by playSpeed, fires
 * sound and script events for multi-scenes, and pauses at the end of a non-looping clip.
 * OnWillRenderObject rebuilds the mesh only when isMeshDirty is set, so any change that affects
 * drawing must set that flag. The static query objects and matrices are shared by every instance.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent (typeof(MeshFilter), typeof(MeshRenderer))]
public class F3Animation : MonoBehaviour {
	
	
	/// <summary>
	/// Shared scratch objects passed by ref to the event query loops. Each one is reset before its
	/// loop starts.
	/// </summary>
	private static XQUERYMSCENE_SOUND sndquery = new XQUERYMSCENE_SOUND();
	private static XQUERYMSCENE_SCRIPT scrquery = new XQUERYMSCENE_SCRIPT();
	/// <summary>
	/// Shared scratch matrices that are rebuilt at the start of every CallDraw.
	/// </summary>
	private static Mat3 matTrans = Mat3.IDENTITY;
	private static Mat3 matScale = Mat3.IDENTITY;
	
	public enum AniType {
		None,
		Sheet,
		Scene,
		MultiScene
	};
	
	
	/// <summary>
	/// Queue used whenever renderQType is Default. 3000 is Unity's Transparent queue.
	/// </summary>
	public const int DEFAULT_RENDER_QUEUE = 3000;
	
	
	public enum RenderQueueType {
		Default,
		Explicit
	};
	
	public delegate bool GlobalSoundCallback(F3Animation ani, string soundFile, int volume);
	public delegate void PlayEndCallback(string clipName);
	public delegate void ScriptCallback(XQUERYMSCENE_SCRIPT script);
	public delegate void SoundCallback(string soundFile, int volume);
	
	public TextAsset sprAsset;
	public RenderQueueType renderQType = RenderQueueType.Default;
	
	/// <summary>
	/// Used only when renderQType is Explicit.
	/// </summary>
	[HideInInspector][SerializeField]
	int _renderQueue = DEFAULT_RENDER_QUEUE;



	/// <summary>
	/// Kept separately from the renderer so the values survive before InitComponents finds the
	/// renderer, which then applies them.
	/// </summary>
	[HideInInspector][SerializeField]
	int _sortingLayer = 0;
	[HideInInspector][SerializeField]
	int _sortingOrder = 0;

	public bool autoPlay = true;
	public bool playLoop = true;
	public bool playSound = true;
	
	public float startTime = 0.0f;
	/// <summary>
	/// Multiplies frame time in Update. A negative value runs time backwards and zero holds the
	/// current frame.
	/// </summary>
	public float playSpeed = 1.0f;
	
	/// <summary>
	/// Applied to the draw matrix in CallDraw: the offset is a translation and the scale is
	/// multiplied on when it differs from 1.
	/// </summary>
	public Vector2 nativeOffset = Vector2.zero;
	public Vector2 nativeScale = Vector2.one;
	
	public Color32 color = Color.white;
	
	public AniType aniType = AniType.None;
	[SerializeField]
	string clipName = string.Empty;
	
	[System.NonSerialized]
	[HideInInspector]
	public SoundCallback soundDelegate = null;
	
	[System.NonSerialized]
	[HideInInspector]
	public ScriptCallback scriptDelegate = null;
	
	[System.NonSerialized]
	[HideInInspector]
	public PlayEndCallback playEndDelegate = null;	
	
	/// <summary>
	/// Set only through UpdatePropertyWithBin. InitSprite uses it when sprAsset is null.
	/// </summary>
	protected string resourceName = null;
	/// <summary>
	/// Playback time in seconds. Negative values draw nothing and fire no events.
	/// </summary>
	protected float _deltaTime = 0.0f;
	/// <summary>
	/// -1 means no valid clip is selected.
	/// </summary>
	protected int drawingNo = -1;

	[System.NonSerialized]
	[HideInInspector]
	public bool isPlay = false;
	[System.NonSerialized]
	[HideInInspector]
	public bool isPause = false;
	
	protected bool bInitialized = false;
	
	protected GameObject mGo = null;
	protected Transform mTrans = null;
	protected Mesh mMesh = null;
	protected MeshFilter mMeshFilter = null;
	protected MeshRenderer mRenderer = null;
	private static readonly Material[] emptyMaterials = new Material[0];	
	
	/// <summary>
	/// When true, drawing happens in OnRenderObject through GL, and the mesh path is skipped.
	/// </summary>
	protected bool isGLMode = false;
	
	protected F3Sprite mSpr = null;
	
	/// <summary>
	/// Inclusive track range for events. Events from tracks outside it are skipped, and -1 leaves
	/// that side open.
	/// </summary>
	protected short mDrawingTrackBegin = -1;
	protected short mDrawingTrackEnd = -1;
	
	
	
	/// <summary>
	/// Default mode always reports 3000 whatever _renderQueue holds. Assigning a value switches the
	/// type to Explicit.
	/// </summary>
	public int renderQue
	{
		get { 
			if(renderQType == RenderQueueType.Default)
				return DEFAULT_RENDER_QUEUE;
			return _renderQueue;
		}
		
		set {
			renderQType = RenderQueueType.Explicit;
			_renderQueue = value;
		}
	}


	public int sortingLayerID
	{
		get { return _sortingLayer; }
		// Pushes the value to the renderer only when it differs. Before the renderer is found,
		// only the cached field changes.
		set {
			_sortingLayer = value;
			if(mRenderer != null && mRenderer.sortingLayerID != value)
				mRenderer.sortingLayerID = value;
		}
	}

	public int sortingOrder
	{
		get { return _sortingOrder; }
		set {
			_sortingOrder = value;
			if(mRenderer != null && mRenderer.sortingOrder != value)
				mRenderer.sortingOrder = value;
		}
	}

	// node.spr Reload를 대비해 독립적으로 속성을 갱신하는 함수 제공.
	// 먼저 spr을 로딩하고 UpdatePropertyWithBin을 호출해야 함.
	public void UpdatePropertyWithBin(byte[] data)
	{
		// Empty data, unparseable data or a missing root leaves every property unchanged.
		if (data == null || data.Length == 0) {
			return;
		}
		
		F3BinDocument doc = new F3BinDocument();
		if (!doc.Parse(data, true)) {
			return;
		}
		
		F3BinNode root = doc.GetRoot();
		if (root == null) {
			return;
		}
		
		// PREFAB Inspector에 변수가 표시되지 않는 문제로 하나씩 세팅.
		string prevRes = resourceName;
		// Each property is read from its own named node with its own default value.
		resourceName = F3BinHelper.SubNode(root, "resourceName").GetValueString(null);
		renderQType = (RenderQueueType)F3BinHelper.SubNode(root, "renderQType").GetValueInt32((int)RenderQueueType.Default);
		_renderQueue = F3BinHelper.SubNode(root, "_renderQueue").GetValueInt32(DEFAULT_RENDER_QUEUE);


		_sortingLayer = F3BinHelper.SubNode(root, "_sortingLayer").GetValueInt32(0);
		_sortingOrder = F3BinHelper.SubNode(root, "_sortingOrder").GetValueInt32(0);

		autoPlay = F3BinHelper.SubNode(root, "autoPlay").GetValueBool(true);
		playLoop = F3BinHelper.SubNode(root, "playLoop").GetValueBool(true);
		playSound = F3BinHelper.SubNode(root, "playSound").GetValueBool(true);
		startTime = F3BinHelper.SubNode(root, "startTime").GetValueFloat(0.0f);
		playSpeed = F3BinHelper.SubNode(root, "playSpeed").GetValueFloat(1.0f);
		nativeOffset = (Vector2)F3BinHelper.SubNode(root, "nativeOffset").GetValueVec2(Vector2.zero);
		nativeScale = (Vector2)F3BinHelper.SubNode(root, "nativeScale").GetValueVec2(Vector2.one);
		color = (Color32)F3BinHelper.SubNode(root, "color").GetValueF3ColorB((Color32)Color.white);
		aniType = (AniType)F3BinHelper.SubNode(root, "aniType").GetValueInt32((int)AniType.None);
		clipName = F3BinHelper.SubNode(root, "clipName").GetValueString(null);
		previewInScene = F3BinHelper.SubNode(root, "previewInScene").GetValueBool(true);
		
		// Reloads only at runtime, when sprAsset is set or resourceName changed (the comparison
		// ignores case). ReleaseSprite must run first because InitSprite returns at once while
		// mSpr is non-null.
		if(Application.isPlaying)
		{
			// Runtime에서 Sprite가 연결되어 있고, Sprite가 리로딩 되는 경우에만.
			if(sprAsset != null || string.Compare(prevRes, resourceName, true) != 0)
			{
				ReleaseSprite();	// 메모리 누수때문에 코드 추가함.
				InitSprite();				
			}
		}		
	}
	
	public bool LoadSprite(TextAsset asset)
	{
		// Does not change drawingNo, aniType or clipName, so the previous clip selection is kept
		// for the new sprite.
		ReleaseSprite();
		mSpr = F3Sprite.CreateFromAsset(asset);
		
		isMeshDirty = true;
		
		return ( mSpr != null );
	}
	
	public bool LoadSprite(string resourceName)
	{
		ReleaseSprite();
		mSpr = F3Sprite.CreateFromResource(resourceName);
		
		isMeshDirty = true;
		
		return ( mSpr != null );
	}

	
	
	public void Play()
	{
		// Only scenes and multi-scenes set isPlay, so a sheet never advances in Update.
		if (aniType == AniType.Scene || aniType == AniType.MultiScene)
		{
			isPlay = true;
		}
		isPause = false;
	
		// Resetting mPrevTime too makes the first event window start at startTime rather than at
		// the old time.
		_deltaTime = startTime;
		mPrevTime = _deltaTime;
	}

	public void Pause()
	{
		isPause = true;
	}
	
	public void Resume()
	{
		if (aniType == AniType.Scene || aniType == AniType.MultiScene)
		{
			isPlay = true;
		}
		isPause = false;
	}
	
	public void Stop()
	{
		// Leaves _deltaTime as it is, so the current frame stays drawn.
		isPlay = false;
		isPause = false;
	}

	
	
	public bool isEndOfClip 
	{
		get{
			if(playLoop)
				return false;
			// A looping clip never ends.
			return _deltaTime >= _clipLength; 			
		}
	}
	
	
	public bool isStoped {
		get {return (!isPlay && !isPause);}
	}
	
	public float deltaTime {
		get {return _deltaTime; }
		set {_deltaTime = value; }
	}
	
	/// <summary>
	/// Wraps time into the clip, e.g. for a 2 s clip, 5.5 s gives 1.5 s. It returns 0 when the clip
	/// has no length.
	/// </summary>
	public float deltaTimeRepeat {
		get {
			if(_clipLength <= 0.0f)
				return 0.0f;
			
			if(_deltaTime >= 0.0f && _deltaTime <= _clipLength)
				return deltaTime;
			
			return Mathf.Repeat(_deltaTime, _clipLength); 
		}
	}
	
	// returns true if it is successful
	public bool SetClip(string clipOrSheet, bool bPlay = true)
	{
		// Null or empty input clears the selection.
		if(string.IsNullOrEmpty(clipOrSheet)) {
			drawingNo = -1;
			return false;
		}

		switch(aniType)
		{
			case AniType.Sheet:
				// Sheet names must be integer text: non-numeric text is logged and rejected.
				// clipName is stored after SetSheet because SetSheet empties it.
				int sheetNo = -1;
				try {
					sheetNo = Convert.ToInt32(clipOrSheet);
				}
				catch(Exception ex) {
					UnityEngine.Debug.LogException(ex);
					return false;
				}
				bool bRet = SetSheet(sheetNo);
				clipName = clipOrSheet;
				return bRet;
			case AniType.Scene:
				return SetScene(clipOrSheet, bPlay);
			case AniType.MultiScene:
				return SetMultiScene(clipOrSheet, bPlay);
		}
		
		// With AniType.None no clip can be set.
		return false;
	}
	
	public bool SetClip(int clipOrSheet, bool bPlay = true)
	{
		switch(aniType)
		{
			case AniType.Sheet:
				return SetSheet(clipOrSheet);
			case AniType.Scene:
				return SetScene(clipOrSheet, bPlay);
			case AniType.MultiScene:
				return SetMultiScene(clipOrSheet, bPlay);
		}
		return false;
	}

	public string GetClip()
	{
		return clipName;
	}

	
	void UpdateEventTriggers()
	{
		// Events exist only for multi-scenes. Negative time is clamped to 0 for the window.
		if (aniType == AniType.MultiScene)
		{
			
			float currentTime = _deltaTime;
			if (currentTime < 0.0f)
				currentTime = 0.0f;
			
			// Times are whole milliseconds; the window is [prev, now), e.g. 1.2345 s to 1.25 s
			// queries 1234 to 1250.
			uint prevTime = (uint)(mPrevTime * 1000.0f);
			uint nowTime = (uint)(currentTime * 1000.0f);
			uint deltaTime = (nowTime - prevTime);
			
			
			// Under one whole millisecond, mPrevTime is not moved, so short frames accumulate
			// until the window is at least 1 ms wide.
			if (deltaTime > 0)
			{
				mPrevTime = currentTime;
				
				// mPrevTime has already moved, so this window is consumed without events when
				// there is no sprite or the time is negative.
				if(mSpr == null || _deltaTime < 0)
					return;
				
				F3XSprAni xSprAni = mSpr.GetXSprAni();
				
				if(xSprAni == null)
					return;
				
				bool bLoopFlag = playLoop;
				
				
				//-- SOUND
				
				if(playSound)
				{
					// Sound queries run only when some handler could receive them.
					if(globalSoundDelegate != null || soundDelegate != null)
					{
						sndquery.Reset();
						// Repeats until the query returns false, with sndquery holding each event
						// in turn.
						while (xSprAni.QueryMSceneSound(ref sndquery, drawingNo, prevTime, nowTime, bLoopFlag))
						{
							if(mDrawingTrackBegin >= 0)
							{
								if(sndquery.NowTrack < mDrawingTrackBegin)
									continue;
							}
							
							if(mDrawingTrackEnd >= 0)	
							{
								if(sndquery.NowTrack > mDrawingTrackEnd)
									continue;
							}
							
							bool ret = false;
							
							// A true result from the global callback claims the sound, and the
							// instance's soundDelegate is then skipped.
							if(globalSoundDelegate != null)
								ret = globalSoundDelegate(this, sndquery.SndFile, sndquery.Volume);

							if(!ret)
							{
								if (soundDelegate != null)
								{
									soundDelegate(sndquery.SndFile, sndquery.Volume);
								}
							} 
						}
					}
				}
				//-- SCRIPT
				
				if (scriptDelegate != null)
				{
					// Script events use the same window and the same track filtering as sounds.
					scrquery.Reset();
					while (xSprAni.QueryMSceneScript (ref scrquery, drawingNo, prevTime, nowTime, bLoopFlag))
					{
						if(mDrawingTrackBegin >= 0)
						{
							if(scrquery.NowTrack < mDrawingTrackBegin)
								continue;
						}
						
						if(mDrawingTrackEnd >= 0)	
						{
							if(scrquery.NowTrack > mDrawingTrackEnd)
								continue;
						}
						
						if (scriptDelegate != null)
						{
							scriptDelegate(scrquery);
						}
					}
				}				
			}
		}
	}
	
	public bool SetSheet(int sheetNo)
	{
		// An invalid sheet clears drawingNo but keeps aniType.
		if(!IsValidSheet(sheetNo))
		{
			drawingNo = -1;
			return false;
		}
			
		aniType = AniType.Sheet;
		clipName = string.Empty;
		
		drawingNo = sheetNo;
		
		// Sheets have no length and are stopped, so they draw one static frame.
		_clipLength = 0.0f;
		
		isMeshDirty = true;
		
		Stop();
		
		return true;
	}
	
	public bool SetScene(int sceneNo, bool bPlay = true)
	{
		XSceneData scene = GetScene(sceneNo);
		if(scene == null)
		{
			drawingNo = -1;
			return false;
		}
		
		aniType = AniType.Scene;
		clipName = scene.SceneName;
		drawingNo = sceneNo;
		
		// TotPlayTime is in milliseconds, e.g. 2500 gives a 2.5 s clip. With bPlay false,
		// _deltaTime is left unchanged.
		_clipLength = (float)scene.TotPlayTime / 1000.0f;
		
		isMeshDirty = true;
		
		if(bPlay)
			Play();
		
		return true;
	}
	
	public bool SetMultiScene(int multiSceneNo, bool bPlay = true)
	{
		XMSceneData mscene = GetMultiScene(multiSceneNo);
		if(mscene == null)
		{
			drawingNo = -1;
			return false;
		}
		
		aniType = AniType.MultiScene;
		clipName = mscene.MSceneName;
		drawingNo = multiSceneNo;
		
		// Same conversion as for scenes: milliseconds to seconds.
		_clipLength = (float)mscene.TotPlayTime / 1000.0f;

		isMeshDirty = true;

		if(bPlay)
			Play();
		
		return true;
	}
	
	public bool SetScene(string sceneName, bool bPlay = true)
	{
		if(mSpr == null)
			return false;
		
		F3XSprAni xAni = mSpr.GetXSprAni();
		
		if(xAni == null)	// no scencdata !!
			return false;

		// The name is resolved to a scene number, which then goes to the numeric overload.
		return SetScene(xAni.GetScene(sceneName), bPlay);
	}

	public bool SetMultiScene(string multiSceneName, bool bPlay = true)
	{
		if(mSpr == null)
			return false;
		
		F3XSprAni xAni = mSpr.GetXSprAni();
		
		if(xAni == null)	// no scencdata !!
			return false;

		return SetMultiScene(xAni.GetMScene(multiSceneName), bPlay);
	}
	
	/// <summary>
	/// Clip length in real seconds, e.g. a 2 s clip at speed 0.5 lasts 4 s, and at speed -2 lasts 1
	/// s. Speed zero gives Single.MaxValue, and only a NaN speed reaches the final 0.
	/// </summary>
	public float scaledClipLength
	{
		get {
			if(playSpeed > 0)
				return _clipLength * (1.0f / playSpeed);
			if(playSpeed < 0)
				return _clipLength * (1.0f / -playSpeed);	// 음수로 플레이시 정지시간
			return playSpeed == 0? Single.MaxValue : 0;
		}
	}
	
	
	public float originClipLength{
		get {return _clipLength;}
	}
	
	
	
	/// <summary>
	/// Whole loops completed, e.g. 5.5 s into a 2 s clip gives 2.
	/// </summary>
	public int loopCount 
	{
		get {
			if(_clipLength == 0 || _deltaTime <= 0.0f) 
				return 0;
			
			return (int)(_deltaTime / _clipLength);
		}
	}
	
	/// <summary>
	/// The ratio exceeds 1 once a looping clip has wrapped. The setter converts a ratio back to
	/// seconds.
	/// </summary>
	public float progressRatio
	{
		get {
			if(_clipLength == 0)
				return 0.0f;
			
			return _deltaTime / _clipLength 		; 
		}
		
		set { _deltaTime = _clipLength * value; }
	}
	
	
	

	/// <summary>
	/// These counts are 0 when no sprite or no animation data is loaded.
	/// </summary>
	public int TotalSheet 
	{
		get {
			if(mSpr == null)	return 0;
			
			return mSpr.m_SheetTable.Count;
		}
	}	
	
	public int TotalScene 
	{
		get {
			if(mSpr == null)	return 0;
			
			F3XSprAni xAni = mSpr.GetXSprAni();
			if(xAni == null)	return 0;
			
			return xAni.m_Scene.ppScene.Count;
		}
	}
	
	public int TotalMultiScene 
	{
		get {
			if(mSpr == null)	return 0;
			
			F3XSprAni xAni = mSpr.GetXSprAni();
			
			if(xAni == null)	return 0;
			
			return xAni.m_MultiScene.ppMScene.Count;
		}
	}

	
	/// <summary>
	/// These lookups return null when there is no sprite or no animation data.
	/// </summary>
	public F3Sheet GetSheet(int sheetNo)
	{
		if(mSpr == null)	return null;
		
		return mSpr.GetSheetBySprNo(sheetNo);
	}
	
	public XSceneData GetScene(int sceneNo)
	{
		if(mSpr == null)	return null;
		
		F3XSprAni xSprAni = mSpr.GetXSprAni();
		if(xSprAni == null)	return null;
		
		return xSprAni.GetScenePt(sceneNo);		
	}
	
	public XMSceneData GetMultiScene(int multiSceneNo)
	{
		if(mSpr == null)	return null;
		
		F3XSprAni xAni = mSpr.GetXSprAni();
		if(xAni == null)	return null;
		
		return xAni.GetMScenePt(multiSceneNo);
	}
	
	public XSceneData GetScene(string sceneName)
	{
		if(mSpr == null)	return null;
		
		F3XSprAni xAni = mSpr.GetXSprAni();
		if(xAni == null)	return null;
		
		return xAni.GetScenePt(sceneName);
	}
	
	public XMSceneData GetMultiScene(string multiSceneName)
	{
		if(mSpr == null)	return null;
		
		F3XSprAni xAni = mSpr.GetXSprAni();
		if(xAni == null)	return null;
		
		return xAni.GetMScenePt(multiSceneName);
	}

	
	public bool IsValidSheet(int sheetNo)
	{
		return ( GetSheet(sheetNo) != null);
	}
	
	public bool IsValidScene(int sceneNo)
	{
		return (GetScene(sceneNo) != null);
	}
	
	public bool IsValidMultiScene(int multiSceneNo)
	{
		return (GetMultiScene(multiSceneNo) != null);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		bool changed = false;
		
		// In edit mode without GL nothing advances. Otherwise time advances only while playing and
		// not paused.
		if(!Application.isPlaying && !isGLMode)
		{
		}
		else if (isPlay && !isPause)
		{
			changed = true;	// 런타임 모드에서는 isPlay만 Update한다.
		}
		
		if(changed)
		{
			float scaledDelta = dt * playSpeed;
			
			_deltaTime += scaledDelta;
			isMeshDirty = true;				
			
			// A non-looping clip is clamped to its end before events fire, so the last window
			// stops at the clip end.
			if (!playLoop && _deltaTime >= _clipLength)
				_deltaTime = _clipLength;

			UpdateEventTriggers();
			
			// The isPause check fires playEndDelegate only once. Setting isPause stops further
			// advance but leaves isPlay true.
			if (!playLoop && _deltaTime >= _clipLength && !isPause)
			{
				isPause = true;
				
				if (playEndDelegate != null)
				{
					playEndDelegate(clipName);
				}
			}
		}
	}
	

	
	
	/// <summary>
	/// Returns the previous callback so the caller can restore it. The callback is static and
	/// shared by all instances.
	/// </summary>
	public static GlobalSoundCallback SetGlobalSoundCallback(GlobalSoundCallback callback)
	{
		GlobalSoundCallback prev = globalSoundDelegate;
		globalSoundDelegate = callback;
		return prev;
	}	
	
	static GlobalSoundCallback globalSoundDelegate = null;
	
	void OnWillRenderObject()
	{
		// Builds the mesh lazily, at most once per change, just before rendering.
		if(!isGLMode && isMeshDirty)
		{
			GenerateMesh();
			isMeshDirty = false;
		}		
	}
	
	void OnRenderObject()
	{
		if(isGLMode)
		{
			DrawAnimationGL();
		}
	}
	
	
	protected void InitSprite()
	{	
		// Does nothing while a sprite is loaded. sprAsset takes priority over resourceName.
		if(mSpr != null)	return;
		
		
		if(sprAsset != null)
		{
			mSpr = F3Sprite.CreateFromAsset( sprAsset );
			// At runtime the TextAsset is unloaded once the sprite has been created from it.
			if(Application.isPlaying)
				Resources.UnloadAsset(sprAsset);
			
			if(mSpr == null) {
				UnityEngine.Debug.LogWarning("[F3Animation] Unable to load asset : " + sprAsset.name);
				if(mMesh && mMesh.subMeshCount > 0)
					isMeshDirty = true;
				return;
			}
		}
		else if(!string.IsNullOrEmpty(resourceName))
		{
			mSpr = F3Sprite.CreateFromResource(resourceName);
			if(mSpr == null) {
				UnityEngine.Debug.LogWarning("[F3Animation] Unable to load resource : " + resourceName);
				if(mMesh && mMesh.subMeshCount > 0)
					isMeshDirty = true;
				return;
			}
		}
		
		// F3Sprite Load success here!
		if(mSpr != null)	
		{

			// The clip is selected without playing. Playback starts from OnEnable when autoPlay is
			// set.
			bool bPlay = false;
			if(aniType != AniType.None) {
				if(!SetClip(clipName, bPlay) ) {
					UnityEngine.Debug.LogWarning("[F3Animation] Missing Clip Name '" + clipName + "' of File : " + mSpr.m_FileName);
				}
			}
			
			isMeshDirty = true;
		}
	}
	
	protected void ReleaseSprite()
	{
		// Releases the sprite and drops the reference, so InitSprite will load again.
		if(mSpr != null)
		{
			mSpr.Release();
			mSpr = null;
		}
	}

	
	protected void InitComponents()
	{
		// The components are made non-editable in the Inspector, and the renderer starts with no
		// materials until the first mesh build.
		if(!isGLMode)
		{			
			if(mGo == null)
				mGo = gameObject;
		
			if(mTrans == null)
				mTrans = transform;	
			
			if (mMeshFilter == null)
			{
				mMeshFilter = mGo.GetComponent<MeshFilter>();
				mMeshFilter.hideFlags = HideFlags.NotEditable;
			}

			// mMesh may still be null here. InitMesh assigns it later.
			mMeshFilter.sharedMesh = mMesh;

			if (mRenderer == null)
			{
				mRenderer = mGo.GetComponent<MeshRenderer>();
				mRenderer.hideFlags = HideFlags.NotEditable;
				mRenderer.sharedMaterials = emptyMaterials;

				// Goes through the setters so the cached sorting values reach the renderer.
				sortingLayerID = _sortingLayer;
				sortingOrder = _sortingOrder;
			}
		}
	}
	
	protected void ReleaseComponents()
	{
		// Destroys the mesh and disables the renderer, and clears the dirty flag so no rebuild is
		// attempted.
		ClearMesh();
		
		if(mMeshFilter != null)
			mMeshFilter.sharedMesh = null;
		
		if(mRenderer != null)
			mRenderer.enabled = false;

		isMeshDirty = false;
	}
	
	protected void InitMesh()
	{
		if(!isGLMode)
		{			
			if(mMesh == null)
			{
				mMesh = new Mesh();
				// HideAndDontSave keeps the generated mesh out of saved scenes, so it must be
				// destroyed by hand in ClearMesh.
				mMesh.hideFlags = (HideFlags.NotEditable|HideFlags.HideAndDontSave);
			}
			
			// The mesh is created, but the renderer stays disabled when the components have not
			// been found yet.
			if(mMeshFilter == null || mRenderer == null)
				return;
			
			mMeshFilter.sharedMesh = mMesh;
			mRenderer.enabled = true;
			
			isMeshDirty = true;
		}
	}
	
	protected void GenerateMesh()
	{
		if(mSpr == null)	return;
		
		if(mMesh == null || mMeshFilter == null )
			return;
		
		// Materials from the previous build are destroyed first. isMaterialCreated is set
		// afterwards so the next build destroys the new ones.
		if(isMaterialCreated) {
			ClearMaterials();
		}
		
		// Negative time empties the mesh instead of drawing.
		if(_deltaTime < 0) {
			if(mMesh.subMeshCount > 0)
				mMesh.Clear();
			
                        return;
		}
			
		// Same rule as renderQue: Default always uses 3000.
		int renderQ = _renderQueue;
		if(renderQType == RenderQueueType.Default)
			renderQ = DEFAULT_RENDER_QUEUE;
		
		F3Render.BeginMeshRender(mMesh, mRenderer, renderQ);
		
		CallDraw();
	
		F3Render.EndMeshRender();
		
		mMeshFilter.sharedMesh = mMesh;
		
		isMaterialCreated = true;
	}

	
	
	/// <summary>
	/// Start of the next event window, in seconds.
	/// </summary>
	protected float mPrevTime = 0;
	/// <summary>
	/// Clip length in seconds, 0 for sheets.
	/// </summary>
	protected float _clipLength = 0;
	
	bool isMeshDirty = false;
	bool	isMaterialCreated = false;
	

	void ClearMesh()
	{
		// The mesh is destroyed immediately because it is hidden and not saved with the scene.
		if(mMesh != null)
		{
			mMesh.Clear();
			F3Tools.DestroyImmediate(mMesh);
			mMesh = null;
		}
		
		if(mMeshFilter != null)
			mMeshFilter.sharedMesh = null;
	}
	
	
	void ClearMaterials()
	{
		if(!isMaterialCreated) {
			return;
		}
		
		Renderer renderer = GetComponent<Renderer>();
		
		if(renderer != null)
		{
			Material[] mats = renderer.sharedMaterials;
			
			if(mats != null)
			{
				for(int i=0; i<mats.Length; ++i)
				{
					if(mats[i] != null)
					{
						// The texture is detached before each material is destroyed, so only the
						// material itself is removed.
						mats[i].mainTexture = null;
						F3Tools.DestroyImmediate(mats[i]);
						mats[i] = null;
					}
				}
				
				renderer.sharedMaterials = emptyMaterials;
			}
		}
		
		isMaterialCreated = false;
	}

	
	protected void DrawAnimationGL()
	{
		if(mSpr == null)	return;
		
		// The object's transform is multiplied onto the GL matrix so drawing happens in object
		// space. Push and Pop keep the matrix stack balanced.
		GL.PushMatrix();
		GL.MultMatrix (transform.localToWorldMatrix); // Set to object space
		
		F3Render.BeginGLRender();
		
		CallDraw();
		
		F3Render.EndGLRender();
		
		GL.PopMatrix();
	}
	

	
	protected void CallDraw()
	{
		if(mSpr == null || _deltaTime < 0)
			return;
		
		// Converts to whole milliseconds, e.g. 1.2345 s gives 1234.
		uint nowTime = (uint)(_deltaTime * 1000.0f);
		
		
		
		matTrans.MakeTranslate(nativeOffset.x, nativeOffset.y);
		
		// The scale is multiplied on the left of the translation only when it is not 1.
		if(nativeScale.x != 1.0f || nativeScale.y != 1.0f)
		{
			matScale.MakeScale(nativeScale.x, nativeScale.y);
			matTrans = matScale * matTrans;
		}
		
		switch(aniType)
		{
			case AniType.Sheet:	
			{					
				F3Sheet sheet = mSpr.GetSheetBySprNo(drawingNo);
				if(sheet == null)	return;
				
				// A sheet's own offsetPoint is applied after the native offset and scale.
				Mat3 off = new Mat3();
				off.MakeTranslate(sheet.m_SheetInfo.offsetPoint);
				matTrans *= off;
				
				sheet.RenderSheet(matTrans, color, null);
			}
			break;
				
			
			case AniType.Scene:
			{
				F3XSprAni xSprAni = mSpr.GetXSprAni();
				
				if(xSprAni == null)
					return;				
				
				xSprAni.DrawScene(matTrans, drawingNo, nowTime, playLoop, color, null);
			}
			break;

			case AniType.MultiScene:
			{
				F3XSprAni xSprAni = mSpr.GetXSprAni();
				
				if(xSprAni == null)
					return;
				
				xSprAni.DrawMultiScene(matTrans, drawingNo, nowTime, playLoop, color, null);
			}
			break;
		}
	}
	
	
	string GetCurrentClipName()
	{
		// Returns the name the current drawingNo resolves to, or null when none does.
		switch(aniType)
		{
			case AniType.Sheet:
			{
				return drawingNo >= 0?  Convert.ToString(drawingNo): null;
			}
			case AniType.Scene:
			{
				XSceneData sceneData = GetScene(drawingNo);
				return (sceneData!=null) ? sceneData.SceneName : null ;	
			}
			case AniType.MultiScene:
			{
				XMSceneData multiSceneData = GetMultiScene(drawingNo);
				return (multiSceneData!=null) ? multiSceneData.MSceneName : null ;	
			}
		}
		
		return null;
	}
	
	void UpdateClipChanged()
	{
		string backupClipName = GetCurrentClipName();
		
		// The comparison is case-sensitive. The stored clipName is re-applied without playing when
		// it no longer matches the current drawing.
		if(string.Compare(backupClipName, clipName) != 0)
		{
			SetClip(clipName, false);
		}
	}	
	
	void Awake()	
	{	// Called when the script instance is being loaded.
		// At runtime the sprite is loaded here, before Start.
		if(Application.isPlaying)
		{
			// 런타임 모드에서는 멤버변수 초기화가 Awake에서 일어난다.
			InitSprite();
		}
	}
	
	
	void Start()	
	{	// Called the first time "Update" is called.
		
		// Unity calls OnEnable before Start, while bInitialized is still false, so autoPlay was
		// skipped. The first Start runs OnEnable again after Initialize.
		bool bCallEnableAfterInit = !bInitialized;
		
		Initialize();	
		
		if(bCallEnableAfterInit) // 에디터 모드에서 Scene -> 뷰 안에 F3Animation이 있는 상태에서 new Scene을 하면 문제가..
			OnEnable();
	}
	
	void Initialize()
	{
		mGo = gameObject;
		mTrans = transform;

		InitComponents();

		bInitialized = true;
		
		
		// In edit mode the sprite loads only when previewInScene is set. OnWillRenderObject is
		// called directly so the first mesh is built at once.
		if( Application.isPlaying || previewInScene)
		{
			if(sprAsset != null || !string.IsNullOrEmpty(resourceName))
			{
				InitSprite();
				InitMesh();
				OnWillRenderObject();
			}
		}
	}

	/// <summary>
	/// Lets the editor load and draw the sprite outside play mode.
	/// </summary>
	public bool previewInScene = true;

	void OnEnable()
	{
		// Later enables at runtime restart the clip from startTime when autoPlay is set.
		if(!bInitialized)	return;
		
		if(Application.isPlaying)
		{
			if(autoPlay)
				Play();
		}
	}
	
	void OnDisable()
	{
	}
	
	void OnDestroy()
	{
		// Frees the sprite, the hidden mesh and the generated materials, and at runtime drops the
		// sprAsset reference.
		ReleaseSprite();
		
		ClearMesh();
		
		ClearMaterials();
		
		if(Application.isPlaying)
		{
			sprAsset = null;
		}		
	}
}
