using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityForms;

/// <summary>
/// Builds a window's panel and controls from its UI file: the text file Resources/UIBase/PATH.
/// A line of the file is either the window's line, "Window" then KEY=VALUE fields, or a control's
/// line, its class (Label, Button, DrawTexture...), its name (the name the window looks it up by)
/// then KEY=VALUE fields; the fields are separated by tabs, '#' starts a comment line. The keys
/// are the column names of eUIWindowType and eUIControlType without their number
/// (LocationX, SizeWidth, Layer, Text...); a control's location is measured from the window's top
/// left, x across and y down. A NewListBox's ObjectData names the UI file of its rows: the controls
/// of that file are the columns of a row.
/// LoadFileAll makes the window and all its controls; LoadFile makes the window and keeps the file
/// so that CreateControl makes the controls one by one; LoadSubFile reads a file whose controls
/// CreateControl then puts in the window ForceSet_Dlg names.
/// </summary>
public class UIBaseFileManager : NrTSingleton<UIBaseFileManager>
{
	public const string UI_FILE_ROOT = "UIBase/";
	/// <summary>
	/// LoadFileAllPlatform's files are this platform's: their names end in this.
	/// </summary>
	public const string PLATFORM_POSTFIX = "_mobile";

	public enum EUIBASE_FILE_LIST
	{
		DLG_TerritoryButtons_mobile,
		DLG_Will_mobile,
		DLG_ServerInfo_mobile,
		DLG_monarchinfo_mobile,
		DLG_CharInfoBtn_mobile,
	}

	class UIFileLine
	{
		public string type;
		public string name;
		public readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string Get(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public float GetFloat(string key)
		{
			return float.Parse(Get(key, "0"), CultureInfo.InvariantCulture);
		}

		public bool GetBool(string key)
		{
			string value = Get(key, "false");
			return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
		}
	}

	class UIFile
	{
		public string path;
		public UIFileLine window = new UIFileLine();
		public readonly List<UIFileLine> controls = new List<UIFileLine>();

		public UIFileLine Find(string name)
		{
			for (int i = 0; i < controls.Count; i++)
			{
				if (controls[i].name == name)
					return controls[i];
			}
			return null;
		}
	}

	private static readonly HashSet<string> s_WindowKeys = KeysOf(typeof(eUIWindowType));
	private static readonly HashSet<string> s_ControlKeys = KeysOf(typeof(eUIControlType));

	private readonly Dictionary<string, UIFile> m_Files = new Dictionary<string, UIFile>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// The file read last and the window CreateControl puts controls in.
	/// </summary>
	private UIFile m_File;
	private EzForm m_Form;

	private UIBaseFileManager()
	{
	}

	#region reading

	/// <summary>
	/// "e05_SizeWidth" gives "SizeWidth".
	/// </summary>
	private static HashSet<string> KeysOf(Type columns)
	{
		HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		foreach (string name in Enum.GetNames(columns))
		{
			int cut = name.IndexOf('_');
			keys.Add(cut >= 0 ? name.Substring(cut + 1) : name);
		}
		return keys;
	}

	private UIFile Read(string path)
	{
		UIFile file;
		if (m_Files.TryGetValue(path, out file))
			return file;

		TextAsset textAsset = Resources.Load(UI_FILE_ROOT + path, typeof(TextAsset)) as TextAsset;
		if (textAsset == null)
		{
			TsLog.LogError("UIBaseFileManager: no UI file {0}{1}", UI_FILE_ROOT, path);
			return null;
		}

		file = new UIFile();
		file.path = path;
		string[] lines = textAsset.text.Split('\n');
		for (int n = 0; n < lines.Length; n++)
		{
			string line = lines[n].Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;

			string[] fields = line.Split('\t');
			UIFileLine entry;
			int first;
			HashSet<string> keys;
			if (fields[0] == "Window")
			{
				entry = file.window;
				first = 1;
				keys = s_WindowKeys;
			}
			else
			{
				if (fields.Length < 2)
				{
					TsLog.LogWarning("UIBaseFileManager: {0} line {1}: a control without a name", path, n + 1);
					continue;
				}
				entry = new UIFileLine();
				entry.type = fields[0].Trim();
				entry.name = fields[1].Trim();
				file.controls.Add(entry);
				first = 2;
				keys = s_ControlKeys;
			}

			for (int i = first; i < fields.Length; i++)
			{
				string field = fields[i].Trim();
				if (field.Length == 0)
					continue;
				int eq = field.IndexOf('=');
				string key = eq > 0 ? field.Substring(0, eq).Trim() : field;
				if (eq <= 0 || !keys.Contains(key))
				{
					TsLog.LogWarning("UIBaseFileManager: {0} line {1}: no column {2}", path, n + 1, key);
					continue;
				}
				entry.values[key] = field.Substring(eq + 1);
			}
		}

		m_Files[path] = file;
		return file;
	}

	#endregion

	#region windows

	public bool LoadFileAll(eUIOsType osType, ref EzForm form, string path, G_ID windowID, bool bCloseButton)
	{
		if (!LoadFile(osType, ref form, path, windowID, bCloseButton))
			return false;

		for (int i = 0; i < m_File.controls.Count; i++)
		{
			Make(m_File.controls[i], null);
		}
		return true;
	}

	public bool LoadFileAll(eUIOsType osType, ref EzForm form, string path, int windowID, bool bCloseButton)
	{
		return LoadFileAll(osType, ref form, path, (G_ID)windowID, bCloseButton);
	}

	public bool LoadFileAll(eUIOsType osType, ref EzForm form, string path, G_ID windowID)
	{
		return LoadFileAll(osType, ref form, path, windowID, false);
	}

	public bool LoadFileAll(eUIOsType osType, ref EzForm form, string path, int windowID)
	{
		return LoadFileAll(osType, ref form, path, (G_ID)windowID, false);
	}

	public bool LoadFileAll(eUIOsType osType, EzForm form, string path, G_ID windowID, bool bCloseButton)
	{
		return LoadFileAll(osType, ref form, path, windowID, bCloseButton);
	}

	public bool LoadFileAll(eUIOsType osType, EzForm form, string path)
	{
		return LoadFileAll(osType, ref form, path, (G_ID)form.WindowID, false);
	}

	public bool LoadFileAll(ref EzForm form, string path, G_ID windowID)
	{
		return LoadFileAll(eUIOsType.eMOBILE, ref form, path, windowID, false);
	}

	public bool LoadFileAll(ref EzForm form, string path, G_ID windowID, bool bCloseButton)
	{
		return LoadFileAll(eUIOsType.eMOBILE, ref form, path, windowID, bCloseButton);
	}

	public bool LoadFileAll(EzForm form, string path, G_ID windowID)
	{
		return LoadFileAll(eUIOsType.eMOBILE, ref form, path, windowID, false);
	}

	/// <summary>
	/// The same as LoadFileAll, for a file named without its platform's ending.
	/// </summary>
	public bool LoadFileAllPlatform(ref EzForm form, string path, G_ID windowID, bool bCloseButton)
	{
		return LoadFileAll(eUIOsType.eMOBILE, ref form, path + PLATFORM_POSTFIX, windowID, bCloseButton);
	}

	public bool LoadFileAllPlatform(ref EzForm form, string path, G_ID windowID)
	{
		return LoadFileAllPlatform(ref form, path, windowID, false);
	}

	public bool LoadFileAllPlatform(ref EzForm form, string path, int windowID, bool bCloseButton)
	{
		return LoadFileAllPlatform(ref form, path, (G_ID)windowID, bCloseButton);
	}

	public bool LoadFileAllPlatform(EzForm form, string path)
	{
		return LoadFileAllPlatform(ref form, path, (G_ID)form.WindowID, false);
	}

	public bool LoadUIBaseFile(EzForm form, string path)
	{
		return LoadFileAll(eUIOsType.eMOBILE, ref form, path, (G_ID)form.WindowID, false);
	}

	/// <summary>
	/// Makes the window's panel, sized and placed as its file says, and keeps the file for
	/// CreateControl. A window whose file is missing gets an empty panel, and false.
	/// </summary>
	public bool LoadFile(eUIOsType osType, ref EzForm form, string path, G_ID windowID, bool bCloseButton)
	{
		UIFile file = Read(path);
		UIFileLine window = file != null ? file.window : new UIFileLine();

		Vector3 location = new Vector3(window.GetFloat("LocationX"), window.GetFloat("LocationY"), 0f);
		EzFormPanel panel = form.CreateInteractivePanel(windowID, location, bCloseButton || window.GetBool("CloseButton"), form.TopMost);
		panel.resourceFileName = path;
		form.SetSize(window.GetFloat("SizeWidth"), window.GetFloat("SizeHeight"));

		m_Form = form;
		m_File = file;
		return file != null;
	}

	/// <summary>
	/// Reads a file for CreateControl without making a window; the window is named next with
	/// ForceSet_Dlg.
	/// </summary>
	public bool LoadSubFile(string path)
	{
		m_File = Read(path);
		return m_File != null;
	}

	/// <summary>
	/// The window CreateControl puts the next controls in; made (loaded, and given its panel when its
	/// class makes none) when it is not open yet, as the world map's sub-dialogs name their window.
	/// </summary>
	public void ForceSet_Dlg(G_ID windowID)
	{
		m_Form = NrTSingleton<FormsManager>.Instance.LoadForm(windowID);
		if (m_Form != null && m_Form.InteractivePanel == null)
			m_Form.CreateInteractivePanel(windowID, Vector3.zero, false, false);
		if (m_Form == null)
		{
			TsLog.LogWarning("UIBaseFileManager: ForceSet_Dlg({0}): no such window", windowID);
		}
	}

	#endregion

	#region controls

	/// <summary>
	/// Makes the control of that name from the file read last, in the current window, and hands
	/// it back; false when the file has no such control or it is not a T.
	/// </summary>
	public bool CreateControl<T>(ref T control, string name) where T : class
	{
		if (m_File == null)
		{
			TsLog.LogWarning("UIBaseFileManager: CreateControl({0}) with no file read", name);
			return false;
		}
		UIFileLine line = m_File.Find(name);
		if (line == null)
		{
			TsLog.LogWarning("UIBaseFileManager: {0} has no control {1}", m_File.path, name);
			return false;
		}
		control = Make(line, typeof(T)) as T;
		return control != null;
	}

	private static Type ControlType(string name)
	{
		Type type = typeof(UIBaseFileManager).Assembly.GetType("UnityForms." + name);
		if (type == null)
			type = typeof(UIBaseFileManager).Assembly.GetType(name);
		return type;
	}

	/// <summary>
	/// A control of the line's class under the current window's panel, registered under its name;
	/// null, with a warning, when the line's class is no control or not a wanted.
	/// </summary>
	private Component Make(UIFileLine line, Type wanted)
	{
		if (m_Form == null || m_Form.InteractivePanel == null)
		{
			TsLog.LogWarning("UIBaseFileManager: no window for control {0}", line.name);
			return null;
		}
		Component control = MakeUnder(line, wanted, m_Form.InteractivePanel.transform);
		if (control != null)
		{
			m_Form.AddDictionaryControl(line.name, (IUIObject)control);
		}
		return control;
	}

	private Component MakeUnder(UIFileLine line, Type wanted, Transform parent)
	{
		Type type = ControlType(line.type);
		if (type == null || !typeof(Component).IsAssignableFrom(type) || !typeof(IUIObject).IsAssignableFrom(type))
		{
			TsLog.LogWarning("UIBaseFileManager: {0}: {1} is no control class", line.name, line.type);
			return null;
		}
		if (wanted != null && !wanted.IsAssignableFrom(type))
		{
			TsLog.LogWarning("UIBaseFileManager: {0} is a {1}, not a {2}", line.name, line.type, wanted.Name);
			return null;
		}

		GameObject go = new GameObject(line.name);
		go.layer = GUICamera.UILayer;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(line.GetFloat("LocationX"), -line.GetFloat("LocationY"), -0.1f);
		Component control = go.AddComponent(type);

		IUIObject ui = (IUIObject)control;
		ui.Layer = (int)line.GetFloat("Layer");

		SpriteRoot sprite = control as SpriteRoot;
		if (sprite != null)
		{
			sprite.SetSize(line.GetFloat("SizeWidth"), line.GetFloat("SizeHeight"));
			if (line.values.ContainsKey("Alpha"))
			{
				Color color = sprite.color;
				sprite.SetColor(new Color(color.r, color.g, color.b, line.GetFloat("Alpha")));
			}
		}

		UIScrollList scrollList = control as UIScrollList;
		if (scrollList != null)
		{
			scrollList.viewableArea = new Vector2(line.GetFloat("SizeWidth"), line.GetFloat("SizeHeight"));
			// A list whose line uses a scroll bar is scrolled by a slider at its right.
			if (line.GetBool("ScrollBarUse"))
			{
				scrollList.slider = VerticalSlider.Create(line.name + "_Slider", Vector3.zero);
				scrollList.slider.transform.parent = parent;
				scrollList.slider.transform.localPosition = go.transform.localPosition + new Vector3(line.GetFloat("SizeWidth"), 0f, 0f);
				scrollList.slider.SetSize(20f, line.GetFloat("SizeHeight"));
				scrollList.AddSliderDelegate();
			}
		}

		Toolbar toolbar = control as Toolbar;
		if (toolbar != null)
		{
			toolbar.MakeTabs((int)line.GetFloat("ToolbarCount"));
		}

		AutoSpriteControlBase textControl = control as AutoSpriteControlBase;
		if (textControl != null && line.values.ContainsKey("Text"))
		{
			textControl.Text = line.Get("Text", string.Empty);
		}
		return control;
	}

	/// <summary>
	/// A field of a control's line in a UI file (empty when the file, the control or the field is
	/// missing).
	/// </summary>
	public string GetControlValue(string path, string controlName, string key)
	{
		UIFile file = Read(path);
		UIFileLine line = file != null ? file.Find(controlName) : null;
		return line != null ? line.Get(key, string.Empty) : string.Empty;
	}

	/// <summary>
	/// The names of a UI file's controls, in the file's order (a list's row file: its columns).
	/// </summary>
	public List<string> GetControlNames(string path)
	{
		List<string> names = new List<string>();
		UIFile file = Read(path);
		if (file != null)
		{
			for (int i = 0; i < file.controls.Count; i++)
				names.Add(file.controls[i].name);
		}
		return names;
	}

	/// <summary>
	/// The layers of a UI file's controls, in the file's order.
	/// </summary>
	public List<int> GetControlLayers(string path)
	{
		List<int> layers = new List<int>();
		UIFile file = Read(path);
		if (file != null)
		{
			for (int i = 0; i < file.controls.Count; i++)
				layers.Add((int)file.controls[i].GetFloat("Layer"));
		}
		return layers;
	}

	/// <summary>
	/// Makes a UI file's controls under parent (a list's row), in the file's order.
	/// </summary>
	public List<Component> MakeControls(string path, Transform parent)
	{
		List<Component> controls = new List<Component>();
		UIFile file = Read(path);
		if (file != null)
		{
			for (int i = 0; i < file.controls.Count; i++)
				controls.Add(MakeUnder(file.controls[i], null, parent));
		}
		return controls;
	}

	/// <summary>
	/// A scroll bar for a list control of the panel: at (x, y) from the panel's top left, width by
	/// height.
	/// </summary>
	public VerticalSlider AddScrollbar(EzFormPanel panel, string name, bool bVertical, float x, float y, float width, float height, Vector3 knobSize)
	{
		VerticalSlider slider = VerticalSlider.Create(name + "_Slider", Vector3.zero);
		panel.MakeChild(slider.gameObject);
		slider.transform.localPosition = new Vector3(x + (bVertical ? -width : 0f), y, knobSize.z);
		slider.SetSize(width, height);
		return slider;
	}

	public static float GetPixelToUVsWidth(Material material, float pixel)
	{
		Texture texture = material != null ? material.mainTexture : null;
		return texture != null && texture.width > 0 ? pixel / texture.width : 0f;
	}

	public static float GetPixelToUVsHeight(Material material, float pixel)
	{
		Texture texture = material != null ? material.mainTexture : null;
		return texture != null && texture.height > 0 ? pixel / texture.height : 0f;
	}

	public static void SetFontEffectCustom(UnityForms.Label label, SpriteText.Font_Effect effect)
	{
		if (label != null && label.spriteText != null)
		{
			label.spriteText.fontEffect = effect;
		}
	}

	#endregion
}
