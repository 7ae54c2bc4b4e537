/*
 * Builds and positions the textured ground tile under one enthrone building on the world map.
 * Create instantiates the tile prefab under the world main dialog and binds its base and tile
 * textures; size, position and texture are then set on it, and UseOn and UseOff toggle its
 * visibility. Moving the base also moves the tile, because CreateControl makes the tile a child of
 * the base.
 */
using System;

using UnityEngine;

public class World_Enthrone_Tile_SubDlg
{
	public UITexture			DT_World_EnthroneTile_Base;
	public UITexture			DT_EnthroneTile;

	public long					unitId=-1;

	public DataBindContext		dataBindContext;
	public GameObject			goDlg;
	private Material			tileMtl;

	private bool				bUse;
	public bool					bIsAlreadyExist;

	public bool IsUse
	{
		get{ return bUse; }
	}

	public void UseOn()
	{
		bUse = true;
		DT_World_EnthroneTile_Base.gameObject.SetActive(true);
		DT_EnthroneTile.gameObject.SetActive(true);
	}

	public void UseOff()
	{
		bUse = false;
		bIsAlreadyExist = false;
		DT_World_EnthroneTile_Base.gameObject.SetActive(false);
		DT_EnthroneTile.gameObject.SetActive(false);
	}

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}

	public void CreateControl()
	{
		UIBaseFileManager uiFileManager = NrTSingleton<UIBaseFileManager>.Instance;

		string strDlg = string.Empty;

		strDlg = "World/DLG_World_Enthrone_Tile_mobile";

		GameObject obj = Resources.Load(string.Format("UI/{0}", strDlg)) as GameObject;

		goDlg = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;

		World_Main_Dlg pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);

		// Passing false keeps the prefab's local transform relative to the main dialog instead of
		// its world position.
		goDlg.transform.SetParent(pDlg.transform, false);
		goDlg.transform.localScale = Vector3.one;

		dataBindContext = goDlg.GetComponent<DataBindContext>();

		DT_World_EnthroneTile_Base = dataBindContext.Get<UITexture>("DT_World_EnthroneTile_Base");
		DT_EnthroneTile = dataBindContext.Get<UITexture>("DT_EnthroneTile");
		DT_EnthroneTile.transform.parent = DT_World_EnthroneTile_Base.transform;
	}

	public void SetTileSize(int _size)
	{
		// The side length is 100 times the square root of the size: size 4 gives 200, and size 2
		// gives 141 after truncation.
		float tileSize = Mathf.Sqrt(_size) * 100;

		DT_EnthroneTile.width = (int)tileSize;
		DT_EnthroneTile.height = (int)tileSize;
	}

	public void SetPos(Vector2 _pos)
	{
		DT_World_EnthroneTile_Base.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}

	public void SetPosZ(float _z)
	{
	}

	public static World_Enthrone_Tile_SubDlg Create(long unitID)
	{
		World_Enthrone_Tile_SubDlg instance = new World_Enthrone_Tile_SubDlg();
		instance.CreateControl();
		instance.unitId = unitID;
		
		return instance;
	}

	public void SetTileTexture(long unique  , int cellSize)
	{
		string atlasName = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetTextureName((int)unique);

		// An atlas texture is used as it is; only the bundle path sets up the masked material.
		if (atlasName != string.Empty)
		{
			Texture2D pTex = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(atlasName);
			DT_EnthroneTile.mainTexture = (Texture)pTex;
		}
		else
		{
			// The bundle path depends on the current season, so the tile picks that season's
			// texture.
			string strMainTexture	= NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unique, NrTSingleton<SeasonManager>.Instance.GetSeason());
			string mainTexture		= NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unique, NrTSingleton<SeasonManager>.Instance.GetSeason());
		
			Texture2D mainTex = Teldetec.Memory.ResourceCache.LoadFromResources(strMainTexture) as Texture2D;
			Texture2D maskTex = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/World/worldtile_alpha") as Texture2D;			//마스크.
		
			if (mainTex != null)
			{

				DT_EnthroneTile.mainTexture = (Texture)mainTex;

				// cellSize becomes the main texture's tiling on both axes, so 3 repeats it three
				// times across the tile.
				InitTileMaterial(
					DT_EnthroneTile.gameObject, 
					mainTex,
					maskTex,
					new Vector2((float)cellSize, (float)cellSize));

			}
			else
			{
				TsLog.LogError( "Not Found Texture!!!! {0}", strMainTexture );
			}
		}
	}

	private void InitTileMaterial(GameObject target, Texture mainTex, Texture maskTex, Vector2 tileScale)
	{
		if (target == null)
			return;

		MeshRenderer renderer = target.GetComponent<MeshRenderer>();
		// Without a MeshRenderer, the tile keeps its current material.
		if (renderer == null || renderer.material == null)
			return;

		// The material is built only once per instance; later calls reuse it with the textures and
		// scale set on the first call.
		if (tileMtl == null)
		{
			Material mat = renderer.material;
			tileMtl = new Material(Shader.Find("GridQuad"));
			tileMtl.SetTexture("_MainTex", mainTex);
			tileMtl.SetTexture("_MaskTex", maskTex);
			tileMtl.SetTextureScale("_MainTex", tileScale);
		}
		renderer.material = tileMtl;
	}
}
