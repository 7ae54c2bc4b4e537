/*
 * Draws a scrolling on-screen text log with Unity's immediate-mode GUI. AddMesg feeds lines in and
 * keeps at most Capacity of them, while OnGUI renders them on every GUI event. Once the Close
 * button is pressed, nothing in this class turns drawing back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogView : MonoBehaviour
{
    private Rect boxRect = new Rect(0f, 0f, 0f, 0f);
    private float LineHeight;
    private Vector2 scrollPos = Vector2.zero;
    private List<string> logList = new List<string>();

    public int Capacity = 500;

    private bool wDraw = true;

    private void Start()
    {
        this.boxRect.x = 10f;
        this.boxRect.y = 10f;
        this.boxRect.width = ((float) Screen.width) * 0.99f;
        // Integer division happens before the cast, so a 1081-pixel screen gives a 540-pixel box.
        this.boxRect.height = (float) (Screen.height / 2);
        this.LineHeight = 30f;
    }

    private void OnGUI()
    {
        if (this.wDraw)
        {
            GUI.Box(this.boxRect, string.Empty);
            GUILayout.BeginArea(this.boxRect);
            this.scrollPos = GUILayout.BeginScrollView(this.scrollPos, false, true, new GUILayoutOption[0]);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            foreach (string str in this.logList)
            {
                GUILayout.Label(str, new GUILayoutOption[0]);
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            if (GUILayout.Button("Close", new GUILayoutOption[0]))
            {
                this.wDraw = !this.wDraw;
            }
            GUILayout.EndArea();
        }
    }

    public void AddMesg(string mesg)
    {
        // With Capacity 500 and 500 lines held, the oldest line is dropped before appending, so
        // the count stays at 500.
        if (this.Capacity <= this.logList.Count)
        {
            this.logList.RemoveAt(0);
        }
        this.logList.Add(mesg);
        this.scrollPos.y += this.LineHeight;
    }

    public void Clear()
    {
        this.logList.Clear();
    }
}
