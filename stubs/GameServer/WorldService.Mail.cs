// Stand-in for the game's servers: the game server's mailbox. An avatar's mails are kept with it:
// counted, listed a page at a time (newest first), read, sent to another avatar by name (as many
// a day as the config's [standin] mails_per_day), deleted one by one or by type. A mail may hold
// items (a new avatar finds the config's [standin_mail] mails; other jobs send theirs with
// SendMail): taken, they go into the avatar's items. The count counts the unread war reports too.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The results the mailbox reads: 0 done, else refused.
        const int MAIL_OK = 0;
        const int MAIL_FAIL = 1;

        void OnMail()
        {
            OnWarHistory();

            OnNamed("GS_NEW_MAILBOX_COUNT_REQ", (link, s, req) =>
            {
                GiveNewAvatarMails(s.Avatar);
                List<Mail> unread = Mails(s).Where(m => !m.Read).ToList();
                dynamic ack = Packets.New("GS_NEW_MAILBOX_COUNT_ACK");
                ack.i32MailCount = unread.Count;
                ack.i32WarHistoryCount = s.Avatar?.WarReports.Count(r => !r.Read) ?? 0;
                link.Send(Packets.Id("GS_NEW_MAILBOX_COUNT_ACK"), ack, unread.Select(m =>
                {
                    dynamic info = Packets.New("MAILBOX_COUNT_INFO");
                    info.i32MailType = m.Type;
                    return (object)info;
                }).ToArray());
            });

            OnNamed("GS_MAILBOX_LIST_GET_REQ", (link, s, req) =>
            {
                GiveNewAvatarMails(s.Avatar);
                List<Mail> mails = OfTypes(s, (int)req.i32MailType_Begin, (int)req.i32MailType_End).ToList();
                int size = Math.Max((int)req.i32PageSize, 1);
                List<Mail> page = mails.Skip(Math.Max((int)req.i32Page - 1, 0) * size).Take(size).ToList();
                dynamic ack = Packets.New("GS_MAILBOX_LIST_GET_ACK");
                ack.i32TotalMailNum = mails.Count;
                ack.i32MailBoxNum = page.Count;
                link.Send(Packets.Id("GS_MAILBOX_LIST_GET_ACK"), ack, page.Select(MailInfo).ToArray());
            });

            OnNamed("GS_NEW_MAILBOX_GET_REQ", (link, s, req) =>
            {
                Mail mail = Mails(s).FirstOrDefault(m => m.ID == (long)req.i64MailID);
                dynamic ack = Packets.New("GS_NEW_MAILBOX_GET_ACK");
                ack.i64MailID = (long)req.i64MailID;
                ack.i32Result = mail != null ? MAIL_OK : MAIL_FAIL;
                if (mail != null)
                {
                    mail.Read = true;
                    State.Save();
                    ack.i32MailType = mail.Type;
                    ack.i32MailSubType = mail.SubType;
                    ack.i64ReceiveTime = mail.SentTime;
                    ack.i64ExpiryTime = mail.ExpiryTime;
                    ack.byIsRead = (byte)1;
                    ack.byIsReceivedItem = (byte)(mail.ItemsTaken ? 1 : 0);
                    ack.i32ItemCnt = mail.Items.Count;
                    for (int i = 0; i < mail.Items.Count && i < ack.ItemInfo.Length; i++)
                    {
                        ack.ItemInfo[i].i64ItemID = mail.Items[i].ID;
                        ack.ItemInfo[i].i64ItemUnique = mail.Items[i].Unique;
                        ack.ItemInfo[i].i32ItemNum = mail.Items[i].Num;
                        ack.ItemInfo[i].i32ItemLv = mail.Items[i].Level;
                    }
                    Fill(ack.szSendCharName, mail.From);
                    Fill(ack.szMSG, mail.Text);
                }
                link.Send(Packets.Id("GS_NEW_MAILBOX_GET_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_SEND_REQ", (link, s, req) =>
            {
                // A letter goes to the avatar of the name (receive type 1) or to every other member
                // of the sender's guild (2).
                string to = TKString.NEWString(req.szRecvCharName);
                List<Avatar> recipients = new List<Avatar>();
                if ((int)req.i32RecvType == 1 && State.FindAvatar(to) is Avatar named)
                    recipients.Add(named);
                else if ((int)req.i32RecvType == 2 && s.Avatar != null && State.GuildOf(s.Avatar.CID) is Guild guild)
                    recipients.AddRange(guild.Members.Where(m => m.CID != s.Avatar.CID).Select(m => State.FindAvatar(m.CID)).Where(a => a != null));
                int left = s.Avatar == null ? 0 : MailsLeft(s.Avatar);
                dynamic ack = Packets.New("GS_NEW_MAILBOX_SEND_ACK");
                Fill(ack.szRecvCharName, to);
                // A name no avatar has is the code's NONE_USER, whose notice the client shows.
                ack.i32result = recipients.Count == 0 ? (int)eRESULT.NONE_USER : MAIL_FAIL;
                if (recipients.Count > 0 && left > 0)
                {
                    foreach (Avatar recipient in recipients)
                    {
                        Mail mail = SendMail(recipient, (int)req.i32MailType, s.Avatar.Name, TKString.NEWString(req.szMSG), null);
                        mail.SubType = (int)req.i32MailSubType;
                        MailArrived(recipient, s.Avatar.Name);
                    }
                    s.Avatar.MailsSent++;
                    left--;
                    State.Save();
                    ack.i32result = MAIL_OK;
                    Log("{0} sent a letter to {1}", s.Avatar.Name, string.Join(", ", recipients.Select(r => r.Name)));
                }
                else
                    Log("{0}'s letter to \"{1}\" not sent ({2})", s.Avatar?.Name, to, recipients.Count == 0 ? "no such avatar" : "no mails left today");
                ack.i32SendMailCount = left;
                ack.i64LimitTime = Today() + 86400L;
                link.Send(Packets.Id("GS_NEW_MAILBOX_SEND_ACK"), ack);
            });

            OnNamed("GS_MAILBOX_APPENDING_GET_REQ", (link, s, req) =>
            {
                Mail mail = Mails(s).FirstOrDefault(m => m.ID == (long)req.i64MailID);
                dynamic ack = Packets.New("GS_MAILBOX_APPENDING_GET_ACK");
                ack.i64MailID = (long)req.i64MailID;
                ack.byIsEnd = (byte)req.byIsEnd;
                ack.i32Result = mail != null && !mail.ItemsTaken && mail.Items.Count > 0 ? MAIL_OK : MAIL_FAIL;
                if (ack.i32Result == MAIL_OK)
                {
                    ack.i32MailType = mail.Type;
                    for (int i = 0; i < mail.Items.Count; i++)
                    {
                        Item item = AddItem(s.Avatar, mail.Items[i].Unique, mail.Items[i].Num);
                        if (i < ack.nItem.Length)
                            ack.nItem[i] = ItemInfo(item);
                    }
                    mail.ItemsTaken = true;
                    mail.Read = true;
                    State.Save();
                    Log("{0} took the items of mail {1}: {2}", s.Avatar.Name, mail.ID, string.Join(" ", mail.Items.Select(i => i.Unique + "x" + i.Num)));
                }
                link.Send(Packets.Id("GS_MAILBOX_APPENDING_GET_ACK"), ack);
            });

            OnEmpty(ePACKET_ID.GS_NEW_MAILBOX_LIMIT_GET_REQ, (link, s) =>
            {
                dynamic ack = Packets.New("GS_NEW_MAILBOX_LIMIT_GET_ACK");
                ack.i32SendMailCount = s.Avatar == null ? 0 : MailsLeft(s.Avatar);
                ack.i64LimitTime = Today() + 86400L;
                link.Send(Packets.Id("GS_NEW_MAILBOX_LIMIT_GET_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_DELETE_REQ", (link, s, req) =>
            {
                int removed = s.Avatar?.Mails.RemoveAll(m => m.ID == (long)req.i64MailID) ?? 0;
                if (removed > 0)
                    State.Save();
                dynamic ack = Packets.New("GS_NEW_MAILBOX_DELETE_ACK");
                ack.i64MailID = (long)req.i64MailID;
                ack.i32Result = removed > 0 ? MAIL_OK : MAIL_FAIL;
                link.Send(Packets.Id("GS_NEW_MAILBOX_DELETE_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_DELETE_ALL_REQ", (link, s, req) =>
            {
                List<Mail> mails = OfTypes(s, (int)req.i32MailType_Begin, (int)req.i32MailType_End).ToList();
                foreach (Mail mail in mails)
                    s.Avatar.Mails.Remove(mail);
                State.Save();
                dynamic ack = Packets.New("GS_NEW_MAILBOX_DELETE_ALL_ACK");
                ack.i32Result = s.Avatar != null ? MAIL_OK : MAIL_FAIL;
                ack.i32MailCategoryType = (int)req.i32MailCategoryType;
                link.Send(Packets.Id("GS_NEW_MAILBOX_DELETE_ALL_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_READ_ALL_REQ", (link, s, req) =>
            {
                foreach (Mail mail in OfTypes(s, (int)req.i32MailType_Begin, (int)req.i32MailType_End))
                    mail.Read = true;
                State.Save();
                dynamic ack = Packets.New("GS_NEW_MAILBOX_READ_ALL_ACK");
                ack.i32Result = s.Avatar != null ? MAIL_OK : MAIL_FAIL;
                link.Send(Packets.Id("GS_NEW_MAILBOX_READ_ALL_ACK"), ack);
            });
        }

        /// <summary>
        /// Puts a mail in the avatar's mailbox: from a sender's name (a system mail has none), of
        /// a mail type, its text and the items it holds (kind and count, up to five).
        /// </summary>
        public Mail SendMail(Avatar to, int type, string from, string text, IEnumerable<KeyValuePair<long, int>> items)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Mail mail = new Mail
            {
                ID = State.NextMailID++,
                Type = type,
                From = from ?? string.Empty,
                Text = text ?? string.Empty,
                SentTime = now,
                ExpiryTime = now + m_Server.Config.MailDays * 86400L,
            };
            foreach (KeyValuePair<long, int> item in (items ?? Enumerable.Empty<KeyValuePair<long, int>>()).Take(5))
                mail.Items.Add(new MailItem { ID = State.NextItemID++, Unique = item.Key, Num = item.Value, Level = 1 });
            to.Mails.Add(mail);
            State.Save();
            return mail;
        }

        /// <summary>The mails a new avatar finds ([standin_mail]), put in its mailbox once.</summary>
        void GiveNewAvatarMails(Avatar avatar)
        {
            if (avatar == null || avatar.MailsGiven)
                return;
            avatar.MailsGiven = true;
            foreach (ClientConfig.NewMail mail in m_Server.Config.NewAvatarMails)
                SendMail(avatar, mail.Type, string.Empty, mail.Text, mail.Items);
            State.Save();
        }

        /// <summary>The connected avatar's mails not yet expired, newest first.</summary>
        static IEnumerable<Mail> Mails(Session s)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return (s.Avatar?.Mails ?? new List<Mail>()).Where(m => m.ExpiryTime > now).OrderByDescending(m => m.ID);
        }

        static IEnumerable<Mail> OfTypes(Session s, int begin, int end) => Mails(s).Where(m => m.Type >= begin && m.Type <= end);

        static long Today() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400L * 86400L;

        int MailsLeft(Avatar avatar)
        {
            if (avatar.MailDay != Today())
            {
                avatar.MailDay = Today();
                avatar.MailsSent = 0;
            }
            return Math.Max(m_Server.Config.MailsPerDay - avatar.MailsSent, 0);
        }

        static object MailInfo(Mail mail)
        {
            dynamic info = Packets.New("MAILBOX_INFO");
            info.i64MailID = mail.ID;
            info.i32MailType = mail.Type;
            info.i32MailSubType = mail.SubType;
            info.i64DateVary_Send = mail.SentTime;
            info.i64DateVary_End = mail.ExpiryTime;
            info.byIsRead = (byte)(mail.Read ? 1 : 0);
            info.byIsReceivedItem = (byte)(mail.ItemsTaken ? 1 : 0);
            info.i32ItemCount = mail.Items.Count;
            for (int i = 0; i < mail.Items.Count && i < info.i64ItemID.Length; i++)
                info.i64ItemID[i] = mail.Items[i].ID;
            Fill(info.szCharName_Send, mail.From);
            return info;
        }

        /// <summary>Writes the text into a packet's char array, as the client's TKString does.</summary>
        static void Fill(char[] chars, string text) => TKString.StringChar(text, ref chars);
    }
}
