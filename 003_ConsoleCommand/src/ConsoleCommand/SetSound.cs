/*
 * Two console commands control audio through TsAudio's disable-download switches. Each parses a
 * user-facing on/off value and inverts it, because the TsAudio calls take a disable flag: on
 * becomes false and off becomes true. SetSoundMain applies the flag to all audio at once.
 * SetSubSound selects audio groups by a type keyword.
 */
using System.Collections.Generic;
using UnityEngine;
using TsBundle;

namespace ConsoleCommand
{
    public class SetSoundMain : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "sound.all");
        #region ICommand implementation
        public SetSoundMain()
        {
        }

        public string name
        {
            get
            {
                return this._cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off] : 모든 사운드를 켜고 끄도록 합니다. 단순 재생 뿐아니라 어셋번들 다운로드 여부도 결정됩니다.";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                // Converts the enable value into a disable value: "on", parsed as true, is passed
                // as false to SetDisableDownloadAllAudio.
                enabled = !enabled;

                TsAudio.SetDisableDownloadAllAudio(enabled);
                

                // Inverts again, so the printed value is the enabled state the user asked for.
                Teldetec.Console.Print("set sound {0}", !enabled);
            }
        }
        #endregion
    }

    public class SetSubSound : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "sound.sub");
        #region ICommand implementation
        public SetSubSound()
        {
        }

        public string name
        {
            get
            {
                return this._cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[bgm/sfx/ui/distculling] [on/off] : Sub sound system on/off";
            }
        }

        public void DoCommand(List<string> args)
        {
            // Exactly two arguments are required, a type and an on/off value; any other count
            // shows this command's help text and returns.
            if (args.Count != 2)
            {
                Teldetec.Console.ShowConsoleCommandHelp(name);
                return;
            }

            bool enabled;
            bool parsingRet = Utility.TryParseBoolean(args[1], out enabled);
            if (!parsingRet)
            {
                Teldetec.Console.ShowConsoleCommandHelp(name);
                return;
            }

            enabled = !enabled;
            // Lowercased so that BGM, Bgm and bgm all match the keywords below. An unknown type
            // changes nothing but still reaches the final print.
            string type = args[0].ToLower();
            
            if (type == "bgm")
            {
                // The bgm keyword covers three audio types, BGM, AMBIENT and ENVIRONMENT, and sets
                // the same disable flag on all of them.
                TsAudio.SetDisableDownloadAudio(EAudioType.BGM, enabled);
                TsAudio.SetDisableDownloadAudio(EAudioType.AMBIENT, enabled);
                TsAudio.SetDisableDownloadAudio(EAudioType.ENVIRONMENT, enabled);

                Teldetec.Console.Print("set sound {0} {1}", type, enabled);
            }
            else if (type == "sfx")
            {
                TsAudio.SetDisableDownloadAudio(EAudioType.SFX, enabled);
            }
            else if (type == "ui")
            {
                TsAudio.SetDisableDownloadAudio(EAudioType.UI, enabled);
            }
            else if (type == "distculling")
            {
                // UseDistanceCulling is an enable flag, so the disable value is inverted back:
                // "on" sets UseDistanceCulling to true.
                TsAudioSFX.UseDistanceCulling = !enabled;
            }

            // Prints the enabled state by inverting the disable flag back, for every type keyword,
            // including unknown ones.
            Teldetec.Console.Print("set sound {0} {1}", type, !enabled);
        }

        #endregion
    }
}
