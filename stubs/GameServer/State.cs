// Stand-in for the game's servers: what they keep (the accounts, their avatars), in memory and,
// when a file is named, saved to it after each change and read back at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class Avatar
    {
        public long CID { get; set; }
        public string Name { get; set; }
        public byte Country { get; set; }
        public int CharKind { get; set; }
        /// <summary>The account's slot, 1 to NrCharAccountInfo.MAX_CHAR_SLOT.</summary>
        public int Slot { get; set; }
        public byte Level { get; set; }
        public long LastLoginTime { get; set; }
        /// <summary>Unix seconds, as the client's server time counts.</summary>
        public long CreateDate { get; set; }
        public List<Mail> Mails { get; set; } = new List<Mail>();
        /// <summary>The day (unix seconds at its start, UTC) of MailsSent, the mails sent that day.</summary>
        public long MailDay { get; set; }
        public int MailsSent { get; set; }
    }

    public class Mail
    {
        public long ID { get; set; }
        public int Type { get; set; }
        public int SubType { get; set; }
        public string From { get; set; }
        public string Text { get; set; }
        /// <summary>Unix seconds, as the client's server time counts.</summary>
        public long SentTime { get; set; }
        public long ExpiryTime { get; set; }
        public bool Read { get; set; }
    }

    public class Account
    {
        public long SN { get; set; }
        public string Id { get; set; }
        public string Password { get; set; }
        public int AuthPlatform { get; set; }
        public int WorldID { get; set; }
        public bool Consent { get; set; }
        public bool TermsConsent { get; set; }
        public string PushToken { get; set; } = string.Empty;
        /// <summary>The key of the last sign-in, which the world login must bring back.</summary>
        public string AuthKey { get; set; } = string.Empty;
        /// <summary>The key of the last world login, which the game server's session check must bring back.</summary>
        public int SessionKey { get; set; }
        public long LastCID { get; set; }
        public List<Avatar> Avatars { get; set; } = new List<Avatar>();
        /// <summary>The account's second password, empty while none is set.</summary>
        public string SecondPass { get; set; } = string.Empty;
        /// <summary>The key of the sign-in (AuthKey) in which the second password was last entered (or set).</summary>
        public string SecondPassSignIn { get; set; } = string.Empty;
        /// <summary>The phone the last code for setting the second password was sent to, the code and its end (unix seconds).</summary>
        public string AccreditPhone { get; set; } = string.Empty;
        public string AccreditCode { get; set; } = string.Empty;
        public long AccreditUntil { get; set; }
    }

    public class State
    {
        public long NextSN { get; set; } = 1;
        public long NextCID { get; set; } = 1;
        public long NextMailID { get; set; } = 1;
        public List<Account> Accounts { get; set; } = new List<Account>();

        string m_File;

        public static State Load(string file)
        {
            State state = file != null && File.Exists(file) ? JsonSerializer.Deserialize<State>(File.ReadAllText(file)) : new State();
            state.m_File = file;
            return state;
        }

        /// <summary>Writes the state to its file, if it has one. Callers hold the lock of the state.</summary>
        public void Save()
        {
            if (m_File == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_File)));
            File.WriteAllText(m_File, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
        }

        public Account FindAccount(string id) => Accounts.FirstOrDefault(a => a.Id == id);

        public Account FindAccount(long sn) => Accounts.FirstOrDefault(a => a.SN == sn);

        public Account AddAccount(string id, string password, int authPlatform, int worldID)
        {
            Account account = new Account { SN = NextSN++, Id = id, Password = password, AuthPlatform = authPlatform, WorldID = worldID };
            Accounts.Add(account);
            return account;
        }

        public Avatar FindAvatar(string name) =>
            Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool IsNameTaken(string name) =>
            Accounts.Any(a => a.Avatars.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)));
    }
}
