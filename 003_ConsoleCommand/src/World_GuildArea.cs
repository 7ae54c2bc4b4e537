/*
 * Draws the rounded rectangular outline of a guild territory on the world map with a
 * CurveLineRenderer. Create builds the GameObject under the world dialog's form; SetData stores
 * the position, size, castle size and ownership type; Make builds the outline from those values,
 * picks a texture by type and places the object. UseOn and UseOff only toggle the object's active
 * state, so Make must run after SetData for the outline to match the data.
 */
using System.Collections.Generic;
using Teldetec.Memory;
using Protocol.Plugin.Define;
using UnityEngine;

public class World_GuildArea
{
	public long unitId = -1;
	public int unitType = -1;

	private const string shaderName = "TKMobile/TKUI_Direction";

	public bool bIsAlreadyExist;
	public World_Main_Dlg worldMainDlg;

	protected bool bUse;
	
	private GameObject curveObj;
	private CurveLineRenderer curveLine;
	private MeshRenderer renderer;
	private Material material;

    private int posX, posY;
    private float areaSizeX, areaSizeY;
    private int castleSize;
    private eGuildAreaType type;

    public static World_GuildArea Create(World_Main_Dlg _worldMainDlg)
    {
        World_GuildArea _unit = new World_GuildArea();
        _unit.InitObj(_worldMainDlg);

        return _unit;
    }

	public bool IsUse
	{
		get { return bUse; }
	}

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}

	public void UseOn()
	{
		bUse = true;
		curveObj.SetActive(bUse);
	}

	public void UseOff()
	{
		bUse = false;
		curveObj.SetActive(bUse);
	}

	public GameObject GetObj()
	{
		return curveObj;
	}

	public void InitObj(World_Main_Dlg _worldMainDlg)
	{
		worldMainDlg = _worldMainDlg;

		curveObj = new GameObject("World_GuildArea");
		curveObj.transform.parent = worldMainDlg.container.formUI.transform;
		curveLine = curveObj.AddComponent<CurveLineRenderer>();
		renderer = curveObj.GetComponent<MeshRenderer>();
		// Each area owns its own material instance, so changing its texture in Make does not
		// affect other areas.
		material = new Material(Shader.Find(shaderName));
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.receiveShadows = false;
		renderer.useLightProbes = false;

		// Make builds the vertices in the local XZ plane; this rotation turns that plane into the
		// dialog's XY plane.
		curveObj.transform.eulerAngles = new Vector3(90f, 0f, 0f);

		//20098. 유닛들과 같은 깊이.
		Vector3 curPos = curveObj.transform.localPosition;
		// Uses the same depth buffer slot as the map units.
		curPos.z = World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT_2);
		curveObj.transform.localPosition = curPos;

		//20098. 같은 레이어.
		curveObj.layer = (int)UnityDefine.TsLayer.GUI;
	}

    public void SetData(World_Main_Dlg _worldMainDlg, long _unitID, int _unittype, int _posX, int _posY, float _areaSizeX, float _areaSizeY, int _castleSize, eGuildAreaType _type)
    {
        worldMainDlg = _worldMainDlg;
        unitId = _unitID;
        unitType = _unittype;
        posX = _posX;
        posY = _posY;
        areaSizeX = _areaSizeX;
        areaSizeY = _areaSizeY;
        castleSize = _castleSize;
        type = _type;
    }

	public void Make()
	{
        // Ally is the fallback, so any type other than Enemy or Npc draws with the ally texture.
        string textureKey = "GRID/GRID_AREA_ALLY";
        if (type == eGuildAreaType.eGuildArea_Own) textureKey = "GRID/GRID_AREA_ALLY";
        else if (type == eGuildAreaType.eGuildArea_Enemy) textureKey = "GRID/GRID_AREA_ENEMY";
        else if (type == eGuildAreaType.eGuildArea_Npc) textureKey = "GRID/GRID_AREA_NPC";

        Texture2D baseTexture = ResourceCache.LoadFromResources(textureKey) as Texture2D;

        //20189 : [50달라진점]영지 지역 표시 변경 작업
        material.SetTexture("_MainTex", baseTexture);
        renderer.material = material;

		int unitSize = WorldCellManager.CELL_WIDTH;

		//성의 중심점으로부터 더해지는 x, y 
		int resX = (int)(unitSize * castleSize * 0.5);

		//길이.
		int pixelX = (int)(areaSizeX * 2);
		// Side lengths in cells, truncated to int; areaSizeX 3 and areaSizeY 2 give a 6 by 4
		// outline.
		int pixelY = (int)(areaSizeY * 2);
		float border = 1f;

		List<Vector3> vtxList = new List<Vector3>();

		//왼쪽 라인.
		vtxList.Add(new Vector3(areaSizeX, 0, 0));
		// Each corner gets points one border unit before and after it so the renderer can round it
		// with radius 2. With the 6 by 4 example the loop runs
		// (3,0)→(1,0)→(0,0)→(0,-1)→…→(0,-4)→…→(6,-4)→…→(6,0)→(5,0)→(3,0), starting and ending at
		// the top midpoint.
		vtxList.Add(new Vector3(border, 0, 0));
		vtxList.Add(new Vector3(0, 0, 0));
		vtxList.Add(new Vector3(0, 0, -border));
		vtxList.Add(new Vector3(0, 0, -areaSizeY));
		vtxList.Add(new Vector3(0, 0, -pixelY + border));
		vtxList.Add(new Vector3(0, 0, -pixelY));
		vtxList.Add(new Vector3(border, 0, -pixelY));
		vtxList.Add(new Vector3(areaSizeX, 0, -pixelY));

		//오른쪽 라인.
		vtxList.Add(new Vector3(pixelX - border, 0, -pixelY));
		vtxList.Add(new Vector3(pixelX, 0, -pixelY));
		vtxList.Add(new Vector3(pixelX, 0, -pixelY + border));
		vtxList.Add(new Vector3(pixelX, 0, -areaSizeY));
		vtxList.Add(new Vector3(pixelX, 0, -border));
		vtxList.Add(new Vector3(pixelX, 0, 0));
		vtxList.Add(new Vector3(pixelX - border, 0, 0));
		vtxList.Add(new Vector3(areaSizeX, 0, 0));

		curveLine.type = CurveLineRenderer.LineType.Simple;
		curveLine.reverseSideEnabled = false;
		curveLine.width = border;
		curveLine.radius = 2f;
		curveLine.roundedAngle = 10f;
		curveLine.ClearVertices();
		curveLine.SetVertices(vtxList);

		Vector3 scale = new Vector3(unitSize, 1f, unitSize);
		// The loop is built in cell units, and scaling both axes by CELL_WIDTH turns it into
		// pixels.
		curveObj.transform.localScale = scale;

		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(posX, posY);

		float fX = pos.x;
		// The converted y is negated here.
		float fY = pos.y * -1;

		//중심점으로부터 왼하 방향으로.
		fX -= areaSizeX * unitSize;
		// This shifts the origin from the area's centre to its corner; CELL_WIDTH is used for the
		// vertical offset too.
		fY -= areaSizeY * unitSize;

		//더해주기.
		fX += resX;
		// resX is added to x and subtracted from y, so both axes move by the same half castle
		// width.
		fY -= resX;

		Vector3 vec = curveObj.transform.localPosition;
		curveObj.transform.localPosition = new Vector3(fX, fY, vec.z);
    }
}
