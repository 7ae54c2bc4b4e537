/*
 * Holds one row of a list box as a fixed array of per-column NewListItemData slots, each carrying
 * a payload, callbacks and flags for that cell. Most setters come in two forms. The index form
 * writes to the slot only when the index lies inside the column count, and otherwise does nothing.
 * The name form turns a parser name into an index through the owning NewListBox and then calls the
 * index form. A row built without a list box cannot resolve names, so every name-based call logs
 * an error and changes nothing; besides the columns, the row keeps an enable flag and an untyped
 * tag object.
 */
namespace UnityForms
{
    using UnityEngine;

    public class NewListItem
    {
        /// <summary>
        /// One slot per column, all created up front in the constructor so setters can write fields
        /// without null checks; its length equals m_nMaxCoulmnNum.
        /// </summary>
        private NewListItemData[] m_itemDataList;
        /// <summary>
        /// Owning list box, used only to map parser names to column indexes; null when the row was
        /// built from a column count alone.
        /// </summary>
        private NewListBox m_ListBoxData;
        /// <summary>
        /// Caller-defined tag for the whole row, reached through Data and not read by any method
        /// here.
        /// </summary>
        private object m_kData;
        /// <summary>
        /// Reads listBox.ColumnNum in the constructor chain before this body runs, so listBox must
        /// not be null; storing the list box afterwards is what makes name-based access work.
        /// </summary>
        public NewListItem(NewListBox listBox) : this(listBox.ColumnNum, true)
        {
            this.m_ListBoxData = listBox;
        }

        /// <summary>
        /// Leaves the list box unset, so only the index-based setters and GetData(int) have any
        /// effect on rows made this way.
        /// </summary>
        public NewListItem(int maxNum) : this(maxNum, true)
        {
        }

        /// <summary>
        /// Row-level switch read back through GetEnable; it is separate from the per-column enable
        /// flag inside each slot.
        /// </summary>
        private bool m_bEnable;
        /// <summary>
        /// Number of valid columns; every index check tests 0 &lt;= index &lt; this value.
        /// </summary>
        private int m_nMaxCoulmnNum;
        /// <summary>
        /// The first assignments to m_bEnable and m_nMaxCoulmnNum are replaced further down, so the
        /// final state comes from the arguments. A negative maxNum makes the array allocation
        /// throw, and zero gives a row where every index setter does nothing and GetData returns
        /// null.
        /// </summary>
        public NewListItem(int maxNum, bool enable)
        {
            this.m_bEnable = true;
            this.m_nMaxCoulmnNum = 1;
            this.m_nMaxCoulmnNum = maxNum;
            this.m_itemDataList = new NewListItemData[maxNum];
            // Fill every slot with a fresh record so a column no caller ever sets still holds the
            // defaults: visible, enabled, empty texture key.
            for (int i = 0; i < maxNum; i++)
            {
                this.m_itemDataList[i] = new NewListItemData();
            }
            this.m_bEnable = enable;
            this.m_kData = null;
        }

        /// <summary>
        /// Unlike the list-box constructor, the column count here comes from maxNum and need not
        /// match listBox.ColumnNum. Names are still resolved by the list box, so with maxNum 3 a
        /// name that maps to column 4 is ignored.
        /// </summary>
        public NewListItem(NewListBox listBox, int maxNum, bool enable)
        {
            this.m_bEnable = true;
            this.m_nMaxCoulmnNum = 1;
            this.m_ListBoxData = listBox;
            this.m_nMaxCoulmnNum = maxNum;
            this.m_itemDataList = new NewListItemData[maxNum];
            for (int i = 0; i < maxNum; i++)
            {
                this.m_itemDataList[i] = new NewListItemData();
            }
            this.m_bEnable = enable;
            this.m_kData = null;
        }

        public object Data
        {
            get
            {
                return this.m_kData;
            }
            set
            {
                this.m_kData = value;
            }
        }

        public void SetEnable(bool flag)
        {
            this.m_bEnable = flag;
        }

        public bool GetEnable()
        {
            return this.m_bEnable;
        }

        /// <summary>
        /// Returns the slot itself rather than a copy, so changes the caller makes show up in the
        /// row; on a three-column row an index of 3 or -1 gives null.
        /// </summary>
        public NewListItemData GetData(int index)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                return this.m_itemDataList[index];
            }
            return null;
        }

        /// <summary>
        /// Yields null when the name cannot be resolved (a negative index, including the -1 from a
        /// row with no list box) and also when the name maps past this row's column count.
        /// </summary>
        public NewListItemData GetData(string parserName)
        {
            int idx = this.GetIdx(parserName);
            if (idx < 0)
            {
                return null;
            }
            if ((0 <= idx) && (this.m_nMaxCoulmnNum > idx))
            {
                return this.m_itemDataList[idx];
            }
            return null;
        }

        /// <summary>
        /// Hands the lookup to the owning list box; when there is none it logs an error naming
        /// parserName and returns -1, which every caller's range check then rejects.
        /// </summary>
        public int GetIdx(string parserName)
        {
            if (this.m_ListBoxData == null)
            {
                TsLog.LogError("등록된 뉴 리스트 박스가 없습니다 - {0}", new object[] { parserName });
                return -1;
            }
            return this.m_ListBoxData.GetIdx(parserName);
        }

        /// <summary>
        /// Changes only the per-column enable flag and leaves the content and callbacks untouched.
        /// </summary>
        public void SetListItemEnable(int index, bool enable)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].enable = enable;
            }
        }

        /// <summary>
        /// Every name form follows this pattern, so a name that resolves outside the row leaves the
        /// row unchanged without any error beyond GetIdx's own log.
        /// </summary>
        public void SetListItemEnable(string parserName, bool enable)
        {
            this.SetListItemEnable(this.GetIdx(parserName), enable);
        }

        /// <summary>
        /// Also replaces the slot's texture key, overwriting one set earlier by SetTextureKey.
        /// </summary>
        public void SetListItemEnable(int index, bool enable, string a_strTextureKey)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].enable = enable;
                this.m_itemDataList[index].m_strTextureKey = a_strTextureKey;
            }
        }

        public void SetListItemEnable(string parserName, bool enable, string a_strTextureKey)
        {
            this.SetListItemEnable(this.GetIdx(parserName), enable, a_strTextureKey);
        }

        /// <summary>
        /// Writes enable, texture key and realData together; the text is stored in realData as a
        /// plain object.
        /// </summary>
        public void SetListItemEnable(int index, bool enable, string a_strTextureKey, string text)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].enable = enable;
                this.m_itemDataList[index].m_strTextureKey = a_strTextureKey;
                this.m_itemDataList[index].realData = text;
            }
        }

        public void SetListItemEnable(string parserName, bool enable, string a_strTextureKey, string text)
        {
            this.SetListItemEnable(this.GetIdx(parserName), enable, a_strTextureKey, text);
        }

        /// <summary>
        /// realData is one untyped field shared by all payload overloads. Whichever overload runs
        /// last decides what the slot holds: a string here, and in the others a boxed int, a
        /// Texture2D, a loader, a GameItem and so on.
        /// </summary>
        public void SetListItemData(int index, string text)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = text;
            }
        }

        public void SetListItemData(string parserName, string text)
        {
            this.SetListItemData(this.GetIdx(parserName), text);
        }

        /// <summary>
        /// Every trailing parameter defaults to null, so a call such as SetFloatListItemData(0,
        /// 0.5f) also clears data, eventDelegate, downDelegate and clampValueDelegate on column 0.
        /// Use SetListItemData(int, float) to change only the value.
        /// </summary>
        public void SetFloatListItemData(int index, float value, object data = null, EZValueChangedDelegate eventDelegate = null, EZValueChangedDelegate downDelegate = null, ClampValueDelegate clampValueFunc = null)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].m_fValue = value;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
                this.m_itemDataList[index].downDelegate = downDelegate;
                this.m_itemDataList[index].clampValueDelegate = clampValueFunc;
            }
        }

        public void SetFloatListItemData(string parserName, float value, object data = null, EZValueChangedDelegate eventDelegate = null, EZValueChangedDelegate downDelegate = null, ClampValueDelegate clampValueFunc = null)
        {
            this.SetFloatListItemData(this.GetIdx(parserName), value, data, eventDelegate, downDelegate, clampValueFunc);
        }

        /// <summary>
        /// Writes only m_fValue, leaving realData, data and all callbacks as they were.
        /// </summary>
        public void SetListItemData(int index, float a_fValue)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].m_fValue = a_fValue;
            }
        }

        public void SetListItemData(string parserName, float a_fValue)
        {
            this.SetListItemData(this.GetIdx(parserName), a_fValue);
        }

        /// <summary>
        /// Puts the float in m_fValue and the string in realData, replacing whatever realData held
        /// before.
        /// </summary>
        public void SetListItemData(int index, float a_fValue, string _texture_style2)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].m_fValue = a_fValue;
                this.m_itemDataList[index].realData = _texture_style2;
            }
        }

        public void SetListItemData(string parserName, float a_fValue, string _texture_style2)
        {
            this.SetListItemData(this.GetIdx(parserName), a_fValue, _texture_style2);
        }

        /// <summary>
        /// The int goes into realData as a boxed object, not into m_fValue, which stays unchanged.
        /// </summary>
        public void SetListItemData(int index, int a_nValue)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = a_nValue;
            }
        }

        public void SetListItemData(string parserName, int a_nValue)
        {
            this.SetListItemData(this.GetIdx(parserName), a_nValue);
        }

        /// <summary>
        /// Sets visible, not enable; a column hidden this way keeps its enable state and its
        /// content.
        /// </summary>
        public void SetListItemData(int index, bool visible)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].visible = visible;
            }
        }

        public void SetListItemData(string parserName, bool visible)
        {
            this.SetListItemData(this.GetIdx(parserName), visible);
        }

        public void SetListItemData(int index, Texture2D a_cTexture2D)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = a_cTexture2D;
            }
        }

        public void SetListItemData(string parserName, Texture2D a_cTexture2D)
        {
            this.SetListItemData(this.GetIdx(parserName), a_cTexture2D);
        }

        /// <summary>
        /// Replaces only the click callback; passing null removes it.
        /// </summary>
        public void SetListItemData(int index, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), eventDelegate);
        }

        /// <summary>
        /// Sets text, tag and click callback together; downDelegate and releaseDelegate keep
        /// whatever was set before.
        /// </summary>
        public void SetListItemData(int index, string text, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = text;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, string text, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), text, data, eventDelegate);
        }

        /// <summary>
        /// Chosen for an EZValueChangedDelegate argument. The overload of the same shape taking
        /// EZKeyboardCommitDelegate writes keyCommitDelegate instead, and neither one touches
        /// realData.
        /// </summary>
        public void SetListItemData(int index, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), data, eventDelegate);
        }

        public void SetListItemData(int index, string _text, object data, EZValueChangedDelegate eventDelegate, EZValueChangedDelegate downDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = _text;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
                this.m_itemDataList[index].downDelegate = downDelegate;
            }
        }

        public void SetListItemData(string parserName, string _text, object data, EZValueChangedDelegate eventDelegate, EZValueChangedDelegate downDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), _text, data, eventDelegate, downDelegate);
        }

        /// <summary>
        /// Long-press callback, stored apart from the click, down and release callbacks.
        /// </summary>
        public void SetListItemDataLongTab(int index, EZValueChangedDelegate longTapDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].longClickDelegate = longTapDelegate;
            }
        }

        /// <summary>
        /// Repeats the index form's range check inline instead of calling it, with the same result:
        /// an unresolved name changes nothing.
        /// </summary>
        public void SetListItemDataLongTab(string parserName, EZValueChangedDelegate longTapDelegate)
        {
            int idx = this.GetIdx(parserName);
            if ((0 <= idx) && (this.m_nMaxCoulmnNum > idx))
            {
                this.m_itemDataList[idx].longClickDelegate = longTapDelegate;
            }
        }

        public void SetListItemData(int index, string _text, object data, EZValueChangedDelegate eventDelegate, EZValueChangedDelegate downDelegate, EZValueChangedDelegate releaseDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
                this.m_itemDataList[index].downDelegate = downDelegate;
                this.m_itemDataList[index].releaseDelegate = releaseDelegate;
            }
        }

        public void SetListItemData(string parserName, string _text, object data, EZValueChangedDelegate eventDelegate, EZValueChangedDelegate downDelegate, EZValueChangedDelegate releaseDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), _text, data, eventDelegate, downDelegate, releaseDelegate);
        }

        /// <summary>
        /// The text comes before the texture key and both are strings, so swapping them still
        /// compiles and puts the key into realData.
        /// </summary>
        public void SetListItemData(int index, string text, string a_strTextureKey, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = text;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
                this.m_itemDataList[index].m_strTextureKey = a_strTextureKey;
            }
        }

        public void SetListItemData(string parserName, string text, string a_strTextureKey, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), text, a_strTextureKey, data, eventDelegate);
        }

        /// <summary>
        /// Adds the gray flag; passing false clears a gray state set earlier by SetGrayColor.
        /// </summary>
        public void SetListItemData(int index, string text, string a_strTextureKey, bool a_isGrayTexture, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = text;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
                this.m_itemDataList[index].m_strTextureKey = a_strTextureKey;
                this.m_itemDataList[index].isGrayTexture = a_isGrayTexture;
            }
        }

        public void SetListItemData(string parserName, string text, string a_strTextureKey, bool a_isGrayTexture, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), text, a_strTextureKey, a_isGrayTexture, data, eventDelegate);
        }

        /// <summary>
        /// Here the string is a texture key, not text: realData is left alone, while data is
        /// replaced.
        /// </summary>
        public void SetListItemData(int index, string a_strTextureKey, object data)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].m_strTextureKey = a_strTextureKey;
            }
        }

        public void SetListItemData(string parserName, string a_strTextureKey, object data)
        {
            this.SetListItemData(this.GetIdx(parserName), a_strTextureKey, data);
        }

        /// <summary>
        /// The loader is kept in realData as an object, replacing any text or other payload there.
        /// </summary>
        public void SetListItemData(int index, UIBaseInfoLoder loader)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = loader;
            }
        }

        public void SetListItemData(string parserName, UIBaseInfoLoder loader)
        {
            this.SetListItemData(this.GetIdx(parserName), loader);
        }

        public void SetListItemData(int index, UIBaseInfoLoder loader, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = loader;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, UIBaseInfoLoder loader, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), loader, data, eventDelegate);
        }

        public void SetListItemData(int index, Plugin_Item.GameItem item)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = item;
            }
        }

        public void SetListItemData(string parserName, Plugin_Item.GameItem item)
        {
            this.SetListItemData(this.GetIdx(parserName), item);
        }

        public void SetListItemData(int index, CHARKIND_INFO charKindInfo, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = charKindInfo;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, CHARKIND_INFO charKindInfo, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), charKindInfo, data, eventDelegate);
        }

        /// <summary>
        /// Skill data is stored in realData; data and the click callback keep their earlier values,
        /// unlike the four-argument overload.
        /// </summary>
        public void SetListItemData(int index, Protocol.Plugin.Define.BATTLESKILL_DATA magicData)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = magicData;
            }
        }

        public void SetListItemData(string parserName, Protocol.Plugin.Define.BATTLESKILL_DATA magicData)
        {
            this.SetListItemData(this.GetIdx(parserName), magicData);
        }

        public void SetListItemData(int index, Protocol.Plugin.Define.BATTLESKILL_DATA magicData, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = magicData;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, Protocol.Plugin.Define.BATTLESKILL_DATA magicData, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), magicData, data, eventDelegate);
        }

        public void SetListItemData(int index, Texture2D _Texture, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = _Texture;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, Texture2D _Texture, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), _Texture, data, eventDelegate);
        }

        public void SetListItemData(int index, Protocol.Plugin.Define.NrListBoxGeneral _general, object data, EZValueChangedDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].realData = _general;
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].eventDelegate = eventDelegate;
            }
        }

        public void SetListItemData(string parserName, Protocol.Plugin.Define.NrListBoxGeneral _general, object data, EZValueChangedDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), _general, data, eventDelegate);
        }

        /// <summary>
        /// Writes data and keyCommitDelegate but leaves any earlier validationDelegate in place;
        /// SetListItemDataWithValidation replaces or clears it.
        /// </summary>
        public void SetListItemData(int index, object data, EZKeyboardCommitDelegate eventDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].keyCommitDelegate = eventDelegate;
            }
        }

        public void SetListItemDataWithValidation(string parserName, object data, EZKeyboardCommitDelegate eventDelegate, ValidationDelegate validationDelegate)
        {
            this.SetListItemDataWithValidation(this.GetIdx(parserName), data, eventDelegate, validationDelegate);
        }

        /// <summary>
        /// Sets all three in one step, so passing a null validator removes one set before.
        /// </summary>
        public void SetListItemDataWithValidation(int index, object data, EZKeyboardCommitDelegate eventDelegate, ValidationDelegate validationDelegate)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].data = data;
                this.m_itemDataList[index].keyCommitDelegate = eventDelegate;
                this.m_itemDataList[index].validationDelegate = validationDelegate;
            }
        }

        public void SetListItemData(string parserName, object data, EZKeyboardCommitDelegate eventDelegate)
        {
            this.SetListItemData(this.GetIdx(parserName), data, eventDelegate);
        }

        /// <summary>
        /// Both bounds start at long.MinValue in every new slot, so until this is called min and
        /// max are equal at that value; the arguments are stored as given, with no check that min
        /// &lt;= max.
        /// </summary>
        public void SetListItemDataMinMax(int index, long min, long max)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].minValue = min;
                this.m_itemDataList[index].maxValue = max;
            }
        }

        public void SetListItemDataMinMax(string parserName, long min, long max)
        {
            this.SetListItemDataMinMax(this.GetIdx(parserName), min, max);
        }

        /// <summary>
        /// Overwrites only the texture key, leaving enable, content and callbacks as they were.
        /// </summary>
        public void SetTextureKey(int index, string textureKey)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].m_strTextureKey = textureKey;
            }
        }

        public void SetTextureKey(string parserName, string textureKey)
        {
            this.SetTextureKey(this.GetIdx(parserName), textureKey);
        }

        /// <summary>
        /// Only turns gray on; the overload taking a bool is the way to turn it off.
        /// </summary>
        public void SetGrayColor(int index)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].isGrayTexture = true;
            }
        }

        public void SetGrayColor(string parserName)
        {
            this.SetGrayColor(this.GetIdx(parserName));
        }

        public void SetGrayColor(int index, bool use)
        {
            if ((0 <= index) && (this.m_nMaxCoulmnNum > index))
            {
                this.m_itemDataList[index].isGrayTexture = use;
            }
        }

        public void SetGrayColor(string parserName, bool use)
        {
            this.SetGrayColor(this.GetIdx(parserName), use);
        }

        /// <summary>
        /// Mutable per-column record with public fields; GetData hands out the instance itself, so
        /// readers and setters share one object.
        /// </summary>
        public class NewListItemData
        {
            public object realData;
            public object data;
            public EZValueChangedDelegate eventDelegate;
            public EZValueChangedDelegate downDelegate;
            public EZValueChangedDelegate releaseDelegate;
            public EZValueChangedDelegate longClickDelegate;
            public EZKeyboardCommitDelegate keyCommitDelegate;
            public ClampValueDelegate clampValueDelegate;
            public ValidationDelegate validationDelegate;
            public bool isGrayTexture;
            public float m_fValue;
            public float m_fDefaultValue;
            public string m_strTextureKey;
            public bool visible;
            public bool enable;
            public long maxValue;
            public long minValue;

            /// <summary>
            /// Defaults are shown, enabled, an empty texture key and both limits at long.MinValue.
            /// Every other field keeps the language default of null, false or zero.
            /// </summary>
            public NewListItemData()
            {
                this.m_strTextureKey = string.Empty;
                this.visible = true;
                this.enable = true;
                this.maxValue = -9223372036854775808L;
                this.minValue = -9223372036854775808L;
                this.realData = null;
                this.eventDelegate = null;
                this.data = null;
                this.visible = true;
            }
        }
    }
}
