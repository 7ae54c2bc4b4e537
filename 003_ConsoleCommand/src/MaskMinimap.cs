/*
 * Builds a minimap overlay from textured quads that an extra orthographic camera draws above the
 * UI ray camera, seeing only the CAMERA_MASK layer. InstantiateCameraMask must run first: it
 * stores the options and creates the root, which holds the camera and the quads, plus a child
 * unitsRoot; the Create methods fail while these are missing. Each quad is kept in objectList, and
 * its index there is the id the other methods take. SetPosition slides unitsRoot so the followed
 * cell stays at a fixed spot, SetUnitPosition places single units inside it, and ReleaseMinimap
 * destroys the whole tree.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ЕхЗАРќРХ
/// </summary>
public class MaskMinimap
{
    private static readonly string MATERIAL_PATH = "Fenbetix/Korea/Mobile/Material/";
    private static readonly string LAYER_NAME = "CAMERA_MASK";
    private static readonly string MATERIAL_MASK_NAME = "TextureMaskMtl";
    private static readonly string MATERIAL_MASK_UNIT = "TextureMaskUnitMtl";
    private static readonly string MASK_OBJECT_NAME = "cameramask";
    private static readonly string UNIT_OBJECT_NAME = "unit";

    /// <summary>
    /// Local z given to the mask quad; unit quads take their depth from the caller.
    /// </summary>
    private static readonly float MASK_DEPTH = 5f; // ИЖНКХЉ ФѕЕхРЧ БэРЬ

    // ПЩМЧ СЄКИ БИСЖУМ
    public struct Options
    {
        // ИЪ ЗЙРЬОюРЧ НУРлСЁ = maskСТЧЅ - (maskХЉБт / 2)
        public Vector2 maskAreaStartPosition;

        // ИЖНКХЉАЁ ПЁИЎОюРЧ ХЉБт
        public Vector2 maskAreaSize;

        // ИЪ ХЉБт
        public Vector2 mapSize;

        // ИЖНКХЉ ХЉБт
        public Vector2 maskSize;

        // 1cell ДчРЧ ЧШМП
        public float pixcelPerSize;

        // ЙЬДЯИЪ ФЄИЖ distance ПЁ ЕћИЅ НКФЩРЯ
        public float scale;
    }

    // РЮНКХЯНК АДУМ
    private GameObject root;
    private GameObject unitsRoot;
    private Camera camera;
    /// <summary>
    /// Only grows, so ids are never reused; entries destroyed along with the root become invalid
    /// through Unity's null comparison.
    /// </summary>
    private List<GameObject> objectList = new List<GameObject>();
    private Options options;
    #region Utility
    // МБХУЕШ ОВЗЙЕхРЧ / ИЖНКХЉЕШ ХиНКУГРЧ СпОгРЬ ЙЬДЯИЪРЧ СпОгРЬЕЧОпЧбДй.
    // ЙЬДЯИЪАЁ ИЪРЧ И№ЕщСпОгРЬ ОЦДв МіЕЕ РжБт ЖЇЙЎПЁ РгРЧ ЧСЗЮЦлЦМИІ И№ДщЕќ.
    private Vector2 MinimapCenter { get { return options.maskAreaStartPosition + options.maskAreaSize * 0.5f; } }
    #endregion

    #region MapMask
    /// <summary>
    /// ЧиДч ПђСїРИДТ Чќ ИЖНКХЉИІ ИИЕьДЯДй.
    /// </summary>
    public void InstantiateCameraMask(Options _options)
    {
        // Every position method reads these options later, so they must be set before any quad is
        // placed.
        options = _options;

        // Calling again rebuilds everything: the old root and its quads are destroyed at once,
        // while objectList keeps the old entries, which then compare as null and fail IsValidID.
        if (root != null)
            GameObject.DestroyImmediate(root);

        root = new GameObject(LAYER_NAME);

        if (unitsRoot != null)
            GameObject.DestroyImmediate(unitsRoot);

        unitsRoot = new GameObject("UNIT_ROOT");
        unitsRoot.transform.parent = root.transform;

        Camera  rayCamera = UIManager.instance.rayCamera;

        // Returning here leaves root and unitsRoot in place, so quads can still be created, but no
        // mask camera is added.
        if (rayCamera == null) {
            Debug.LogError("CameraMask: get camera faild.");
            return;
        }

        // ПРЙіЗЙРЬ РЬЙЬСіПЭ СїБГ
        camera = root.AddComponent<Camera>();
        if (camera == null) {
            Debug.LogError("CameraMask: There is no camera in prefab.");
            return;
        }

        // Clearing only depth keeps the image below visible; the culling mask limits this camera
        // to the layer that CreateQuad gives each quad.
        camera.clearFlags = CameraClearFlags.Depth;
        camera.orthographic = true;
        camera.cullingMask = 1 << LayerMask.NameToLayer(LAYER_NAME);

        // ФЋИоЖѓ СЄКИИІ БтЙнРИЗЮ ЙЬДЯИЪ ФЋИоЖѓ МГСЄ.
        camera.orthographicSize =  rayCamera.orthographicSize;
        camera.aspect = rayCamera.aspect;
        // Copying size and aspect matches the ray camera's projection, and the higher depth makes
        // this camera render after it, on top.
        camera.depth = rayCamera.depth + 1;
    }

    /// <summary>
    /// ИЖНКХЉЧЯАэ РкИЅ ФѕЕхРЛ НКФЩРЯ НУФбМ­ ИИЕьДЯДй.
    /// </summary>
    public void CreateMaskQuad(float width, float height, Texture texture)
    {
        if (root == null) {
            Debug.LogError("CameraMask: There is no root object.");
            return;
        }

        // The mask quad sits directly under root, so it does not move when SetPosition shifts
        // unitsRoot.
        int id = CreateQuad(width, height, texture, MATERIAL_MASK_NAME, MASK_OBJECT_NAME, MASK_DEPTH);
        if (!IsValidID(id)) {
            Debug.LogError("CameraMask: Create mask failed.");
            return;
        }

        objectList[id].transform.parent = root.transform;
    }
    #endregion

    #region Unit
    /// <summary>
    /// УјРНЧеДЯДй. ЧЅНУЕЩ unitРЧ ЙшП­ РЮЕІНКИІ ИЎХЯЧеДЯДй.
    /// </summary>
    public int CreateUnitQuad(float width, float height, Texture texture, float depth, bool notMove = false)
    {
        // Returns -1 on any failure, which IsValidID rejects, so callers can pass the result
        // straight to the other methods.
        if (unitsRoot == null) {
            Debug.LogError("CameraMask: There is no unitsRoot object.");
            return -1;
        }

        int id = CreateQuad(width, height, texture, MATERIAL_MASK_UNIT, UNIT_OBJECT_NAME, depth);
        if (!IsValidID(id)) {
            Debug.LogError("CameraMask: Create unit failed.");
            return -1;
        }

        // Moving units go under unitsRoot and follow SetPosition; a notMove unit stays under root
        // at a fixed spot.
        if (!notMove) {
            objectList[id].transform.parent = unitsRoot.transform;
        }
        else {
            Vector3 pos = new Vector3();
            // This spot is unitsRoot's offset from SetPosition without the cell terms, i.e. where
            // a moving unit lands when it shares the cell passed to SetPosition, so a notMove quad
            // marks the followed cell.
            pos.x = MinimapCenter.x - (options.maskSize.x * .5f);
            pos.y = -(MinimapCenter.y - (options.maskSize.y * .5f));
            pos.z = depth;
            objectList[id].transform.localPosition = pos;
        }

        return id;
    }

    /// <summary>
    ///  unitObjectРЧ РЇФЁИІ РсРчЧеДЯДй. ИЎХЯАЊРЛ УЄПіОп ЧеДЯДй.
    /// </summary>
    public void SetPosition(Vector2 cellPos)
    {

        // cell сЮЗљ п┐сн
        if (unitsRoot == null) {
            Debug.LogError("CameraMask: There is no unitsRoot object.");
            return;
        }

        // Turns a cell into a unitsRoot offset whose cell term is the negative of
        // SetUnitPosition's, so the given cell lands at the fixed spot. Example: mapSize
        // (100,100), cell (30,20), pixcelPerSize 2, scale 1, maskSize (200,200), centre (150,150):
        // x = (-30+50)*2-100+150 = 90, y = (20-50)*2+100-150 = -110. A scale of 0 gives infinite
        // positions.
        Vector2 halfMapSize = options.mapSize * .5f;

        cellPos.x *= -1;
        cellPos.x += halfMapSize.x;
        cellPos.y -= halfMapSize.y; // ШЎРЮ РЬАЩЗЮ ГЊАЁОп ЧиПф.
        cellPos *= options.pixcelPerSize;
        cellPos /= options.scale;

        cellPos.x -= (options.maskSize.x * .5f);
        cellPos.y += (options.maskSize.y * .5f);
        // Setting anchor position - ОзФПИіTransformРЛ ЛчПыЕЕЛчЙЋ.
        cellPos.x += MinimapCenter.x;
        cellPos.y -= MinimapCenter.y;


        // z is kept, so unitsRoot's depth stays unchanged.
        unitsRoot.transform.localPosition = new Vector3(cellPos.x, cellPos.y, unitsRoot.transform.localPosition.z);
    }

    public void SetUnitPosition(int id, Vector2 cellPos)
    {
        if (!IsValidID(id))
            return;

        Vector2 halfMapSize = options.mapSize * 0.5f;

        // Flips y and moves the origin to the map centre before scaling; with the numbers above,
        // cell (30,20) gives ((30-50)*2, (-20+50)*2) = (-40,60), which cancels SetPosition's cell
        // term (40,-60).
        cellPos.y *= -1;
        cellPos.x -= halfMapSize.x;
        cellPos.y += halfMapSize.y;
        cellPos *= options.pixcelPerSize;
        cellPos /= options.scale;
        // The position is local to the quad's parent, unitsRoot for moving units or root for
        // notMove ones, and z keeps the depth set at creation.
        objectList[id].transform.localPosition = new Vector3(cellPos.x, cellPos.y, objectList[id].transform.localPosition.z);
    }

    /// <summary>
    /// cellПЁ ЧиДчЧЯДТ ЙЬДЯИЪ UnitObjectРЧ ЛіЛѓРЛ МГСЄЧеДЯДй.
    /// </summary>
    public void SetColor(int id, Color color)
    {
        if (!IsValidID(id))
            return;

        Renderer renderer = objectList[id].GetComponent<Renderer>();
        if (renderer == null) {
            Debug.LogError("CameraMask: get renderer faild.");
            return;
        }
        // Renderer.material returns this renderer's own material instance, so the tint changes
        // only this quad; the shader must have a _TintColor property.
        renderer.material.SetColor("_TintColor", color);
    }

    /// <summary>
    /// cellПЁ ЧиДчЧЯДТ ЙЬДЯИЪ UnitObjectРЧ НКФЩРЯРЛ СЖРйЧеДЯДй.
    /// </summary>
    public void SetTile(int id, Vector2 scale)
    {
        if (!IsValidID(id))
            return;

        Renderer renderer = objectList[id].GetComponent<Renderer>();
        // Tiling is refused when the material has no main texture, e.g. when the quad was created
        // with a null texture.
        if (renderer == null || renderer.material == null || renderer.material.mainTexture == null) {
            Debug.LogError("CameraMask: get renderer faild.");
            return;
        }
        // Sets the tiling of _MainTex, so a scale of (2,1) repeats the texture twice across the
        // quad's width.
        renderer.material.SetTextureScale("_MainTex", scale);
    }

    /// <summary>
    /// ЧиДч IDРЧ ЙЬДЯИЪ РЏДжРЛ МћБщДЯДй.
    /// </summary>
    public void HideQuad(int id)
    {
        if (!IsValidID(id))
            return;

        // A hidden quad stays in objectList, and IsValidID still accepts it.
        objectList[id].SetActive(false);
    }
    #endregion

    #region Public
    /// <summary>
    /// idАЁ РЏШПЧбСі АЫЛіЧеДЯДй.
    /// </summary>
    public bool IsValidID(int id)
    {
        // Unity's overloaded null check also rejects quads that were destroyed with the root.
        return objectList != null && id >= 0 && objectList.Count > id && objectList[id] != null;
    }

    /// <summary>
    /// ИЎХЯ ПфУЛ НУ РЮНКХЯНК АДУМИІ МвИъНУХВДй.
    /// </summary>
    public void ReleaseMinimap()
    {
        // Destroy takes effect at the end of the frame, so quads stay valid until then; afterwards
        // root and unitsRoot compare as null, and the Create methods log errors until
        // InstantiateCameraMask runs again.
        if (root != null)
            GameObject.Destroy(root);
    }

    /// <summary>
    /// ЙЬДЯИЪ ФЋИоЖѓ ШАМКШ­ ЧУЗЁБз
    /// </summary>
    public void SetVisible(bool show)
    {
        // Only switches rendering; the quads and their positions are kept.
        if (camera != null)
            camera.enabled = show;
    }
    #endregion

    #region Private
    /// <summary>
    /// ЛчАЂЧќ ПРКъСЇЦЎИІ МіЧрЧеДЯДй. ИЎХЯЧЯДТ АЊРЛ ХыЧиМ­ ФЋИоЖѓРЧ childЗЮ РЇФЁИІ СЖСЄЧЯАд ЕЫДЯДй.
    /// СЖШИИІ ПЯЗсЧЯИщ objectListПЁ УпАЁСЖШИЧеДЯДй.
    /// </summary>
    private int CreateQuad(float width, float height, Texture texture, string materialName, string objectName, float depth)
    {
        GameObject objectBase = GetQuad(width, height, texture, materialName, objectName, depth);
        if (objectBase == null) {
            Debug.LogError("CameraMask: quad generate faild.");
            return -1;
        }
        // This is the layer the mask camera's culling mask is limited to.
        objectBase.layer = LayerMask.NameToLayer(LAYER_NAME);
        objectList.Add(objectBase);
        // Index of the quad just added, used as its id.
        return objectList.Count - 1;
    }

    /// <summary>
    /// ПРКъСЇЦЎИІ МіЧрЧеДЯДй.
    /// </summary>
    private GameObject GetQuad(float width, float height, Texture texture, string materialName, string objectName, float depth = 5f)
    {
        // The resource path is MATERIAL_PATH followed by the name; if Resources.Load finds
        // nothing, mtl is null and the overload returns null.
        string strPath = string.Format("{0}{1}", MATERIAL_PATH, materialName);
        Material mtl = Resources.Load<Material>(strPath);
        return GetQuad(width, height, texture, mtl, objectName, depth);
    }

    /// <summary>
    /// ПРКъСЇЦЎИІ МіЧрЧеДЯДй.
    /// </summary>
    private GameObject GetQuad(float width, float height, Texture texture, Material mtl, string objectName, float depth = 5f)
    {
        // Null when no root exists or the material could not be loaded.
        if (root == null || mtl == null)
            return null;

        GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
        quad.name = objectName;
        quad.transform.parent = root.transform;
        quad.transform.localPosition = new Vector3(0, 0, depth);
        // Width and height become the local scale because the primitive quad is one unit square.
        quad.transform.localScale = new Vector3(width, height, 1);
        
        Collider col = quad.GetComponent<Collider>();
        // Removing the collider keeps the quad out of physics and raycasts.
        GameObject.DestroyImmediate(col);

        // Нђ ИоХЭИЎОѓ МТЦУ
        MeshRenderer rend = quad.GetComponent<MeshRenderer>();
        rend.material = mtl;
        rend.receiveShadows = false;
        rend.useLightProbes = false;
        rend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        // Reading material after assigning it gives this quad's own copy, so the texture set below
        // does not change the shared asset.
        if (rend.material == null)
            return null;

        rend.material.SetTexture("_MainTex", texture);

        return quad;
    }
    #endregion
}
