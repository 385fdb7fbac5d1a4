/*
 * Loads a sprite-sheet atlas description from JSON (via MiniJSON) into per-frame rectangles, then
 * shows one frame on a four-vertex mesh by rewriting its UVs and, for trimmed frames, shifting its
 * vertices. SpriteSheet does all parsing in its constructor: a "frames" map keyed by frame label,
 * plus an optional "meta" block whose image, format, size and scale replace built-in defaults.
 * SpriteComponent owns the mesh: Init captures the original four vertex positions, loads or builds
 * the SpriteSheet, then CreateSprite assigns the texture and displays the current frame.
 * ChangeFrame, UnsafeChangeFrame and Mirrored all go through ModifyUvs, which needs the vertices
 * captured by Init and the atlas size from the sheet. When no sheet can be loaded, a standalone
 * texture named after the frame is used with full-texture UVs.
 */
using UnityEngine;
using System.Collections.Generic;
using P8Core.P8Log;


/// <summary>
/// One entry of the "frames" map; ModifyUvs reads frame as the rectangle inside the atlas in
/// pixels, spriteSourceSize.x/y as where that rectangle sits inside the untrimmed image, and
/// sourceSize as the untrimmed image size.
/// </summary>
public class SpriteFrameInfo
{
	public SpriteFrameInfo(SpriteDim a_frame, bool a_rotated, bool a_trimmed, SpriteDim a_spriteSourceSize, SpriteSize a_sourceSize)
	{
		frame = a_frame;
		rotated = a_rotated;
		trimmed = a_trimmed;
		spriteSourceSize = a_spriteSourceSize;
		sourceSize = a_sourceSize;
	}
	
	public SpriteDim frame { get; set; }
	public bool rotated { get; set; }
	public bool trimmed { get; set; }
	public SpriteDim spriteSourceSize { get; set; }
	public SpriteSize sourceSize { get; set; }
}

public class SpriteDim
{
	public float x { get; set; }
	public float y { get; set; }
	public float w { get; set; }
	public float h { get; set; }
}

public class SpriteSize
{
	public float w { get; set; }
	public float h { get; set; }
}

/// <summary>
/// Sheet-wide metadata; ParseSpriteSheet fills it with defaults first and overwrites them from
/// "meta" when present.
/// </summary>
public class SpriteInfo
{
	public string image;
	public string format;
	public float scale;
	public SpriteSize size = new SpriteSize();
}

public class SpriteSheet
{
	/// <summary>
	/// JSON keys read by ParseSpriteSheet; the frame rectangles use the literal keys x, y, w and h.
	/// </summary>
	protected const string FRAMES = "frames";
	protected const string META = "meta";
	protected const string IMAGE = "image";
	protected const string FORMAT = "format";
	protected const string SIZE = "size";
	protected const string SCALE = "scale";
	
	protected const string FRAME = "frame";
	protected const string ROTATED = "rotated";
	protected const string TRIMMED = "trimmed";
	protected const string SPRITE_SOURCE_SIZE = "spriteSourceSize";
	protected const string SOURCE_SIZE = "sourceSize";
	
	protected TextAsset m_spriteSheetFileName;
	protected Rect m_rectangle;	
	/// <summary>
	/// Keyed by the frame label exactly as written in the JSON; GetFrame, UnsafeGetFrame and
	/// HaveFrameInSpritesheet all look up here.
	/// </summary>
	protected Dictionary<string, SpriteFrameInfo> m_frameInfoList = new Dictionary<string, SpriteFrameInfo>();
	protected SpriteInfo m_info = new SpriteInfo();
	
	public SpriteSheet(string fileName)
	{
		// Resources.Load takes a path relative to a Resources folder without extension; a missing
		// asset makes the constructor throw instead of leaving an empty sheet.
		m_spriteSheetFileName =(TextAsset) Resources.Load(fileName, typeof(TextAsset));
		if (m_spriteSheetFileName == null)
		{
			throw new System.Exception("ERROR on SpriteSheet Ctror: the JSON " + fileName + " is not found");
		}
		ParseSpriteSheet();
    }
	
	public SpriteSheet(TextAsset fileName)
	{
        if (fileName == null)
        {
			throw new System.Exception("ERROR on SpriteSheet Ctror: the JSON fileName is null");
		}
		m_spriteSheetFileName = fileName;
		
		ParseSpriteSheet();
	}
	
	public SpriteInfo GetSpriteInfo()
	{
		return m_info;
	}
	
	protected void ParseSpriteSheet()
	{
		var jsonString = m_spriteSheetFileName.text;
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		
		// No try wraps this part, so text that is not a JSON object or has no "frames" key makes
		// the constructor throw.
		var frames = dict[FRAMES] as Dictionary<string, object>;
		
		foreach(var item in frames)
		{
			// Each frame is parsed in its own try, so a malformed entry is logged and skipped
			// while the rest still load; later lookups of that label return null or throw.
			try
			{
				var keyFrame = item.Value as Dictionary<string, object>;
				var keyFrameFrame = keyFrame[FRAME] as Dictionary<string, object>;
				
				SpriteDim frame = new SpriteDim();
				// Numbers pass through a string before Convert.ToDecimal so integer and floating
				// JSON values convert alike; a missing key throws and drops the whole frame.
				frame.x = (float)System.Convert.ToDecimal("" + keyFrameFrame["x"]);
				frame.y = (float)System.Convert.ToDecimal("" + keyFrameFrame["y"]);
				frame.w = (float)System.Convert.ToDecimal("" + keyFrameFrame["w"]);
				frame.h = (float)System.Convert.ToDecimal("" + keyFrameFrame["h"]);
				
				// Convert.ToBoolean accepts "True"/"False" in any case, which is what a boxed bool
				// becomes when concatenated to a string.
				bool rotated = System.Convert.ToBoolean("" + keyFrame[ROTATED]);
				bool trimmed = System.Convert.ToBoolean("" + keyFrame[TRIMMED]);
				
				var keyFrameSpriteSourceSize = keyFrame[SPRITE_SOURCE_SIZE] as Dictionary<string, object>;
				SpriteDim spriteSourceSize = new SpriteDim();
				spriteSourceSize.x = (float)System.Convert.ToDecimal("" + keyFrameSpriteSourceSize["x"]);
				spriteSourceSize.y = (float)System.Convert.ToDecimal("" + keyFrameSpriteSourceSize["y"]);
				spriteSourceSize.w = (float)System.Convert.ToDecimal("" + keyFrameSpriteSourceSize["w"]);
				spriteSourceSize.h = (float)System.Convert.ToDecimal("" + keyFrameSpriteSourceSize["h"]);
				
				var keyFrameSourceSize = keyFrame[SOURCE_SIZE] as Dictionary<string, object>;
				SpriteSize sourceSize = new SpriteSize();
				sourceSize.w = (float)System.Convert.ToDecimal("" + keyFrameSourceSize["w"]);
				sourceSize.h = (float)System.Convert.ToDecimal("" + keyFrameSourceSize["h"]);
				
				m_frameInfoList.Add(item.Key, new SpriteFrameInfo(frame, rotated, trimmed, spriteSourceSize, sourceSize));
			}
			catch (System.Exception ex)
			{
				if(LogServer.Enable)
				{
	                LogServer.SINGLETON.Log(this, string.Format( "EX {0} ", ex));
				}
			}
		}
		
		try
		{
			// Default image name is the asset name up to its first dot plus ".png", e.g.
			// "hero.sheet" becomes "hero.png"; meta.image overrides it below.
			m_info.image = m_spriteSheetFileName.name.Split(new char[]{'.'})[0]+".png";
		}
		catch (System.Exception ex)
		{
			if(LogServer.Enable)
			{
                LogServer.SINGLETON.Log(this, string.Format( "EX {0} ", ex));
			}
		}
		
		//Default Values
		m_info.format = "RGBA8888";
		// These defaults hold when meta or its fields are absent; the 512 size matters because
		// ModifyUvs divides pixel coordinates by it.
		m_info.scale = 1.0f;
		m_info.size.h = m_info.size.w = 512.0f;
		
		if(dict.ContainsKey(META))
		{
			var meta = dict[META] as Dictionary<string, object>;
			
			if(meta.ContainsKey(IMAGE))
				m_info.image = "" + meta[IMAGE];
			
			if(meta.ContainsKey(FORMAT))
				m_info.format = "" + meta[FORMAT];
			
            // Size gets its own try so a missing or malformed size keeps the 512 defaults while
            // image, format and scale still apply.
            try
            {
			    var size = meta[SIZE] as Dictionary<string, object>;
			
			    m_info.size.h = (float)System.Convert.ToDecimal("" + size["h"]);
			    m_info.size.w = (float)System.Convert.ToDecimal("" + size["w"]);
            }
            catch (System.Exception ex)
            {
				if(LogServer.Enable)
				{
                	LogServer.SINGLETON.Log(this, string.Format( "EX {0} ", ex));
				}
            }


			if(meta.ContainsKey(SCALE))
				m_info.scale = (float)System.Convert.ToDecimal("" + meta[SCALE]);
		}
		else
		{
			if(LogServer.Enable)
			{
				LogServer.SINGLETON.Log(this, string.Format( "Does not contain meta " ));
			}
		}
	
    }


    public bool HaveFrameInSpritesheet(string spriteLabel)
    {
        return m_frameInfoList.ContainsKey(spriteLabel);

    }

    /// <summary>
    /// Returns null without logging for a null or empty label, and logs an error and returns null
    /// for an unknown one; ModifyUvs ignores null, so the mesh keeps showing the previous frame.
    /// </summary>
    public SpriteFrameInfo GetFrame(string spriteLabel)
    {
        if (string.IsNullOrEmpty(spriteLabel))
        {
            return null;
        }

        SpriteFrameInfo sfi = null;

        if (m_frameInfoList.ContainsKey(spriteLabel))
        {
            sfi = m_frameInfoList[spriteLabel];
        }
        else
        {
            Debug.LogError("No existe el Frame " + spriteLabel);
        }
        return sfi;
    }

	/// <summary>
	/// No existence check: an unknown label throws KeyNotFoundException, so callers must only pass
	/// labels already known to exist.
	/// </summary>
	public SpriteFrameInfo UnsafeGetFrame(string spriteLabel)
	{
		return m_frameInfoList[spriteLabel];
	}
    
    /// <summary>
    /// Builds a new array on each call in the dictionary's enumeration order, which Dictionary does
    /// not promise to match the JSON order; CreateSprite takes element 0 as the default frame.
    /// </summary>
    public string[] FrameNames
    {
        get 
        {
            string[] frame_name_array = new string[m_frameInfoList.Count];
            int i = 0;
            foreach (KeyValuePair<string, SpriteFrameInfo> pair in m_frameInfoList)
            {
                frame_name_array[i++] = pair.Key;
            }
            return frame_name_array;
        }
    }

    /// <summary>
    /// Same enumeration as FrameNames, so index i of both arrays refers to the same frame.
    /// </summary>
    public SpriteFrameInfo[] FrameInfos
    {
        get
        {
            SpriteFrameInfo[] frame_real_array = new SpriteFrameInfo[m_frameInfoList.Count];
            int i = 0;
            foreach (KeyValuePair<string, SpriteFrameInfo> pair in m_frameInfoList)
            {
                frame_real_array[i++] = pair.Value;
            }
            return frame_real_array;
        }
    }  

    public Vector2 GetSize()
    {
        return new Vector2(m_info.size.w, m_info.size.h);
    }

    /// <summary>
    /// Fills the caller's vector with width in x and height in y; ModifyUvs reuses its m_size field
    /// this way.
    /// </summary>
    public void GetSize(ref Vector2 result)
    {
        result.x = m_info.size.w;
        result.y = m_info.size.h;
    }

}


/// <summary>
/// Requires a MeshFilter whose mesh has at least four vertices and UVs, and a MeshRenderer; GetSize
/// also needs a Collider.
/// </summary>
public class SpriteComponent : MonoBehaviour
{
    /// <summary>
    /// Chooses which mesh vertex index receives which corner of the frame rectangle in ModifyUvs,
    /// so it must match the vertex order of the mesh in use.
    /// </summary>
    public enum TExportingMode
    {
        QUAD_MODE,

        MAX_2011_ANIM_TRANSFORM_MODE,

        NON_SQUAR_MODE,
        OTHER_MODE
    };

    public string m_folderSpriteSheet;
    public string m_folderSprites;
    /// <summary>
    /// An assigned TextAsset is used directly; only when it is null does Init load the JSON by
    /// m_spriteSheetInfoName from m_folderSpriteSheet.
    /// </summary>
    public TextAsset m_spriteSheetInfo;
    public string m_spriteSheetInfoName;
    public string m_currentFrame;
    public bool m_mirrored = false;
    public TExportingMode _exportMode = TExportingMode.QUAD_MODE;
    

	private SpriteSheet m_spriteSheet = null;

	protected SpriteSheet SpriteSheet { get { return m_spriteSheet;}}

	protected MeshFilter m_mesh;
	protected MeshRenderer m_meshRender;
	protected Vector2[] m_uvs;
	protected Vector3 m_initialLocalPosition;


    /// <summary>
    /// Scratch values rewritten on each ModifyUvs call.
    /// </summary>
    private Vector2 m_min;
    private Vector2 m_pixelDims;
    private Vector2 m_RealDimension;
    private Vector2 m_InitialPoint;
    private Vector2 m_size;


	/// <summary>
	/// Original vertex positions captured in Init; trimming offsets are always added to these, so
	/// repeated frame changes never accumulate shifts.
	/// </summary>
	protected Vector3[] m_vectorCopy = new Vector3[4];
	protected Vector3[] m_vectorOffset = new Vector3[4];

    private Vector3[] m_newVercorPosition = new Vector3[4];
    /// <summary>
    /// Assigning the same label does nothing; a new label goes through ChangeFrame with the current
    /// mirror flag.
    /// </summary>
    public string CurrentFrame
    {
        get { return m_currentFrame; }
        set
        {
            if (m_currentFrame != value)
            {
                ChangeFrame(value, m_mirrored);
            }
        }
    } 

    /// <summary>
    /// Returns the collider's footprint on the XZ plane, not the sprite rectangle.
    /// </summary>
    public Vector2 GetSize()
    {
        return new Vector2(GetComponent<Collider>().bounds.size.x, GetComponent<Collider>().bounds.size.z);
    }

    /// <summary>
    /// Configuration of this object.
    /// </summary>
    /// <param name="icon">The frame to display first.</param>
    /// <param name="source">The name of source where is the file.</param>
    /// <param name="folderSprite">Folder sprite.</param>
    public void Configure(string icon, string source, string folderSpritesheet, string folderSprite, bool mirrored)
    {
        // Clearing m_spriteSheetInfo forces Init to reload the JSON by name, and refresh=true also
        // reloads the atlas texture.
        m_mirrored = mirrored;
        m_folderSpriteSheet = folderSpritesheet;
        m_folderSprites = folderSprite;
        m_spriteSheetInfoName = source;
        m_spriteSheetInfo = null;
        m_currentFrame = icon;
        Init(true);
    }

    /// <summary>
    /// Init sets m_spriteSheet back to null, so a sheet set here is replaced on the next Init or
    /// Configure; neither texture nor UVs are refreshed here.
    /// </summary>
    public void SetSpriteSheet(string resource)
    {
        m_spriteSheet = new SpriteSheet(resource);
    }

    protected void Init(bool refresh = false)
    {
        m_initialLocalPosition = transform.localPosition;

        m_mesh = GetComponent<MeshFilter>();

        for (int i = 0; i < 4; i++)
        {
            // MeshFilter.mesh gives this object its own mesh instance, so later UV and vertex
            // edits do not touch the shared asset.
            m_vectorCopy[i] = m_mesh.mesh.vertices[i];
        }

        m_meshRender = GetComponent<MeshRenderer>();


        // Sized to the mesh's UV count, but only indices 0 to 3 are ever written.
        int numVertExport = m_mesh.mesh.uv.Length;
        m_uvs = new Vector2[numVertExport];

        m_spriteSheet = null;

        if (m_spriteSheetInfo == null)
        {
			if (LogServer.Enable)
				LogServer.SINGLETON.Log(this, string.Format("YOU SHOULD NOT BE HERE!!!!! : {0} ", this.gameObject.name));
            if (m_spriteSheetInfoName != string.Empty)
            {
				if (LogServer.Enable)
					LogServer.SINGLETON.Log("Sprite Component loading " + m_folderSpriteSheet + "/" + UTILS.ResourceName(m_spriteSheetInfoName));
                m_spriteSheetInfo = Resources.Load(m_folderSpriteSheet + "/" + UTILS.ResourceName(m_spriteSheetInfoName), typeof(TextAsset)) as TextAsset;
                if (m_spriteSheetInfo == null)
                    if (LogServer.Enable)
                        LogServer.SINGLETON.Log(this, "The TextAsset " + m_folderSpriteSheet + "/" + UTILS.ResourceName(m_spriteSheetInfoName) + " don't have been loaded");
            }
        }
        // A failed load leaves the sheet null, so CreateSprite falls back to a standalone texture;
        // malformed JSON makes the SpriteSheet constructor throw out of Init.
        if (m_spriteSheet == null && m_spriteSheetInfo != null)
        {
            m_spriteSheet = new SpriteSheet(m_spriteSheetInfo);
        }

        CreateSprite(refresh);
    }

    void Awake()
	{
        // No refresh here, so the material keeps whatever texture it already has and only the UVs
        // and vertices are set.
        Init();
	}

	void OnDestroy()
	{

	}

    protected void CreateSprite(bool refresh)
    {
        if (m_spriteSheet != null)
        {
            if (refresh)
            {
                // The atlas texture is looked up in the same folder as the JSON, under the image
                // name from meta or the one derived from the asset name.
                Texture2D tex = Resources.Load(m_folderSpriteSheet + "/" +  UTILS.ResourceName(m_spriteSheet.GetSpriteInfo().image), typeof(Texture2D)) as Texture2D;
                m_meshRender.material.mainTexture = tex;
            }

            if (string.IsNullOrEmpty(m_currentFrame))
            {
                // With no frame chosen the first label from FrameNames is shown; a sheet with no
                // frames throws here.
                m_currentFrame = m_spriteSheet.FrameNames[0];
            }
			
			SpriteFrameInfo firstInfo = m_spriteSheet.GetFrame(m_currentFrame);
            ModifyUvs(firstInfo);
        }
        else
        {
            //Can't find the spriteSheet
            if (m_currentFrame != string.Empty)
            {
                // Without a sheet the frame label names a texture in m_folderSprites, shown whole
                // with the default UVs.
                Texture2D tex = Resources.Load(m_folderSprites + "/" + UTILS.ResourceName(m_currentFrame), typeof(Texture2D)) as Texture2D;           
                m_meshRender.material.mainTexture = tex;
                ResetUvs();
            }
        }
    }


    public void mSetInitialParameters(string parameter)
    {
        BlackBoard parameters = GameEditor.ProcessParameters(parameter);

        if (parameters.ExistParameter("frame"))
        {
            string frame = parameters.GetParameter<string>("frame");
            // Mirroring is reset to false when the frame comes from parameters.
            ChangeFrame(frame, false);
        }
    }

    public bool HaveFrame(string frame)
    {
        // The current frame counts as present even without a sheet, which covers the
        // standalone-texture case.
        if (frame == m_currentFrame)
        {
            return true;
        }
        else if (m_spriteSheet!=null)
        {
            return m_spriteSheet.HaveFrameInSpritesheet(frame);
        }
        return false;
    }

    public void Mirrored(bool mirrored)
    {
        m_mirrored = mirrored;
		// Needs a loaded sheet; with none, m_spriteSheet is null here and the call throws.
		SpriteFrameInfo frameInfo = m_spriteSheet.GetFrame(m_currentFrame);
        ModifyUvs(frameInfo);
    }

    public void ChangeFrame(string frame, bool mirrored = false)
    {
        if (m_spriteSheet == null)
        {
            // A lazy Init retries loading when the sheet is missing.
            Init();
        }

        if (m_spriteSheet != null)
        {
            m_mirrored = mirrored;
            SpriteFrameInfo frameInfo = m_spriteSheet.GetFrame(frame);
            
            ModifyUvs(frameInfo);

            // The label is stored even when GetFrame found nothing, so CurrentFrame can name a
            // frame that is not displayed.
            m_currentFrame = frame;
        }
        else
        {
            Debug.Log("Can not change to frame " + frame + " cos m_spriteSheet is NULL");
        }
    }

    /// <summary>
    /// CALL ONLY AFTER EXIST Ok
    /// EXISTED frame
    /// </summary>
    /// <param name="frame"></param>
    /// <param name="mirrored"></param>
    public void UnsafeChangeFrame(string frame, bool mirrored = false)
    {
            // Skips the null and existence checks of ChangeFrame; an unknown label throws before
            // m_currentFrame changes.
            m_mirrored = mirrored;
			SpriteFrameInfo frameInfo = m_spriteSheet.UnsafeGetFrame(frame);
        
            ModifyUvs(frameInfo);

        m_currentFrame = frame;

    }
	
    /// <summary>
    /// Full-texture UVs in QUAD_MODE corner order: 0 bottom-left, 1 top-right, 2 bottom-right, 3
    /// top-left.
    /// </summary>
    private void ResetUvs()
    {
        m_uvs[0].x = 0;
        m_uvs[0].y = 0;
        
        m_uvs[1].x = 1;
        m_uvs[1].y = 1;
        
        m_uvs[2].x = 1;
        m_uvs[2].y = 0;
        
        m_uvs[3].x = 0;
        m_uvs[3].y = 1;
		
        m_mesh.mesh.uv = m_uvs;
    }

    private void ModifyUvs(SpriteFrameInfo frameInfo)
    {
		if(frameInfo == null)
			return;

        m_spriteSheet.GetSize(ref m_size);
        //Normalized min offset
        m_min.x = frameInfo.frame.x / m_size.x;
        // JSON y counts from the atlas top while UV v counts from the bottom, hence the flip; e.g.
        // a 512 atlas with frame x=64, y=128 gives m_min = (0.125, 0.75).
        m_min.y = 1.0f - (frameInfo.frame.y / m_size.y);
        
        //Normalized dimentions
        m_pixelDims.x = (frameInfo.frame.w / m_size.x);
        // Negative so that m_min.y plus this lands on the lower edge; with w=32, h=64 on 512 this
        // is (0.0625, -0.125), bottom edge 0.625.
        m_pixelDims.y = -(frameInfo.frame.h / m_size.y);

        // Starts from full-texture UVs so indices a mode leaves untouched still hold defined
        // values.
        ResetUvs();

        m_RealDimension.x = frameInfo.sourceSize.w;
        m_RealDimension.y = frameInfo.sourceSize.h;
        m_InitialPoint.x = frameInfo.spriteSourceSize.x;
        m_InitialPoint.y = frameInfo.spriteSourceSize.y;

        if (!m_mirrored)
        {
            if (_exportMode == TExportingMode.QUAD_MODE)
            {
                // With the example numbers: vertex 0 gets (0.125, 0.625), 1 gets (0.1875, 0.75), 2
                // gets (0.1875, 0.625), 3 gets the top-left (0.125, 0.75).
                m_uvs[0].x = m_min.x;
                m_uvs[0].y = m_min.y + m_pixelDims.y;
                
                m_uvs[1].x = m_min.x + m_pixelDims.x;
                m_uvs[1].y = m_min.y;

                m_uvs[2].x = m_min.x + m_pixelDims.x;
                m_uvs[2].y = m_min.y + m_pixelDims.y;

                m_uvs[3] = m_min;
            }
            else if (_exportMode == TExportingMode.MAX_2011_ANIM_TRANSFORM_MODE)
            {
                // Factor 0 or 1 on each axis picks a corner: x 0 is left, x 1 right, y 0 top, y 1
                // bottom; each mode is a fixed permutation of these four corners.
                m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
                m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);
                m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
                m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
            }
            else if (_exportMode == TExportingMode.NON_SQUAR_MODE)
            {
                m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
                m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);

                m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
                m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
            }
		    else if (_exportMode == TExportingMode.OTHER_MODE)
            {
            m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
            m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);

            m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
            m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
		    }
        }
        else
        {
            // Mirrored cases give each vertex the corner with the opposite u of the unmirrored
            // case, flipping the image horizontally.
            if (_exportMode == TExportingMode.QUAD_MODE)
            {
                m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
                m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
                m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
                m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);
            }
            else if (_exportMode == TExportingMode.MAX_2011_ANIM_TRANSFORM_MODE)
            {
                m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);
                m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
                m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
                m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
            }
            else if (_exportMode == TExportingMode.NON_SQUAR_MODE)
            {
                m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
                m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);

                m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
                m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
            }
		    else if (_exportMode == TExportingMode.OTHER_MODE)
            {
            m_uvs[1] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 0);
            m_uvs[0] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 0);

            m_uvs[2] = m_min + new Vector2(m_pixelDims.x * 1, m_pixelDims.y * 1);
            m_uvs[3] = m_min + new Vector2(m_pixelDims.x * 0, m_pixelDims.y * 1);
		    }
            
        }
        //Asignamos
        m_mesh.mesh.uv = m_uvs;
        
        // Trimmed frames leave transparent margins cut off, so vertices are pulled inward by the
        // fraction each margin takes of the untrimmed size.
        if (frameInfo.trimmed )
        { 
            //need offset
            //Get the offset for setup the vertex position

            float up_down = m_InitialPoint.y / m_RealDimension.y;
            // Example: source 100x100, offset (10, 20), frame 60x70 gives left_right 0.1, up_down
            // 0.2, down_up 0.1 and right_left 0.3.
            float left_right = m_InitialPoint.x / m_RealDimension.x;
            
            float down_up = 1 - ((m_InitialPoint.y + frameInfo.frame.h) / m_RealDimension.y);
            float right_left = 1 - ((m_InitialPoint.x + frameInfo.frame.w) / m_RealDimension.x);
            
            // Mirrored swaps the left and right margins, matching the swapped u coordinates.
            if (m_mirrored)
            {
                m_vectorOffset[0].x = right_left;
                m_vectorOffset[0].y = down_up;
                m_vectorOffset[0].z = 0;
                
                m_vectorOffset[1].x = -left_right;
                m_vectorOffset[1].y = -up_down;
                m_vectorOffset[0].z = 0;
                
                m_vectorOffset[2].x = -left_right;
                m_vectorOffset[2].y = down_up;
                m_vectorOffset[0].z = 0;
                
                m_vectorOffset[3].x = +right_left;
                m_vectorOffset[3].y = -up_down;
                m_vectorOffset[0].z = 0;
            }
            
            else
            {
                // Vertex 0 moves right and up from its corner, vertex 1 left and down, following
                // the QUAD_MODE corner order; the fractions are added directly to local
                // coordinates.
                m_vectorOffset[0].x = left_right;
                m_vectorOffset[0].y = down_up;
                m_vectorOffset[0].z = 0;
                
                m_vectorOffset[1].x = -right_left;
                m_vectorOffset[1].y = -up_down;
                m_vectorOffset[1].z = 0;
                
                m_vectorOffset[2].x = -right_left;
                m_vectorOffset[2].y = down_up;
                m_vectorOffset[2].z = 0;
                
                m_vectorOffset[3].x = left_right;
                m_vectorOffset[3].y = -up_down;
                m_vectorOffset[3].z = 0;
                
            }
            
            // Offsets are applied to the untouched copy from Init, not to the mesh's current
            // vertices.
            for (int j = 0; j < 4; j++)
            {
				m_newVercorPosition[j] =  m_vectorCopy[j] + m_vectorOffset[j];
            }
            
            m_mesh.mesh.vertices = m_newVercorPosition;
		}
        else
        {
            // Restoring the originals removes offsets left by an earlier trimmed frame.
            m_mesh.mesh.vertices = m_vectorCopy;
        }
    }

}	
