/*
 * Console command that prints two sizes: the height and width reported by GUICamera, then the
 * screen height and width from UnityEngine.Screen. It ignores its arguments, and each line gives
 * height before width.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
	public class ShowCamera : Teldetec.Console.ICommand
	{
		Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "camera");
		#region ICommand Members

		public ShowCamera()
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
				return string.Format(": Show camera information.");
			}
		}

		public void DoCommand(List<string> args)
		{
			// GUICamera
			Teldetec.Console.Print("UICamera Height: {0} Width: {1}", GUICamera.height, GUICamera.width);
			// Main camera
			Teldetec.Console.Print("MainCamera Height: {0} Width: {1}", UnityEngine.Screen.height, UnityEngine.Screen.width);
		}

		#endregion
	}
}
