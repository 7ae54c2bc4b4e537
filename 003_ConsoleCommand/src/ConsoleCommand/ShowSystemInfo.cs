/*
 * Console command that prints Unity SystemInfo values one per line, each as the value followed by
 * a label naming its property. It first covers the graphics device: ID, name, vendor, memory,
 * shader level, version, pixel fill rate and vertex program support. It then covers device model
 * and name, processor type and count, and system memory. It ignores its arguments.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ConsoleCommand
{
    public class ShowSystemInfo : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "systeminfo");

        #region ICommand implementation
        public ShowSystemInfo()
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
                return ": Show system information.";
            }
        }

        public void DoCommand(List<string> args)
        {
            // Each value is turned into text with ToString and passed as the first format
            // argument, with the label as the second, so a shader level of 30 prints as "30 :
            // graphicsShaderLevel".
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsDeviceID.ToString(), ": graphicsDeviceID");
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsDeviceName.ToString(), ": graphicsDeviceName");
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsDeviceVendor.ToString(), ": graphicsDeviceVendor");
            // Unity reports graphicsMemorySize and systemMemorySize in megabytes.
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsMemorySize.ToString(), ": graphicsMemorySize");
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsShaderLevel.ToString(), ": graphicsShaderLevel");
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsDeviceVersion.ToString(), ": graphicsDeviceVersion");
            Teldetec.Console.Print("{0} {1}", SystemInfo.graphicsPixelFillrate.ToString(), ": graphicsPixelFillrate.");
            Teldetec.Console.Print("{0} {1}", SystemInfo.supportsVertexPrograms.ToString(), ": supportsVertexPrograms");
            // From here on the labels begin with a space, so two spaces separate the value from
            // the label.
            Teldetec.Console.Print("{0} {1}", SystemInfo.deviceModel.ToString(), " : deviceModel");
            Teldetec.Console.Print("{0} {1}", SystemInfo.deviceName.ToString(), " : deviceName");
            Teldetec.Console.Print("{0} {1}", SystemInfo.processorType.ToString(), " : processorType");
            Teldetec.Console.Print("{0} {1}", SystemInfo.processorCount.ToString(), " : processorCount");
            Teldetec.Console.Print("{0} {1}", SystemInfo.systemMemorySize.ToString(), " : systemMemorySize");
            
        }
        #endregion
    }
}
