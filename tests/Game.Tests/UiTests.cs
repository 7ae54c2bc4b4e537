using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class UiTests
    {
        /// <summary>The data folder that ships with the game (Assets/ beside Game.csproj).</summary>
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        [Fact]
        public void LanguageWindowIsBuiltFromItsUIFileAndALanguageButtonReachesItsHandler()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            forms.SetCreateFactory(new CCreateFormFactory_User());

            EzForm window = forms.ShowForm(G_ID.LANG_SELECT_DLG);

            // The game's window, on top of the open windows, with the controls of its UI file.
            Assert.IsType<Lang_Select_Dlg>(window);
            Assert.Equal((int)G_ID.LANG_SELECT_DLG, forms.formDepth[forms.formDepth.Count - 1]);
            Assert.Equal(new Vector2(640f, 400f), window.GetSize());
            UnityForms.Button japanese = (UnityForms.Button)window.GetControl("BT_Lang2");
            Assert.Equal(SystemLanguage.Japanese, japanese.Data);

            // A tap on a language, as the UI manager hands it to the button, reaches the window's
            // handler: the check mark moves to that language.
            japanese.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });

            Assert.True(window.GetControl("DT_Check2").Visible);
            Assert.False(window.GetControl("DT_Check1").Visible);
            Assert.False(window.GetControl("DT_Check3").Visible);

            forms.CloseForm(G_ID.LANG_SELECT_DLG);
            Assert.True(window.IsDestroy());
        }

        [Fact]
        public void MessageBoxOfOkAloneHandsItsObjectToTheCallerAndCloses()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            // What the first scene holds for the UI manager: its root and the territory camera.
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();

            object answer = null;
            MsgBoxUI box = MsgBoxUI.Create((sender, obj) => answer = obj, 5, "Notice", "The server is busy.", eMsgType.MB_OK);

            Assert.Equal("The server is busy.", box.GetControl<UILabel>("Label_Note").text);
            Assert.False(box.GetControl<UITextButton>("Button_Cancel").gameObject.activeSelf);

            box.GetControl<UITextButton>("Button_OK").SendMessage("OnClick");

            Assert.Equal(5, answer);
            Assert.True(box.isDestory);
        }

        [Fact]
        public void EveryFormIdTheFactoryTiesToAClassNameMakesThatWindow()
        {
            // The factory finds a window's class by its name, so a name that no window class
            // bears would leave the id's window null; a UIMgr Form's class is shown through UIMgr.
            var classes = (Dictionary<G_ID, string>)typeof(CCreateFormFactory_User)
                .GetField("s_FormClass", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (KeyValuePair<G_ID, string> entry in classes)
            {
                Type type = typeof(CCreateFormFactory_User).Assembly.GetType(entry.Value);
                Assert.True(type != null && (typeof(EzForm).IsAssignableFrom(type) || typeof(Form).IsAssignableFrom(type)) && !type.IsAbstract, entry.Key + " -> " + entry.Value);
            }
        }
    }
}