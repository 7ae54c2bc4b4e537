using UnityEngine;

using System;

using ValtaNix.Net;
using ValtaNix.Net.Serialization;

namespace ValtaNix.Translator.PROTOCOL
{
    //패킷 헤더 정보
    public struct HEADER
    {
        //패킷의 전체 길이
        public UInt16 Size;
        //체크섬
        public byte CheckSum;
        //패킷의 명령어
        public UInt16 Command;

        /// <summary>
        /// Size counts the whole packet including the 5-byte header. CheckSum always starts at
        /// zero.
        /// </summary>
        public HEADER(UInt16 size, UInt16 command)
        {
            this.Size = size;
            this.CheckSum = 0;
            this.Command = command;
        }
    }
}
