/*
 * Plays a sprite-sheet animation by moving the texture offset of the renderer's material across an
 * XCount by YCount grid, one cell every aniSpeed seconds. Cells are visited either in row order or
 * at random. The texture scale is recomputed whenever the counts change. Each finished pass is
 * counted in flagCount against loopCount, and noRender limits how many cells are drawn per pass.
 * Every frame the code also flashes the tint while blinking, and can copy the camera's rotation so
 * the object faces the camera.
 */
using System;

[Serializable]
public class UV_Animation : UnityEngine.MonoBehaviour
{
    public Billboard cBillboard;
    public int XCount;
    public int YCount;
    public float aniSpeed;
    /// <summary>
    /// Seconds until the next cell; it is counted down only on frames that do not advance.
    /// </summary>
    private float dealtime;
    /// <summary>
    /// 0 plays forever; otherwise the sequential animation stops after this many full passes.
    /// </summary>
    public int loopCount;
    private int flagCount;
    /// <summary>
    /// 0 draws every cell; otherwise only the first noRender - 1 cells of each pass are shown.
    /// </summary>
    public int noRender;
    private int noRenderCnt;
    private float xScale;
    private float yScale;
    /// <summary>
    /// Cached counts that start at 0, which forces the scale to be computed on the first step.
    /// </summary>
    private int XCount2;
    private int YCount2;
    private float XPos;
    private float YPos;
    /// <summary>
    /// timeCnt1 is the 1-based column; timeCnt2 runs from -(YCount - 1) up to 0 as the rows
    /// advance.
    /// </summary>
    private int timeCnt1;
    private int timeCnt2;
    public Blink cBlink;
    private float toggle;
    public bool randomRend;
    private int randX;
    private int randY;
    public UV_Animation()
    {
        aniSpeed = 0.1f;
        noRenderCnt = 1;
    }
    public virtual void Start()
    {
        // Unity's bool test also treats a destroyed camera object as missing.
        if (!(bool)this.cBillboard.mcamera)
        {
            this.cBillboard.mcamera = UnityEngine.GameObject.FindWithTag("MainCamera");
        }
        // With startSee the first blink frame is grey (0.5) instead of black.
        if (this.cBlink.startSee)
        {
            this.toggle = 0.5f;
        }
        this.timeCnt2 = (this.YCount - 1) * -1;
    }
    public virtual void Update()
    {
        if (this.loopCount == 0 || this.loopCount > this.flagCount)
        {
            if (this.dealtime <= 0)
            {
                if (!this.randomRend)
                {
                    // After the last column, the step moves to the next row and restarts at column
                    // 1.
                    if (this.timeCnt1 > this.XCount - 1)
                    {
                        this.timeCnt2 = this.timeCnt2 + 1;
                        this.timeCnt1 = 0;
                    }
                    // Past the last row, the code rewinds to the first row, resets the drawn-cell
                    // count and records one finished pass.
                    if (this.timeCnt2 > 0)
                    {
                        this.timeCnt2 = (this.YCount - 1) * -1;
                        this.noRenderCnt = 1;
                        this.flagCount = this.flagCount + 1;
                    }
                    this.timeCnt1 = this.timeCnt1 + 1;
                    if (this.XCount != this.XCount2)
                    {
                        // Resetting the scale to 1 before dividing makes xScale exactly 1 / XCount
                        // whatever the previous scale was; an XCount of 4 gives 0.25. Reading
                        // material gives this renderer its own material copy, so other objects
                        // using that material are not affected.
                        UnityEngine.Vector2 scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.x = (float)1;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.xScale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale.x / (float)this.XCount;
                        scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.x = this.xScale;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.XCount2 = this.XCount;
                    }
                    if (this.YCount != this.YCount2)
                    {
                        UnityEngine.Vector2 scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.y = (float)1;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.yScale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale.y / (float)this.YCount;
                        scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.y = this.yScale;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.YCount2 = this.YCount;
                    }
                    // On a 4 by 4 sheet, column 1 with timeCnt2 at -3 gives offset (0, 0.75), the
                    // top row; timeCnt2 at 0 gives y 0, the bottom row.
                    this.XPos = this.xScale * (float)(this.timeCnt1 - 1);
                    this.YPos = this.yScale * (float)(this.YCount - this.timeCnt2);
                    // Checked again because the wrap above may have just completed the last pass,
                    // and the first cell must not be shown again after that.
                    if (this.loopCount == 0 || this.loopCount > this.flagCount)
                    {
                        // When the limit is hit, dealtime is not reset, so the remaining cells of
                        // the pass are stepped through one per frame and the last drawn cell stays
                        // visible. With noRender 3, cells 1 and 2 are shown, then the rest are
                        // skipped undrawn.
                        if (this.noRender == 0 || this.noRender > this.noRenderCnt)
                        {
                            this.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset = new UnityEngine.Vector2(this.XPos, this.YPos - (float)1);
                            this.dealtime = this.aniSpeed;
                            this.noRenderCnt = this.noRenderCnt + 1;
                        }
                    }
                }
                else
                {
                    if (this.XCount != this.XCount2 || this.YCount != this.YCount2)
                    {
                        UnityEngine.Vector2 scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.x = (float)1;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.xScale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale.x / (float)this.XCount;
                        scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.x = this.xScale;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.y = (float)1;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.yScale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale.y / (float)this.YCount;
                        scale = this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;
                        scale.y = this.yScale;
                        this.GetComponent<UnityEngine.Renderer>().material.mainTextureScale = scale;
                        this.XCount2 = this.XCount;
                        this.YCount2 = this.YCount;
                    }
                    // Integer Random.Range excludes the top value, so randX runs from 1 to XCount;
                    // with an XCount of 4 the x offset is 0.25 to 1.0. Random mode never changes
                    // flagCount, so loopCount does not end it.
                    this.randX = UnityEngine.Random.Range(1, this.XCount + 1);
                    this.randY = UnityEngine.Random.Range(1, this.YCount + 1);
                    this.XPos = this.xScale * (float)this.randX;
                    this.YPos = this.yScale * (float)this.randY;
                    this.GetComponent<UnityEngine.Renderer>().material.mainTextureOffset = new UnityEngine.Vector2(this.XPos, this.YPos);
                    this.dealtime = this.aniSpeed;
                }
            }
            else
            {
                this.dealtime = this.dealtime - UnityEngine.Time.deltaTime;
            }
        }
        // This runs every frame, outside the timing and loop checks. The tint therefore alternates
        // between black and 0.5 grey on each frame and keeps flashing after the animation ends.
        if (this.cBlink.activeBlink)
        {
            this.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new UnityEngine.Color(this.toggle, this.toggle, this.toggle));
            if (this.toggle == (float)0)
            {
                this.toggle = 0.5f;
            }
            else
            {
                this.toggle = (float)0;
            }
        }
        // Copies the camera's full rotation plus the extra offset on every frame.
        if (this.cBillboard.bilbodFlag)
        {
            if (this.cBillboard.mcamera != null)
            {
                this.transform.eulerAngles = this.cBillboard.mcamera.transform.eulerAngles + this.cBillboard.rotationbilbod;
            }
        }
    }
    public virtual void Main()
    {
    }
}
