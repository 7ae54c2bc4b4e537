/*
 * Loads the reserved-word table (tag "ReservedWord") into one lazily created instance and uses
 * those words to mask or detect them in user text. ParseRowData stores each row under a running
 * index, so the words are keyed 0, 1, 2 and so on in load order. ReservedWordKey replaces every
 * match with a single text from the interface text table. ReservedWordKeyFromNormalText replaces
 * each match with asterisks of the same length, and IsReservedWord only reports whether any word
 * occurs. Both replacing methods reuse one shared StringBuilder, so each call overwrites the
 * buffer's previous contents; the returned string is a separate copy.
 */
using static ValtaNix.NDataReader;
using System;
using System.Collections.Generic;
using System.Text;
using TsLibs;
using UnityEngine;
using UnityEngine.UI;

public class BASE_RESERVEDWORD_Manager : NrTableBase
{
    private BASE_RESERVEDWORD_Manager(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        this.WordIndex = 0;
        this.InfoHash = new Dictionary<int, ReservedWord>();
        // Shared work buffer with an initial capacity of 1024 characters; both replacing methods
        // set its Length to 0 before use.
        this.m_convert = new StringBuilder(0x400);
        base.XMLTagName = "ReservedWord";
    }

    public static BASE_RESERVEDWORD_Manager GetInstance()
    {
        // The instance is created on the first call, with the table path from
        // CDefinePath.ReservedWordURL; later calls return the same object.
        if (Instance == null)
        {
            Instance = new BASE_RESERVEDWORD_Manager(CDefinePath.ReservedWordURL);
        }
        return Instance;
    }

    [Obsolete]
    public string ReservedWordKey(string _InputText, int _indx)
    {
        return _InputText;
    }

    public string ReservedWordKey(string _InputText)
    {
        // Fetched once per call and used for every match, whatever the word's length. For example,
        // "abc" with reserved word "b" becomes "a" + replacement + "c".
        string replaceText = NrTSingleton<TableText>.Instance.GetTextByInterface("3099");
        this.m_convert.Length = 0;
        this.m_convert.Append(_InputText);
        using (Dictionary<int, ReservedWord>.ValueCollection.Enumerator enumerator = this.InfoHash.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ReservedWord reservedWord = enumerator.Current;
                // StringBuilder.Replace throws ArgumentException for an empty word.
                // ArgumentOutOfRangeException derives from ArgumentException, so it must be caught
                // first to reach its own handler. Either way the error is logged and the loop goes
                // on to the next word.
                try
                {
                    this.m_convert.Replace(reservedWord.Word, replaceText);
                }
                catch (ArgumentOutOfRangeException exception)
                {
                    TsLog.LogError("[ReversedWord] ReservedWordKey() => not enough string buffer({1}) : {0}", new object[] { exception, reservedWord.Word });
                }
                catch (ArgumentException exception)
                {
                    TsLog.LogError("[ReversedWord] ReservedWordKey() => oldString length is 0 : {0}", new object[] { exception });
                }
            }
        }
        return this.m_convert.ToString();
    }

    public string ReservedWordKeyFromNormalText(string _InputText)
    {
        StringBuilder builder = new StringBuilder(0x80);
        this.m_convert.Length = 0;
        this.m_convert.Append(_InputText);
        using (Dictionary<int, ReservedWord>.ValueCollection.Enumerator enumerator = this.InfoHash.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ReservedWord reservedWord = enumerator.Current;
                try
                {
                    // The mask is rebuilt for each word so its length matches the word's length.
                    // For example, "cat" becomes "***".
                    builder.Length = 0;
                    for (int i = 0; i < reservedWord.Word.Length; i++)
                    {
                        builder.Append("*");
                    }
                    this.m_convert.Replace(reservedWord.Word, builder.ToString());
                }
                catch (ArgumentOutOfRangeException exception)
                {
                    TsLog.LogError("[ReversedWord] ReservedWordKey() => not enough string buffer({1}) : {0}", new object[] { exception, reservedWord.Word });
                }
                catch (ArgumentException exception)
                {
                    TsLog.LogError("[ReversedWord] ReservedWordKey() => oldString length is 0 : {0}", new object[] { exception });
                }
            }
        }
        return this.m_convert.ToString();
    }

    public bool IsReservedWord(string _InputText)
    {
        using (Dictionary<int, ReservedWord>.ValueCollection.Enumerator enumerator = this.InfoHash.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                // This is a substring test, not a whole-word test: "abc" matches the word "b". It
                // returns on the first hit, and an empty word would match any input because
                // Contains("") is true.
                if (_InputText.Contains(enumerator.Current.Word))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public override void ParseRowData(Row tsRow)
    {
        ReservedWord word = new ReservedWord();
        word.SetData(tsRow);
        // InfoHash is only filled here and WordIndex only grows, so this check passes for every
        // row. Duplicate words are therefore kept as separate entries.
        if (!this.InfoHash.ContainsKey(this.WordIndex))
        {
            this.InfoHash.Add(this.WordIndex, word);
            this.WordIndex++;
        }
    }

    private static BASE_RESERVEDWORD_Manager Instance = null;
    private Dictionary<int, ReservedWord> InfoHash;
    private StringBuilder m_convert;
    private int WordIndex;
}
