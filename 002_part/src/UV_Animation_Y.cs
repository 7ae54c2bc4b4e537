/*
 * Plays a sprite-sheet animation in row order by moving the material's texture offset across an
 * XCount by YCount grid every aniSpeed seconds. It follows the same loop, skip and blink rules as
 * UV_Animation but has no random mode. Once flagCount equals loopCount, it forces the tint to
 * black every frame. Otherwise it can turn the object about Y only, matching the camera's yaw
 * while keeping its own X and Z angles.
 */
using System;

[Serializable]
public class UV_Animation_Y : UnityEngine.MonoBehaviour
{
    public Billboard cBillboard;
    public int XCount;
    public int YCount;
    public float aniSpeed;
    private float dealtime;
    public int loopCount;
    private int flagCount;
    public int noRender;
    private int noRenderCnt;
    private float xScale;
    private float yScale;
    private int XCount2;
    private int YCount2;
    private float XPos;
    private float YPos;
    private int timeCnt1;
    private int timeCnt2;
    public Blink cBlink;
    private float toggle;
    public UV_Animation_Y()
    {
        aniSpeed = 0.1f;
        noRenderCnt = 1;
    }
    public virtual void Start()
    {
        if (!(bool)this.cBillboard.mcamera)
        {
            this.cBillboard.mcamera = UnityEngine.GameObject.FindWithTag("MainCamera");
        }
        if (this.cBlink.startSee)
        {
            this.toggle = 0.5f;
        }
        // Starts on the top row: with a YCount of 4, timeCnt2 begins at -3 and reaches 0 on the
        // bottom row.
        this.timeCnt2 = (this.YCount - 1) * -1;
    }
    public virtual void Update()
    {
        if (this.loopCount == 0 || this.loopCount > this.flagCount)
        {
            if (this.dealtime <= 0)
            {
                // After column XCount, the next step moves one row down and back to column 1.
                if (this.timeCnt1 > this.XCount - 1)
                {
                    this.timeCnt2 = this.timeCnt2 + 1;
                    this.timeCnt1 = 0;
                }
                // Passing the bottom row rewinds to the top, allows noRender cells to be drawn
                // again and records a finished pass in flagCount.
                if (this.timeCnt2 > 0)
                {
                    this.timeCnt2 = (this.YCount - 1) * -1;
                    this.noRenderCnt = 1;
                    this.flagCount = this.flagCount + 1;
                }
                this.timeCnt1 = this.timeCnt1 + 1;
                if (this.XCount != this.XCount2)
                {
                    // The scale is reset to 1 before dividing, so xScale is 1 / XCount; an XCount
                    // of 5 gives 0.2.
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
                // On a 4 by 4 sheet, column 2 of the top row gives offset (0.25, 0.75).
                this.XPos = this.xScale * (float)(this.timeCnt1 - 1);
                this.YPos = this.yScale * (float)(this.YCount - this.timeCnt2);
                if (this.loopCount == 0 || this.loopCount > this.flagCount)
                {
                    // Once noRender - 1 cells are drawn, dealtime stays at or below 0, so the rest
                    // of the pass is stepped through one per frame without drawing.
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
                this.dealtime = this.dealtime - UnityEngine.Time.deltaTime;
            }
        }
        // The tint toggles every frame, independent of aniSpeed.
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
        // This runs after the blink, so the black tint overrides it in that frame; with a
        // loopCount of 2 it takes effect after the second pass.
        if (this.loopCount == this.flagCount)
        {
            this.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new UnityEngine.Color((float)0, (float)0, (float)0));
        }
        else
        {
            if (this.cBillboard.bilbodFlag)
            {
                if (this.cBillboard.mcamera != null)
                {
                    // Only the yaw follows the camera; the object's own pitch and roll are kept.
                    float angleY = this.cBillboard.mcamera.transform.eulerAngles.y + this.cBillboard.rotationbilbod.y;
                    UnityEngine.Vector3 angles = this.transform.eulerAngles;
                    angles.y = angleY;
                    this.transform.eulerAngles = angles;
                }
            }
        }
    }
    public virtual void Main()
    {
    }
}
