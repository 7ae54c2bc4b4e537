/*
 * Declares an empty class that has only a default constructor.
 */
using System.Net.Sockets;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip.Compression;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;



public class NrProxyLogin
{
	public NrProxyLogin ()
	{
	}
}
