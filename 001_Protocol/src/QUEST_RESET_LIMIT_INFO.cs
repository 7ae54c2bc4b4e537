using System;

/// <summary>
/// What a chapter allows for each of its five reset types (quest_reset_limit_info table): reset,
/// complete and chapter start, 1 allowed.
/// </summary>
public class QUEST_RESET_LIMIT_INFO
{
    public Int16 i16Chapter;
    public Int32[] i32IsReset = new Int32[5];
    public Int32[] i32IsComplete = new Int32[5];
    public Int32[] i32ChapterStart = new Int32[5];
}
