using System;
using System.IO;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PlayerTests
    {
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        [Fact]
        public void LookPrintsTheShownWindowsOfBothUISystemsWithTheirShownControls()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            forms.SetCreateFactory(new CCreateFormFactory_User());
            // An EZ GUI window built from its UI file, one of its buttons hidden...
            EzForm language = forms.ShowForm(G_ID.LANG_SELECT_DLG);
            language.GetControl("BT_Lang4").Visible = false;
            // ...under an NGUI form from its prefab, its Cancel button hidden by the form.
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            MsgBoxUI.Create((sender, obj) => { }, 5, "Notice", "The server is busy.", eMsgType.MB_OK);

            var screen = new StringWriter();
            PlayerScreen.Look(screen);

            string[] lines = screen.ToString().Replace("\r", "").Split('\n');
            Assert.Equal("look: 2 windows, top first", lines[0]);
            Assert.Equal("window DLG_SubConfirm_mobile(Clone)", lines[1]);
            Assert.Contains("  Label_Note UILabel \"The server is busy.\"", lines);
            Assert.Contains("  Button_OK UITextButton", lines);
            Assert.Contains("    Label UILabel", lines);
            Assert.DoesNotContain(lines, l => l.Contains("Button_Cancel") || l.Contains("BT_Lang4") || l.Contains("DT_Check"));
            int window = Array.IndexOf(lines, "window LANG_SELECT_DLG (Lang_Select_Dlg)");
            Assert.True(window > 1);
            Assert.Equal("  La_title Label \"[#EFE685]\"", lines[window + 1]);
            Assert.Equal("  BT_Lang1 Button", lines[window + 2]);
            forms.CloseForm(G_ID.LANG_SELECT_DLG);
        }
    }
}
