/*
 * Builds and manages a quad mesh that draws a tile grid. The main texture repeats once per tile,
 * and an Alpha8 mask texture with one pixel per tile hides or fades single tiles. The quad is
 * created lazily by the first call that needs it, and the tile count and size setters rescale it.
 * SetGridTable stores a per-tile visibility table, rebuilds the mask when its size no longer
 * matches, and writes each cell's alpha from the table and GridAlpha. Release destroys the quad
 * and the mask.
 */
using UnityEngine;

public class GridQuad
{
	private GameObject mGrid;
	private int mWidthTileNum, mHeightTileNum;
	private float mTileSize;
	private Transform mGridTransform;
	private Texture2D mTransparentTexture;
	private bool[][] mGridTable;

    /// <summary>
    /// When true, each created quad gets a GridEffect that pulses its color alpha.
    /// </summary>
    private bool useEffect;
    private string mShaderName = "GridQuad";
    private string mLayerName = "GUI";
    private Color mDefaultColor = new Color(1.0f, 1.0f, 1.0f);


    public GridQuad(int sideTileNum, float tileSize, bool effect) : this(sideTileNum, sideTileNum, tileSize, effect) { }
	
	public GridQuad(int widthTileNum, int heightTileNum, float tileSize, bool effect)
	{
		mWidthTileNum = widthTileNum;
		mHeightTileNum = heightTileNum;
		mTileSize = tileSize;
		GridAlpha = 1.0f;
        useEffect = effect;
	}

    /// <summary>
    /// Show - grid or not.
    /// </summary>
	public void ShowGrid(bool show)
	{
		if (mGrid == null)
		{
			mGrid = CreateGrid();
		}

        if (show) mGrid.SetActive(true);
        else mGrid.SetActive(false);

		// IsShow records the last requested state; it is not read back from the quad.
		IsShow = show;
	}

    /// <summary>
    /// Set grid table - "false" remove grid tile.
    /// </summary>
	public void SetGridTable(bool[][] table)
	{
		// The table is indexed [x][y]. Its outer length must equal the width and its first row the
		// height, so it must be non-null with at least one row.
		if (table.Length != mWidthTileNum || table[0].Length != mHeightTileNum)
		{
			Debug.LogError("GridQuad: Table's length is not correct with TileNums. [Table Height Length: " + table.Length + "] [TileNums: " + mWidthTileNum + "] [Table Width Length: " + table[0].Length + "] [TileNums: " + mHeightTileNum + "]");
			return;
		}
		
		if (mGrid == null)
		{
			mGrid = CreateGrid();
			// A grid made here starts hidden until ShowGrid(true) is called.
			mGrid.SetActive(false);
		}

		// GridAlpha is applied only when this method runs, so a later GridAlpha change needs
		// another SetGridTable call.
		mGridTable = table;

		bool success = SetTransparentTexture();
		if (success == true)
		{
			RemoveCells();
		}
	}

    /// <summary>
    /// Set grid texture.
    /// </summary>
    public void SetGridTexture(Texture newTexture)
    {
        // Unlike SetGridTable, this method leaves a newly created grid active.
        if (mGrid == null)
        {
            mGrid = CreateGrid();
        }

        if (newTexture == null)
        {
            return;
        }

        MeshRenderer meshRenderer = mGrid.GetComponent<MeshRenderer>();

        if (meshRenderer == null)
        {
            return;
        }

        meshRenderer.material.SetTexture("_MainTex", newTexture);
    }

    /// <summary>
    /// Release.
    /// </summary>
    public void Release()
    {
        // grid
        if (mGrid != null)
        {
            GameObject.Destroy(mGrid);
        }

        // texture
        if (mTransparentTexture != null)
        {
            GameObject.Destroy(mTransparentTexture);
        }
    }

	private GameObject CreateGrid()
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.name = "GridQuad";
		mGridTransform = quad.transform;
		// Scales the 1x1 quad primitive to tile count times tile size. For example, 5 tiles of 0.5
		// give 2.5 units.
		SetTransformScale();
		quad.layer = LayerMask.NameToLayer(mLayerName);
		MeshRenderer meshRenderer = quad.GetComponent<MeshRenderer>();

        if (meshRenderer == null)
        {
            Debug.LogError("GridQuad: meshRenderer is null");
            return null;
        }

        Shader gridShader = Shader.Find(mShaderName);

        if (gridShader == null)
        {
            Debug.LogError("GridQuad: gridShader is null");
            return null;
        }

        meshRenderer.material = new Material(gridShader);
        // Tiling the main texture by the tile counts repeats it once per tile.
        meshRenderer.material.SetTextureScale("_MainTex", new Vector2(mWidthTileNum, mHeightTileNum));
        meshRenderer.material.SetColor("_Color", mDefaultColor);
        Collider collider = quad.GetComponent<Collider>();
        GameObject.Destroy(collider);

        if (useEffect)
        {
            quad.AddComponent<GridEffect>();
        }

		return quad;
	}

	private bool SetTransparentTexture()
	{
		if (mGrid == null)
		{
			Debug.LogError("GridQuad: mGrid is null");
			return false;
		}
		
		bool success = CreateTransparentTexture();
		if (success == true)
		{
			MeshRenderer meshRenderer = mGrid.GetComponent<MeshRenderer>();
			meshRenderer.material.SetTexture("_MaskTex", mTransparentTexture);
			return true;
		}

		return false;
	}
	
	private bool CreateTransparentTexture()
	{
		// The mask is reused while its size still matches the tile counts. After the tile counts
		// change, the next SetGridTable builds a new mask.
		if (mTransparentTexture != null && 
			mTransparentTexture.width == mWidthTileNum && 
			mTransparentTexture.height == mHeightTileNum)
		{
			// don't need to re-create.
			return true;
		}
		
		try 
		{
			if (mTransparentTexture != null)
			{
				GameObject.Destroy(mTransparentTexture);
			}

			// One alpha pixel per tile with point filtering keeps each tile's alpha a hard-edged
			// block. Every pixel starts opaque.
			mTransparentTexture = new Texture2D(mWidthTileNum, mHeightTileNum, TextureFormat.Alpha8, false);
			mTransparentTexture.filterMode = FilterMode.Point;

			for (int x = 0; x < mWidthTileNum; ++x)
			{
				for (int y = 0; y < mHeightTileNum; ++y)
				{
					mTransparentTexture.SetPixel(x, y, new Color(0, 0, 0, 1));
				}
			}

			mTransparentTexture.Apply();

			return true;
		}
		catch (UnityException e)
		{
			Debug.LogError("GridQuad: can't create alpha texture, " + e);
		}
		
		return false;
	}
	
	private void RemoveCells()
	{
		if (mGridTable == null)
		{
			Debug.LogError("GridQuad: mTransparentTable is null");
			return;
		}

		for (int removeX = 0; removeX < mGridTable.Length; ++removeX)
		{
			int texX = removeX;

			for (int removeY = 0; removeY < mGridTable[removeX].Length; ++removeY)
			{
				// Table row 0 is the top of the texture: with a height of 4, removeY 0 writes texY
				// 3.
				int texY = mHeightTileNum - removeY - 1;

				// False makes the tile fully transparent; true uses GridAlpha.
				if (mGridTable[removeX][removeY] == false)
				{
					mTransparentTexture.SetPixel(texX, texY, new Color(0, 0, 0, 0));
				}
				else
				{
					mTransparentTexture.SetPixel(texX, texY, new Color(0, 0, 0, GridAlpha));
				}
			}
		}
		
		mTransparentTexture.Apply();
	}
	
	/// <summary>
	/// Creates the grid hidden if needed, then reapplies texture tiling and quad scale after a tile
	/// count or size change. The mask is not touched here.
	/// </summary>
	private void ResetTileSize()
	{
		if (mGrid == null)
		{
			mGrid = CreateGrid();
			mGrid.SetActive(false);
		}
		
		MeshRenderer meshRenderer = mGrid.GetComponent<MeshRenderer>();
		if (meshRenderer != null && meshRenderer.material != null)
		{
			meshRenderer.material.SetTextureScale("_MainTex", new Vector2(mWidthTileNum, mHeightTileNum));
		}
		
		SetTransformScale();
	}

	private void SetTransformScale()
	{
		if (mGridTransform == null)
		{
			return;
		}
		
		float x = mWidthTileNum * mTileSize;
		float y = mHeightTileNum * mTileSize;
		mGridTransform.localScale = new Vector3(x, y, 1.0f);
	}

    public int SquareSideTileNum
    {
        set
        {
            // Non-positive counts are ignored, here and in the width and height setters.
            if (value <= 0) return;
            mWidthTileNum = value;
            mHeightTileNum = value;
            ResetTileSize();
        }
    }
	
	public int WidthTileNum
	{
		get { return mWidthTileNum; }
		set 
		{
            if (value <= 0) return;
			mWidthTileNum = value; 
			ResetTileSize();
		}
	}
	
    public int HeightTileNum
	{
		get { return mHeightTileNum; }
		set 
		{
            if (value <= 0) return;
			mHeightTileNum = value;
			ResetTileSize();
		}
	}
	
	public float TileSize
	{
		get { return mTileSize; }
		set 
		{
            if (value <= float.Epsilon) return;
			mTileSize = value;
			ResetTileSize();
		}
	}
	
	public Vector3 Position
	{
		get 
		{
			if (mGrid == null)
			{
				return Vector3.zero;
			}

			// Returns the transform's adjusted local position, which includes the offsets added by
			// the setter.
			return mGridTransform.localPosition;
		}
		set 
		{
			if (mGrid == null)
			{
				mGrid = CreateGrid();
				mGrid.SetActive(false);
			}
			
			Vector2 offset = new Vector2(0.0f, 0.0f);
			
			// An odd tile count shifts the quad by half a tile. With 3 tiles of size 1 and value.x
			// 10, the centre lands at 9.5 and the edges at 8 and 11.
			if ((WidthTileNum % 2) != 0)
			{
				offset.x = TileSize * 0.5f;
			}
			
			if ((HeightTileNum % 2) != 0)
			{
				offset.y = TileSize * 0.5f;
			}
			
			mGridTransform.localPosition = new Vector3(value.x - offset.x, value.y + 0.03f + offset.y, value.z);
		}
	}
	
	public Transform Parent
	{
		set
		{
			// The grid must already exist, since only CreateGrid sets mGridTransform.
			mGridTransform.parent = value;
		} 
	}

	public bool HasObject
	{
		get
		{
			if (mGrid != null)
			{
				return true;
			}

			return false;
		}
	}
	
	public float GridAlpha
	{
		get; set;
	}

	public bool IsShow
	{
		get; set;
	}
}
