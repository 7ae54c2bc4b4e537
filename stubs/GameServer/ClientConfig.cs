// Stand-in for the game's servers: the config the client fetches from the address of its build
// settings (TKConfig.InitConfigFromCdn), kept in clientconfig.txt in the very form TKConfig
// reads ("[section]", a tab-separated head line, rows). Its [server] rows name the servers this
// stand-in runs (auth_manager, auth_server, billing_server, world_server_N); its [standin] and
// [standin_contentlimit] sections (and [standin_mail], the mails a new avatar finds) hold the
// stand-in's own rules and are not served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer
{
    public sealed class ClientConfig
    {
        sealed class Section
        {
            public string Name;
            public string[] Head;
            public List<string[]> Rows = new List<string[]>();
            public int Column(string name) => Array.IndexOf(Head, name);
        }

        /// <summary>A mail a new avatar finds in its mailbox: its mail type, items (kind and count) and text.</summary>
        public sealed class NewMail
        {
            public int Type;
            public List<KeyValuePair<long, int>> Items = new List<KeyValuePair<long, int>>();
            public string Text;
        }

        public sealed class World
        {
            public int Id;
            public string Name;
            public int Port;
        }

        readonly List<Section> m_Sections = new List<Section>();

        public int AuthManagerPort { get; private set; }
        public int AuthPort { get; private set; }
        public int BillingPort { get; private set; }
        public List<World> Worlds { get; } = new List<World>();
        public int FirstWorldID => Worlds.Count > 0 ? Worlds[0].Id : 1;
        /// <summary>The path of the CDN address of the [server] rows (and_cdn), under which the config host serves the replays.</summary>
        public string CdnPath { get; private set; } = string.Empty;
        /// <summary>The client version of the [app] rows: an older client patches its data.</summary>
        public int AppVersion { get; private set; }
        /// <summary>The kind a new avatar is made as ([standin] new_avatar_kind): the make request names none.</summary>
        public int NewAvatarKind { get; private set; } = 1;
        /// <summary>The mails an avatar may send a day ([standin] mails_per_day).</summary>
        public int MailsPerDay { get; private set; } = 30;
        /// <summary>The days a mail is kept ([standin] mail_days).</summary>
        public int MailDays { get; private set; } = 30;
        /// <summary>
        /// The contents the game server limits ([standin_contentlimit]: a content's unique, its
        /// eCONTENT_LIMIT_TYPE, and its params, numbers split by spaces); a content with no row is open.
        /// </summary>
        public List<KeyValuePair<int, long[]>> ContentLimits { get; } = new List<KeyValuePair<int, long[]>>();
        /// <summary>The items a new avatar starts with, kind and count ([standin] new_avatar_items, "kind:count" apart by spaces).</summary>
        public List<KeyValuePair<long, int>> NewAvatarItems { get; } = new List<KeyValuePair<long, int>>();
        /// <summary>The mails a new avatar finds in its mailbox ([standin_mail]: type, items "kind:count" apart by spaces, text).</summary>
        public List<NewMail> NewAvatarMails { get; } = new List<NewMail>();
        /// <summary>The daily attendance's seven days of rewards ([standin_daily_reward]: day 1-7, items "kind:count" apart by spaces, up to five).</summary>
        public List<List<KeyValuePair<long, int>>> DailyRewards { get; } = new List<List<KeyValuePair<long, int>>>();
        /// <summary>The coupons the stand-in is given ([standin_coupon]: code, mail type, items "kind:count" apart by spaces, text).</summary>
        public List<Coupon> Coupons { get; } = new List<Coupon>();
        /// <summary>The soldiers a new avatar starts with, kind and count ([standin] new_avatar_soldiers, "kind:count" apart by spaces).</summary>
        public List<KeyValuePair<int, int>> NewAvatarSoldiers { get; } = new List<KeyValuePair<int, int>>();
        /// <summary>The dragon jade a general on offer at the pub costs ([standin] pub_price).</summary>
        public int PubPrice { get; private set; } = 100;
        /// <summary>The minutes after which the pub's offer is drawn anew for free ([standin] pub_refresh_minutes).</summary>
        public int PubRefreshMinutes { get; private set; } = 180;
        /// <summary>The code the stand-in's text to a phone carries ([standin] sms_code); empty: a new random one each time.</summary>
        public string SmsCode { get; private set; } = string.Empty;

        public static ClientConfig Load(string file)
        {
            ClientConfig config = new ClientConfig();
            Section current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd('\r');
                if (line.StartsWith("["))
                    config.m_Sections.Add(current = new Section { Name = line });
                else if (current == null || line.Length == 0)
                    continue;
                else if (current.Head == null)
                    current.Head = line.Split('\t');
                else
                    current.Rows.Add(line.Split('\t'));
            }
            config.ReadRules();
            return config;
        }

        Section Get(string name) => m_Sections.FirstOrDefault(s => s.Name == name);

        /// <summary>The rows of one of the stand-in's own sections, each by its head's column names; none for a section not there.</summary>
        public List<Dictionary<string, string>> Rows(string name) =>
            Get(name)?.Rows.Select(row => Enumerable.Range(0, Math.Min(row.Length, Get(name).Head.Length)).ToDictionary(i => Get(name).Head[i], i => row[i])).ToList()
            ?? new List<Dictionary<string, string>>();

        static string Cell(Section section, string[] row, string column)
        {
            int i = section.Column(column);
            return i >= 0 && i < row.Length ? row[i] : null;
        }

        static int PortOf(string address) => address == null ? 0 : int.Parse(address.Substring(address.LastIndexOf(':') + 1));

        void ReadRules()
        {
            Section server = Get("[server]");
            if (server == null || server.Rows.Count == 0)
                throw new InvalidDataException("the config has no [server] row");
            string[] row = server.Rows[0];
            AuthManagerPort = PortOf(Cell(server, row, "auth_manager"));
            AuthPort = PortOf(Cell(server, row, "auth_server"));
            BillingPort = PortOf(Cell(server, row, "billing_server"));
            if (Uri.TryCreate(Cell(server, row, "and_cdn"), UriKind.Absolute, out Uri cdn))
                CdnPath = cdn.AbsolutePath.TrimEnd('/');
            for (int n = 1; Cell(server, row, "world_server_" + n) is string world; n++)
            {
                string[] parts = world.Split(':');
                Worlds.Add(new World { Id = int.Parse(parts[0]), Name = parts[1], Port = int.Parse(parts[3]) });
            }

            Section app = Get("[app]");
            if (app != null && app.Rows.Count > 0)
                AppVersion = int.Parse(Cell(app, app.Rows[0], "version"));

            Section rules = Get("[standin]");
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "new_avatar_kind") is string kind)
                NewAvatarKind = int.Parse(kind);
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "mails_per_day") is string perDay)
                MailsPerDay = int.Parse(perDay);
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "mail_days") is string days)
                MailDays = int.Parse(days);
            Section limits = Get("[standin_contentlimit]");
            foreach (string[] limit in limits?.Rows ?? new List<string[]>())
                ContentLimits.Add(new KeyValuePair<int, long[]>(int.Parse(Cell(limits, limit, "unique")),
                    (Cell(limits, limit, "param") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray()));
            Section mails = Get("[standin_mail]");
            foreach (string[] mail in mails?.Rows ?? new List<string[]>())
                NewAvatarMails.Add(new NewMail
                {
                    Type = int.Parse(Cell(mails, mail, "type")),
                    Items = (Cell(mails, mail, "items") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(item => new KeyValuePair<long, int>(long.Parse(item.Split(':')[0]), int.Parse(item.Split(':')[1]))).ToList(),
                    Text = Cell(mails, mail, "text") ?? string.Empty,
                });
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "new_avatar_items") is string items)
                foreach (string item in items.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    NewAvatarItems.Add(new KeyValuePair<long, int>(long.Parse(item.Split(':')[0]), int.Parse(item.Split(':')[1])));
            Section daily = Get("[standin_daily_reward]");
            foreach (string[] day in (daily?.Rows ?? new List<string[]>()).OrderBy(r => int.Parse(Cell(daily, r, "day"))))
                DailyRewards.Add((Cell(daily, day, "items") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .Select(item => new KeyValuePair<long, int>(long.Parse(item.Split(':')[0]), int.Parse(item.Split(':')[1]))).ToList());
            Section coupons = Get("[standin_coupon]");
            foreach (string[] coupon in coupons?.Rows ?? new List<string[]>())
                Coupons.Add(new Coupon
                {
                    Code = Cell(coupons, coupon, "code"),
                    MailType = int.Parse(Cell(coupons, coupon, "type")),
                    Items = (Cell(coupons, coupon, "items") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(item => new MailItem { Unique = long.Parse(item.Split(':')[0]), Num = int.Parse(item.Split(':')[1]) }).ToList(),
                    Text = Cell(coupons, coupon, "text") ?? string.Empty,
                });
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "new_avatar_soldiers") is string soldiers)
                foreach (string soldier in soldiers.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    NewAvatarSoldiers.Add(new KeyValuePair<int, int>(int.Parse(soldier.Split(':')[0]), int.Parse(soldier.Split(':')[1])));
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "pub_price") is string price)
                PubPrice = int.Parse(price);
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "pub_refresh_minutes") is string minutes)
                PubRefreshMinutes = int.Parse(minutes);
            if (rules != null && rules.Rows.Count > 0 && Cell(rules, rules.Rows[0], "sms_code") is string sms)
                SmsCode = sms.Trim();
        }

        /// <summary>
        /// The text served: every row for the client's service code, the server addresses at the
        /// ports the stand-in listens on (the CDN address at the config host's), without the
        /// [standin...] sections.
        /// </summary>
        public string Serve(string serviceCode, int authManagerPort, int authPort, int billingPort, IList<int> worldPorts, int configPort)
        {
            StringBuilder text = new StringBuilder();
            foreach (Section section in m_Sections.Where(s => !s.Name.StartsWith("[standin")))
            {
                text.Append(section.Name).Append('\n').Append(string.Join("\t", section.Head)).Append('\n');
                foreach (string[] original in section.Rows)
                {
                    string[] row = (string[])original.Clone();
                    Set(section, row, "service", serviceCode);
                    Set(section, row, "auth_manager", StandIn.Host + ":" + authManagerPort);
                    Set(section, row, "auth_server", StandIn.Host + ":" + authPort);
                    Set(section, row, "billing_server", StandIn.Host + ":" + billingPort);
                    Set(section, row, "and_cdn", "http://" + StandIn.Host + ":" + configPort + CdnPath);
                    for (int n = 0; n < Worlds.Count; n++)
                        Set(section, row, "world_server_" + (n + 1), $"{Worlds[n].Id}:{Worlds[n].Name}:{StandIn.Host}:{worldPorts[n]}");
                    text.Append(string.Join("\t", row)).Append('\n');
                }
            }
            return text.ToString();
        }

        static void Set(Section section, string[] row, string column, string value)
        {
            int i = section.Column(column);
            if (i >= 0 && i < row.Length && value != null)
                row[i] = value;
        }
    }
}
