using System;
using System.Diagnostics;
using System.Linq;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SystemTests
    {
        /// <summary>
        /// Both window systems as the first scene holds them (the UI root, the territory camera, the
        /// form factory) and the texts the start loads.
        /// </summary>
        static UIMgr SetUpUi()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            NrTSingleton<FormsManager>.Instance.SetCreateFactory(new CCreateFormFactory_User());
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            return ui;
        }

        static Avatar NewAvatar(StandIn server, string name, int slot = 1)
        {
            Account account = server.State.FindAccount("system-tests") ?? server.State.AddAccount("system-tests", string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = "system-tests-key";
            Avatar avatar = new Avatar { CID = server.State.NextCID++, Name = name, Slot = slot, Level = 1, CharKind = 1 };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>
        /// The game's connection logs the account in as the login leaves it, with the avatar played
        /// last; the greeting's world login, the character list and the connect follow, until the
        /// condition holds.
        /// </summary>
        static void Connect(StandIn server, Avatar avatar, Func<bool> until)
        {
            Account account = server.State.Accounts.First(a => a.Avatars.Contains(avatar));
            NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            info.m_i64SN = account.SN;
            info.m_strSSOKey = account.AuthKey;
            NrTSingleton<NrMainSystem>.Instance.SetLastestCID(avatar.CID);
            BaseNet_Game net = BaseNet_Game.GetInstance();
            net.Quit();
            Assert.True(net.ConnectGameServer(StandIn.Host, server.Worlds[0].Port));
            Pump(until);
        }

        /// <summary>Connects, then the game server's session check, up to the end of the avatar's first data.</summary>
        static void Enter(StandIn server, Avatar avatar)
        {
            Account account = server.State.Accounts.First(a => a.Avatars.Contains(avatar));
            Connect(server, avatar, () => avatar.LastLoginTime > 0);
            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            Pump(() => NrGlobalReference.Instance.IsRecievedEndPacket);
        }

        /// <summary>Runs the game's connection and frames until the condition holds (10 s at most).</summary>
        static void Pump(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 10000, "no answer in time");
                BaseNet_Game.GetInstance().Update();
                PlayerLoopHost.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        static void Tap(EzForm form, string name)
        {
            ((AutoSpriteControlBase)form.GetControl(name)).OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });
        }

        /// <summary>Enters six characters on the second password's keypad (its digit keys 1 to 6) and applies them.</summary>
        static void KeyIn(string keys)
        {
            InputPassDlg pad = (InputPassDlg)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.DLG_INPUTPASS);
            Assert.NotNull(pad);
            string[] digitKeys = { "Button_Button18", "Button_Button9", "Button_Button10", "Button_Button11", "Button_Button6", "Button_Button7", "Button_Button8", "Button_Button3", "Button_Button4", "Button_Button5" };
            foreach (char c in keys)
                Tap(pad, digitKeys[c - '0']);
            Tap(pad, "Button_Button15");
        }

        static MsgBoxUI TopMessageBox(UIMgr ui)
        {
            MsgBoxUI box = ui.Get<MsgBoxUI>();
            return box != null && !box.isDestory ? box : null;
        }

        /// <summary>
        /// An avatar of two is deleted at the avatar choice: the delete manager asks the stand-in,
        /// shows its confirm box, and on OK the stand-in deletes the avatar and the game takes it
        /// out of the account's list and the character manager.
        /// </summary>
        [Fact]
        public void AnAvatarDeletedAfterItsConfirmBoxLeavesTheAccount()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar first = NewAvatar(server, "Hero1", 1);
                Avatar second = NewAvatar(server, "Hero2", 2);
                Account account = server.State.FindAccount("system-tests");
                NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
                // No avatar played last: the list comes and the game waits at the avatar choice.
                NrTSingleton<NrMainSystem>.Instance.SetLastestCID(0);
                info.m_i64SN = account.SN;
                info.m_strSSOKey = account.AuthKey;
                BaseNet_Game.GetInstance().Quit();
                Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(StandIn.Host, server.Worlds[0].Port));
                Pump(() => info.m_siCharListNum == 2);
                // As the avatar choice stage stands them: its requests' sender, the avatar on its slot.
                NrTSingleton<NrNetworkSystem>.Instance.SetNetworkComponent(new NrNetworkCustomizing());
                NrCharUser kChar = (NrCharUser)NrTSingleton<NrCharacterManager>.Instance.SetSelectChar(1, info.m_kCharInfo[1]);

                NrTSingleton<cCharacterDeleteManager>.Instance.OpenMsgConfirmDelete(kChar);
                Pump(() => TopMessageBox(ui) != null);
                MsgBoxUI box = TopMessageBox(ui);
                Assert.Equal("Delete Hero2?", box.GetControl<UILabel>("Label_Note").text);
                box.GetControl<UITextButton>("Button_OK").SendMessage("OnClick");
                Pump(() => info.m_siCharListNum == 1);

                Assert.Equal(new[] { first.CID }, account.Avatars.Select(a => a.CID));
                Assert.Null(NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(second.CID));
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// An account with a second password is asked for it when it enters: the connect is refused
        /// and the second password window opens; a wrong one is refused with its message, the right
        /// one lets the avatar in.
        /// </summary>
        [Fact]
        public void ASecondPasswordIsAskedForOnEnteringAndAWrongOneRefused()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                server.State.FindAccount("system-tests").SecondPass = "123456";
                FormsManager forms = NrTSingleton<FormsManager>.Instance;

                Connect(server, avatar, () => forms.IsShow(G_ID.SECOND_PASSWORD_SET_DLG));
                Assert.Equal(0, avatar.LastLoginTime);
                EzForm window = forms.GetForm(G_ID.SECOND_PASSWORD_SET_DLG);

                Tap(window, "Button_number");
                KeyIn("111111");
                Tap(window, "Button_ok");
                Pump(() => TopMessageBox(ui) != null);
                Assert.Equal("The second password is not correct.", TopMessageBox(ui).GetControl<UILabel>("Label_Note").text);
                Assert.Equal(0, avatar.LastLoginTime);

                Tap(window, "Button_number");
                KeyIn("123456");
                Tap(window, "Button_ok");
                Pump(() => avatar.LastLoginTime > 0);
                Assert.False(forms.IsShow(G_ID.SECOND_PASSWORD_SET_DLG));
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The second password is set from its window: entered twice on the keypad, a code asked
        /// for the phone, the code the stand-in texted typed in, then OK; the stand-in keeps it.
        /// A wrong code is refused first.
        /// </summary>
        [Fact]
        public void ASecondPasswordIsSetWithTheCodeTextedToThePhone()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                Account account = server.State.FindAccount("system-tests");
                FormsManager forms = NrTSingleton<FormsManager>.Instance;
                Connect(server, avatar, () => avatar.LastLoginTime > 0);

                DLG_SencondPass_Set intro = (DLG_SencondPass_Set)forms.LoadForm(G_ID.DLG_SECONDPASS_SET);
                intro.SetState(0);
                Tap(intro, "Button_password");
                EzForm set = forms.GetForm(G_ID.DLG_SencondPass_Confirm);
                Tap(set, "Button_number1");
                KeyIn("246135");
                Tap(set, "Button_number2");
                KeyIn("246135");
                Tap(set, "Button_phon_num");
                EzForm phone = forms.GetForm(G_ID.DLG_INPUT_NUMBER);
                foreach (char c in "01012345678")
                    Tap(phone, "Button_Num" + c);
                Tap(phone, "Button_Apply");
                Tap(set, "Button_certification_num1");
                Pump(() => account.AccreditCode.Length > 0 && set.GetControl("TextField_certification1").Visible);

                UITextField code = (UITextField)set.GetControl("TextField_certification1");
                code.Text = "000000" == account.AccreditCode ? "111111" : "000000";
                Tap(set, "Button_ok1");
                Pump(() => TopMessageBox(ui) != null && TopMessageBox(ui).GetControl<UILabel>("Label_Note").text == "The code is not correct.");
                Assert.Equal(string.Empty, account.SecondPass);

                code.Text = account.AccreditCode;
                Tap(set, "Button_ok1");
                Pump(() => !forms.IsShow(G_ID.DLG_SencondPass_Confirm));
                Assert.Equal("246135", account.SecondPass);
                Assert.Equal("01012345678", account.AccreditPhone);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>Clicks a control of an NGUI window as the player does.</summary>
        static void Click(Form form, string name) => form.GetControl<Component>(name).SendMessage("OnClick");

        /// <summary>
        /// The system menu opens the options; the sound effects' slider clicked takes the middle of
        /// its bar, kept in PlayerPrefs; closing the options sends the push options, which the
        /// stand-in keeps; after a restart the options show the volume kept.
        /// </summary>
        [Fact]
        public void TheSoundVolumeChangedIsKeptAfterARestartAndThePushOptionsSent()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                Enter(server, avatar);
                PlayerPrefs.DeleteKey("SFX");

                System_Main_Dlg menu = ui.Open<System_Main_Dlg>(G_ID.SYSTEM_MAIN_DLG);
                Assert.Equal("System", menu.GetControl<UILabel>("La_title").text);
                Click(menu, "BT_System");
                System_Config_Dlg options = ui.Get<System_Config_Dlg>(G_ID.SYSTEM_CONFIG_DLG, string.Empty);
                Assert.Equal(1f, options.GetControl<UISlider>("HS_SFX_volume").value);
                Click(options, "HS_SFX_volume");
                Assert.Equal(0.5f, PlayerPrefs.GetFloat("SFX", 1f));
                Click(options, "BT_Close");
                Pump(() => avatar.PushOptions.Count == 14);

                PlayerPrefs.Save();
                ui = SetUpUi();
                options = ui.Open<System_Config_Dlg>(G_ID.SYSTEM_CONFIG_DLG);
                Assert.Equal(0.5f, options.GetControl<UISlider>("HS_SFX_volume").value);
                PlayerPrefs.DeleteKey("SFX");
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The account window's character reset: the reset menu, the free reset, the word asked
        /// for typed in and OK; the stand-in replaces the avatar by a new one of its name at level
        /// 1, the game takes the old one away and shows the box that logs in again. A wrong word
        /// sends nothing.
        /// </summary>
        [Fact]
        public void ACharacterResetIsCarriedOutByTheStandIn()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                avatar.Level = 7;
                Account account = server.State.FindAccount("system-tests");
                Enter(server, avatar);
                // The avatar standing on the screen, as its character.
                NrTSingleton<NrCharacterManager>.Instance.SetSelectChar(0, new PROTOCOL.WORLD.NEW_CHAR_INFO { CID = avatar.CID, CharKind = avatar.CharKind, Level = avatar.Level });

                System_Main_Dlg menu = ui.Open<System_Main_Dlg>(G_ID.SYSTEM_MAIN_DLG);
                Click(menu, "BT_Account");
                Click(ui.Get<System_Account_Dlg>(G_ID.SYSTEM_ACCOUNT_DLG, string.Empty), "BT_CharReset");
                Click(ui.Get<System_CharReset_Menu_Dlg>(G_ID.SYSTEM_CHARRESET_MENU_DLG, string.Empty), "BT_FreeReset");
                System_CharReset_Dlg confirm = ui.Get<System_CharReset_Dlg>(G_ID.SYSTEM_CHARRESET_DLG, string.Empty);
                Assert.Contains("(level 7) to level 1? Type RESET to confirm.", confirm.GetControl<UILabel>("Label_Note").text);

                confirm.GetControl<UIInput>("TextField_NowDelete").value = "RESTE";
                Click(confirm, "Button_ok");
                Assert.Null(ui.Get<DlgMsgBoxGameClose>(G_ID.DLG_MSGBOX_GAMECLOSE, string.Empty));

                confirm.GetControl<UIInput>("TextField_NowDelete").value = "RESET";
                Click(confirm, "Button_ok");
                Pump(() => NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(avatar.CID) == null);
                Assert.NotNull(ui.Get<DlgMsgBoxGameClose>(G_ID.DLG_MSGBOX_GAMECLOSE, string.Empty));
                Avatar fresh = account.Avatars.Single();
                Assert.NotEqual(avatar.CID, fresh.CID);
                Assert.Equal(("Hero1", 1, (byte)1), (fresh.Name, fresh.Slot, fresh.Level));
                Assert.Equal(fresh.CID, account.LastCID);
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The customer centre's issue report asks the stand-in for its address: the answer's key
        /// opens the centre's address (the domain table's, on this machine) in the browser, which
        /// the engine prints.
        /// </summary>
        [Fact]
        public void TheCustomerCentreOpensThisMachinesAddressWithTheKeyGiven()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                Account account = server.State.FindAccount("system-tests");
                Enter(server, avatar);
                Assert.True(StageHelper.TableInspector.LoadTable(new NrBaseDomain(CDefinePath.DOMAIN_PATH)));
                // The domain kind the served config's "dev" service gives (TKConfig.Init).
                typeof(TKConfig).GetProperty("DomainKind").SetValue(TKConfig.I, 1);

                System_Main_Dlg menu = ui.Open<System_Main_Dlg>(G_ID.SYSTEM_MAIN_DLG);
                Click(menu, "BT_QnA");
                DLG_System_CS centre = ui.Get<DLG_System_CS>(G_ID.DLG_SYSTEM_CS, string.Empty);
                var printed = new System.IO.StringWriter();
                System.IO.TextWriter console = Console.Out;
                Console.SetOut(printed);
                try
                {
                    Click(centre, "BT_issuereport");
                    Pump(() => printed.ToString().Contains("OpenURL"));
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.NotEmpty(account.WebOtp);
                Assert.Contains("OpenURL: http://127.0.0.1:8080/customer?otp=" + account.WebOtp + "&user=", printed.ToString());
                BaseNet_Game.GetInstance().Quit();
            }
        }

        /// <summary>
        /// The options' language list: a language chosen asks first; on OK the choice is kept, the
        /// texts are loaded again in it and the game logs in again (its connections closed, the
        /// login stage next).
        /// </summary>
        [Fact]
        public void ALanguageChosenInTheOptionsIsKeptAndTheGameLogsInAgain()
        {
            UIMgr ui = SetUpUi();
            NrMainSystem main = NrTSingleton<NrMainSystem>.Instance;
            Language language = NrTSingleton<Language>.Instance;
            int before = language.GetLanguageIndex();
            bool stored = PlayerPrefs.HasKey(Language.PLAYERPREFS_KEY_NAME);
            language.SetLanguage((int)Language.LANGUAGE_INDEX.KOREAN);
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Avatar avatar = NewAvatar(server, "Hero1");
                Enter(server, avatar);
                NrTSingleton<TableTextBeforePatch>.Instance.ReLoad();
                NrTSingleton<TableTextBeforePatch>.Instance.LoadTextList_TXT();
                try
                {
                    System_Config_Dlg options = ui.Open<System_Config_Dlg>(G_ID.SYSTEM_CONFIG_DLG);
                    BindableDropDown languages = options.GetControl<BindableDropDown>("DL_Country");
                    Assert.Equal(new[] { "Korean", "Japanese", "Chinese (Traditional)", "Chinese (Simplified)" }, languages.popup_List.items);
                    Assert.Equal("Korean", languages.popup_List.value);
                    languages.gameObject.SendMessage("OnClick");
                    languages.transform.Find("Drop-down List/Japanese").gameObject.SendMessage("OnClick");
                    MsgBoxUI ask = ui.Get<MsgBoxUI>(G_ID.MSGBOX_DLG, string.Empty);
                    Assert.Equal("Notice", ask.GetControl<UILabel>("Label_title").text);
                    Assert.Equal("Change the language? The texts are loaded again and you log in again.", ask.GetControl<UILabel>("Label_Note").text);
                    Assert.Equal((int)Language.LANGUAGE_INDEX.KOREAN, language.GetLanguageIndex());

                    ask.GetControl<UITextButton>("Button_OK").SendMessage("OnClick");

                    Assert.Equal((int)Language.LANGUAGE_INDEX.JAPANESE, PlayerPrefs.GetInt(Language.PLAYERPREFS_KEY_NAME, 0));
                    Assert.Equal("JPN", language.GetLanguageStr());
                    Assert.True(main.m_ReLogin);
                    Assert.False(BaseNet_Game.GetInstance().IsConnected());
                    Assert.Equal("Notice", NrTSingleton<TableTextBeforePatch>.Instance.GetText("100"));
                }
                finally
                {
                    main.m_ReLogin = false;
                    language.SetLanguage(before);
                    if (!stored)
                        PlayerPrefs.DeleteKey(Language.PLAYERPREFS_KEY_NAME);
                    BaseNet_Game.GetInstance().Quit();
                }
            }
        }
    }
}
