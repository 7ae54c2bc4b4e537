/*
 * Holds the scene's UICamera references as a singleton and configures the territory CameraHandler.
 * Init finds the handler and sets territory zoom values. SetTerritoryCamHandler applies map size
 * and per-scene zoom limits, and SetTerritoryCameraLocalPosition places the camera and clamps it.
 */
using UnityEngine;

public class CameraMgr : MonoBehaviour_Singleton<CameraMgr>
{
    public enum Mask
    {
        Territory,
        MapEffect,
        NPC,
        UI,
        UIEffect,
        UIOverEffect,
    }

    /// <summary>
    /// x is the minimum and y the maximum orthographicSize.
    /// </summary>
    public Vector2 TerritoryZoom;
    public Vector2 WorldMapZoom;

    public CameraHandler territoryCamHander = null;

    public UICamera territory_Cam = null;
    public UICamera unit_Cam = null;
    public UICamera effectLow_Cam = null;
    public UICamera ui_Cam = null;
    public UICamera effectModdle_Cam = null;
    public UICamera effectHigh_Cam = null;

    public override void Init()
    {
        base.Init();

        if(territoryCamHander == null)
        {
            territoryCamHander = territory_Cam.GetComponent<CameraHandler>();
        }

        TerritoryZoom = new Vector2(0.7f, 1.2f);
    }

    public Vector3 GetLimitPosition(Vector3 _pos)
    {
        return territoryCamHander.GetLimitPosition(_pos);
    }

    public void SetTerritoryCamHandler(float _width, float _hegiht)
    {
        territoryCamHander.SetMapSize(_width, _hegiht);

        switch (Teldetec.Framework.Stage.Scene.CurScene)
        {
            case Teldetec.Framework.Stage.Scene.Type.WORLD:
                // The world map writes its bounds into the handler's array in place and starts
                // fully zoomed out at its maximum.
                territoryCamHander.ZoomBounds[0] = WorldMapZoom.x;
                territoryCamHander.ZoomBounds[1] = WorldMapZoom.y;

                territoryCamHander.SetZoomCamrera(WorldMapZoom.y);
                break;
            case Teldetec.Framework.Stage.Scene.Type.DUNGEON:
            case Teldetec.Framework.Stage.Scene.Type.BATTLE:
            case Teldetec.Framework.Stage.Scene.Type.TERRITORY:
            default:
                territoryCamHander.ZoomBounds[0] = TerritoryZoom.x;
                // Other scenes allow 0.4 beyond the starting size; with Init's values the bounds
                // are 0.7 to 1.6 and the camera starts at 1.2.
                territoryCamHander.ZoomBounds[1] = TerritoryZoom.y + 0.4f;

                territoryCamHander.SetZoomCamrera(TerritoryZoom.y);
                break;
        }
    }

    public void SetTerritoryCameraLocalPosition(Vector3 _localPosition)
    {
        territoryCamHander.cam.cachedCamera.transform.localPosition = _localPosition;
        // The clamp reads the current orthographicSize and map size, so its result depends on
        // SetTerritoryCamHandler having set them.
        territoryCamHander.cam.cachedCamera.transform.position = GetLimitPosition(territoryCamHander.cam.cachedCamera.transform.position);
    }
}
