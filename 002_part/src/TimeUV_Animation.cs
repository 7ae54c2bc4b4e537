/*
 * Plays a sprite-sheet animation by setting the material's texture scale to one cell and stepping
 * the texture offset cell by cell, row by row from the top, waiting aniSpeed seconds or a WaitList
 * delay between cells. loopCount limits the number of passes through the sheet (0 means endless),
 * noRender limits how many cells a pass shows, and randomRend picks a random cell at each step
 * instead. Apart from the animation, it can flash the _TintColor between grey and black every
 * frame and turn the object to follow the camera's angles.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TimeUV_Animation : MonoBehaviour
{
    public Billboard cBillboard;

    /// <summary>
    /// Grid size in cells; Start overwrites both with half the WaitList length, replacing any
    /// inspector values.
    /// </summary>
    public int XCount;

    public int YCount;

    /// <summary>
    /// Seconds each cell is shown unless a WaitList entry overrides it.
    /// </summary>
    public float aniSpeed;

    /// <summary>
    /// Countdown to the next cell; a new cell is chosen only once it is 0 or less.
    /// </summary>
    public float dealtime;

    /// <summary>
    /// Number of full passes to play, where 0 plays forever; flagCount counts the finished passes.
    /// </summary>
    public int loopCount;

    private int flagCount;

    /// <summary>
    /// 0 shows every cell; otherwise a pass shows noRender − 1 cells, since noRenderCnt starts at
    /// 1, must stay below noRender, and resets each pass.
    /// </summary>
    public int noRender;

    private int noRenderCnt;

    private float xScale;

    private float yScale;

    /// <summary>
    /// Counts the scale was last computed for, so the scale is rebuilt only when XCount or YCount
    /// changes.
    /// </summary>
    private int XCount2;

    private int YCount2;

    private float XPos;

    private float YPos;

    /// <summary>
    /// Column counter, 1 to XCount after its increment; the cell's column index is timeCnt1 − 1.
    /// </summary>
    private int timeCnt1;

    /// <summary>
    /// Row counter that runs from −(YCount − 1) up to 0; going past 0 ends a pass.
    /// </summary>
    private int timeCnt2;

    public Blink cBlink;

    /// <summary>
    /// Current flash brightness, switched between 0 and 0.5 each frame while blinking.
    /// </summary>
    private float toggle;

    public bool randomRend;

    private int randX;

    private int randY;

    /// <summary>
    /// Entry n holds the wait after the (n + 1)-th cell shown in a pass.
    /// </summary>
    public UV_WaitCount[] WaitList;

    public TimeUV_Animation()
    {
        this.aniSpeed = 0.1f;
        this.noRenderCnt = 1;
    }

    public virtual void Start()
    {
        this.XCount = this.YCount = this.WaitList.Length / 2;
        if (!(bool)((UnityEngine.Object)this.cBillboard.mcamera))
        {
            this.cBillboard.mcamera = GameObject.FindWithTag("MainCamera");
        }

        if (this.cBlink.startSee)
        {
            this.toggle = 0.5f;
        }

        // Start on the top row: with YCount 4, timeCnt2 is −3.
        this.timeCnt2 = (this.YCount - 1) * -1;
    }

    public virtual void Update()
    {
        int i;
        // The animation stops once flagCount reaches a non-zero loopCount; blinking and
        // billboarding below keep running.
        if (this.loopCount == 0 || this.loopCount > this.flagCount)
        {
            if (!(this.dealtime > 0))
            {
                if (!this.randomRend)
                {
                    // After the last column, move down one row and restart at the first column.
                    if (this.timeCnt1 > this.XCount - 1)
                    {
                        this.timeCnt2++;
                        this.timeCnt1 = 0;
                    }

                    // Past the last row, start a new pass at the top and count it.
                    if (this.timeCnt2 > 0)
                    {
                        this.timeCnt2 = (this.YCount - 1) * -1;
                        this.noRenderCnt = 1;
                        this.flagCount++;
                    }

                    this.timeCnt1++;
                    if (this.XCount != this.XCount2)
                    {
                        // Setting scale x to 1 and then dividing by XCount makes one cell span
                        // 1/XCount of the texture; 4 columns give 0.25.
                        var scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.x = 1f;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.xScale = GetComponent<Renderer>().material.mainTextureScale.x / this.XCount;
                        scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.x = this.xScale;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.XCount2 = this.XCount;
                    }

                    if (this.YCount != this.YCount2)
                    {
                        var scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.y = 1f;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.yScale = GetComponent<Renderer>().material.mainTextureScale.y / this.YCount;
                        scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.y = this.yScale;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.YCount2 = this.YCount;
                    }

                    // Example for 4×4: the first cell has timeCnt1 1 and timeCnt2 −3, so XPos is 0
                    // and YPos 0.25 × 7 = 1.75, and the offset y of 0.75 selects the top row; at
                    // timeCnt2 0 the offset y is 0, the bottom row.
                    this.XPos = this.xScale * (this.timeCnt1 - 1);
                    this.YPos = this.yScale * (this.YCount - this.timeCnt2);
                    if (this.loopCount == 0 || this.loopCount > this.flagCount)
                    {
                        // A skipped cell sets no delay here; only a matching WaitList entry below
                        // can start a new wait.
                        if (this.noRender == 0 || this.noRender > this.noRenderCnt)
                        {
                            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.XPos, this.YPos - 1);
                            this.dealtime = this.aniSpeed;
                            this.noRenderCnt++;
                        }
                    }

                    i = 0;
                    UV_WaitCount[] waitList = this.WaitList;
                    int count = waitList.Length;
                    // i becomes index + 1, so an entry applies when noRenderCnt − 1, the number of
                    // cells shown this pass, equals index + 1; the first cell shown uses
                    // WaitList[0].
                    for (int index = 0; index < count; index++)
                    {
                        if (this.noRenderCnt - 1 == (i = i + 1))
                        {
                            this.dealtime = waitList[index].DealTime;
                        }
                    }
                }
                else
                {
                    if (this.XCount != this.XCount2 || this.YCount != this.YCount2)
                    {
                        var scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.x = 1f;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.xScale = GetComponent<Renderer>().material.mainTextureScale.x / this.XCount;
                        scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.x = this.xScale;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.y = 1f;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.yScale = GetComponent<Renderer>().material.mainTextureScale.y / this.YCount;
                        scale = GetComponent<Renderer>().material.mainTextureScale;
                        scale.y = this.yScale;
                        GetComponent<Renderer>().material.mainTextureScale = scale;
                        this.XCount2 = this.XCount;
                        this.YCount2 = this.YCount;
                    }

                    // Random.Range on ints excludes the upper bound, so randX runs from 1 to
                    // XCount and randY from 1 to YCount.
                    this.randX = UnityEngine.Random.Range(1, this.XCount + 1);
                    this.randY = UnityEngine.Random.Range(1, this.YCount + 1);
                    this.XPos = this.xScale * this.randX;
                    this.YPos = this.yScale * this.randY;
                    GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.XPos, this.YPos);
                    this.dealtime = this.aniSpeed;
                }
            }
            else
            {
                // The next step happens on the first frame this reaches 0 or below.
                this.dealtime -= Time.deltaTime;
            }
        }

        // The flash changes every frame, not on the aniSpeed timer; startSee makes the first flash
        // grey instead of black.
        if (this.cBlink.activeBlink)
        {
            GetComponent<Renderer>().material.SetColor("_TintColor", new Color(this.toggle, this.toggle, this.toggle));
            if (this.toggle == 0)
            {
                this.toggle = 0.5f;
            }
            else
            {
                this.toggle = 0;
            }
        }

        // Copy the camera's Euler angles and add the fixed rotationbilbod offset.
        if (this.cBillboard.bilbodFlag && this.cBillboard.mcamera != (GameObject)null)
        {
            transform.eulerAngles = this.cBillboard.mcamera.transform.eulerAngles + this.cBillboard.rotationbilbod;
        }
    }

    public virtual void Main()
    {
    }
}
