/*
 * Console commands, each implementing Teldetec.Console.ICommand: name returns the fullCmd of a
 * CommandString built from a main verb (SET or SHOW) and a dotted keyword, desc returns the
 * argument hint, and DoCommand acts on the argument list. The commands that do work flip static or
 * global flags (chat text, cache use, version-check ignore), open the second-password form, or
 * print audio, cache and version details. On/off arguments go through Utility, which matches
 * case-insensitively and reports failure so that an unrecognized word changes nothing.
 */
using UnityEngine;
using Teldetec.Framework.IO;
using Teldetec.Framework.Stage;
using Teldetec.GambleGame;
using System;




namespace ConsoleCommand
{
    public class ShowGuildWarIcon : Teldetec.Console.ICommand
    {
        /// <summary>
        /// Both name and any echo printed by a command read fullCmd from this verb-keyword pair, so
        /// changing the keyword changes how the command is typed.
        /// </summary>
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SET, "guildwaricon");

        public ShowGuildWarIcon()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off] : ";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {


        }
        #endregion
    }
    public class SetChatText : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SET, "ui.char.chattext");
        public SetChatText()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off] : Not yet commented.";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            bool active;
            // Count is tested first so args[0] is never read from an empty list; a word other than
            // on or off leaves ShowChatText as it was and prints nothing.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out active))
            {
                // ShowChatText is reached through the type name, so it is a static setting on
                // NrCharBase rather than on one character.
                NrCharBase.ShowChatText = active;
                // Echoes the argument as typed, for example "ON", rather than the parsed bool.
                Teldetec.Console.Print("{0} {1}", _cmdStrs.fullCmd, args[0]);
            }
        }
        #endregion
    }

    public class ShowAudioGUI : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SHOW, "ui.audio");
        public ShowAudioGUI()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return ": Not yet commented.";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
        }
        #endregion
    }
    public class ShowAudioConfig : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SHOW, "audioconfig");
        public ShowAudioConfig()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return ": Not yet commented.";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            // Reads Unity's AudioSettings directly; nothing is changed, only printed.
            Teldetec.Console.Print("AudioSettings.speakerMode = {0}", UnityEngine.AudioSettings.speakerMode);
            Teldetec.Console.Print("AudioSettings.driverCaps = {0}", UnityEngine.AudioSettings.driverCapabilities);
        }
        #endregion
    }
    public class Showsecondset : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SET, "secondpass");

        public Showsecondset()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[old/new,set/confirm] : ";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            // Only the second argument selects the state: missing or "0" gives 0, "1" gives 1, and
            // anything else keeps the initial 0, so ["new","1"] gives 1 and ["new","2"] gives 0.
            // The first argument is not read here.
            int state = 0;
            if(args.Count < 2 || args[1] == "0")
            {
                state = 0;
            }
            else if(args[1] == "1")
            {
                state = 1;
            }

            // The cast expects the form registered under DLG_SECONDPASS_SET to be a
            // DLG_SencondPass_Set; SetState runs only when LoadForm returns a form.
            var form = (DLG_SencondPass_Set)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(
                                G_ID.DLG_SECONDPASS_SET);


            if (form != null)
                form.SetState(state);
        }
        #endregion
    }


    public class SetUnityCache : Teldetec.Console.ICommand
    {
        /// <summary>
        /// Handlers added to this static event supply the fill behaviour; being static, one
        /// subscription list is shared by every instance of the command.
        /// </summary>
        public delegate void CachingEventDelegate();
        public static event CachingEventDelegate FillCachingEvent;

        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SET, "unity.cache");
        public SetUnityCache()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off/clean/fill] : Unity cache on/off or clean/fill\nWarning!!! clean option takes long time!";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            bool active;
            // Lowercased once for keyword matching; on and off are tried first, so they never
            // reach the clean or fill comparisons.
            string keyword_str = args.Count >= 1 ? args[0].ToLower() : string.Empty;

            if (args.Count >= 1)
            {
                if(Utility.TryParseBoolean(args[0], out active))
                {
                    // The setting is stored on the global reference and then written to
                    // PlayerPrefs as 1 or 0 under "UseCache", reading back the value just stored.
                    NrGlobalReference.Instance.useCache = active;
                    PlayerPrefs.SetInt("UseCache", NrGlobalReference.Instance.useCache ? 1 : 0);
                    Teldetec.Console.Print("set cache {0}", active);
                }
                else if(keyword_str == "clean")
                {
                    Teldetec.Console.Print("cleaning cache space... It takes a long time to complete. wait please.");
                    // "Done." is printed only after CleanCache returns, so the console shows the
                    // second message once the call completes.
                    TsCaching.CleanCache();
                    Teldetec.Console.Print("Done.");
                }
                else if(keyword_str == "fill")
                {
                    // With no subscribers, fill does nothing and prints nothing; any other
                    // unrecognized word is likewise ignored silently.
                    if(FillCachingEvent != null)
                    {
                        FillCachingEvent.Invoke();
                        Teldetec.Console.Print("cleaning cache space...");
                    }
                }
            }
        }

        #endregion
    }
    public class ShowUnityCache : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SHOW, "unity.cache");
        public ShowUnityCache()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return ": Show Unity cache free and occupied space.";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {

            Teldetec.Console.Print("Cache Active : " + NrGlobalReference.Instance.useCache);
            // Integer division by 1048576 (1024 × 1024) turns bytes into whole megabytes,
            // truncating: 3,670,016 bytes prints as 3MB.
            long free = TsCaching.spaceFree / 1048576L;
            Teldetec.Console.Print(" Free space : " + free + "MB");
            // ToString("n") turns the byte count into a string with group separators and decimals
            // in the current culture before it is passed to Print.
            Teldetec.Console.Print(" Occufied : {0:#,###,###,###} bytes",
                                 TsCaching.spaceOccupied.ToString("n"));
        }
        #endregion
    }

    public class ShowUnityVersion : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SHOW, "unity.version");
        public ShowUnityVersion()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return ": Display Unity version";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            // Application.unityVersion is the version of the engine running the player.
            Teldetec.Console.Print("Unity version = {0}", Application.unityVersion);
        }
        #endregion
    }

    public class SetUnityVersionIgnore : Teldetec.Console.ICommand
    {
        private readonly Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(
            Teldetec.Console.CommandString.MainCommand.SET, "unity.version.ignore");
        public SetUnityVersionIgnore()
        {
        }

        #region ICommand implementation

        public string name
        {
            get
            {
                return _cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off] : ";
            }
        }

        public void DoCommand(System.Collections.Generic.List<string> args)
        {
            bool active;
            // Same guard as the chat-text command: no argument, or a word other than on or off,
            // leaves VersionChecking.Ignore unchanged.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out active))
            {
                VersionChecking.Ignore = active;
                Teldetec.Console.Print("Ignore version checking = {0}", args[0]);
            }
        }
        #endregion
    }

    /// <summary>
    /// Shared parsing of on/off arguments for the commands above.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Matches "on" or "off" ignoring case, so "On" and "OFF" succeed while "true" or "1" fail;
        /// on failure active is still set to false because an out parameter must be assigned. A
        /// null str compares as not equal to either word and returns false.
        /// </summary>
        public static bool TryParseBoolean(string str, out bool active)
        {
            if (string.Compare(str, "on", true) == 0)
            {
                active = true;
                return true;
            }
            else if (string.Compare(str, "off", true) == 0)
            {
                active = false;
                return true;
            }
            active = false;
            return false;
        }

        /// <summary>
        /// Same matching, but any other input returns defaultValue instead of failing:
        /// ParseBoolean("yes") gives true and ParseBoolean("yes", false) gives false.
        /// </summary>
        public static bool ParseBoolean(string str, bool defaultValue = true)
        {
            if (string.Compare(str, "on", true) == 0)
            {
                return true;
            }
            else if (string.Compare(str, "off", true) == 0)
            {
                return false;
            }
            return defaultValue;
        }
    }
}
