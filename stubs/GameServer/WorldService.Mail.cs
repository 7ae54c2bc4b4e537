// Stand-in for the game's servers: the game server's mailbox. An avatar's mails are kept with it:
// counted, listed a page at a time (newest first), read, sent to another avatar by name (as many
// a day as the config's [standin] mails_per_day), deleted one by one or by type.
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
            OnNamed("GS_NEW_MAILBOX_COUNT_REQ", (link, s, req) =>
            {
                List<Mail> unread = Mails(s).Where(m => !m.Read).ToList();
                dynamic ack = Packets.New("GS_NEW_MAILBOX_COUNT_ACK");
                ack.i32MailCount = unread.Count;
                link.Send(Packets.Id("GS_NEW_MAILBOX_COUNT_ACK"), ack, unread.Select(m =>
                {
                    dynamic info = Packets.New("MAILBOX_COUNT_INFO");
                    info.i32MailType = m.Type;
                    return (object)info;
                }).ToArray());
            });

            OnNamed("GS_MAILBOX_LIST_GET_REQ", (link, s, req) =>
            {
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
                    Fill(ack.szSendCharName, mail.From);
                    Fill(ack.szMSG, mail.Text);
                }
                link.Send(Packets.Id("GS_NEW_MAILBOX_GET_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_SEND_REQ", (link, s, req) =>
            {
                string to = TKString.NEWString(req.szRecvCharName);
                Avatar recipient = (int)req.i32RecvType == 1 ? State.FindAvatar(to) : null;
                int left = s.Avatar == null ? 0 : MailsLeft(s.Avatar);
                dynamic ack = Packets.New("GS_NEW_MAILBOX_SEND_ACK");
                Fill(ack.szRecvCharName, to);
                ack.i32result = MAIL_FAIL;
                if (recipient != null && left > 0)
                {
                    long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    recipient.Mails.Add(new Mail
                    {
                        ID = State.NextMailID++,
                        Type = (int)req.i32MailType,
                        SubType = (int)req.i32MailSubType,
                        From = s.Avatar.Name,
                        Text = TKString.NEWString(req.szMSG),
                        SentTime = now,
                        ExpiryTime = now + m_Server.Config.MailDays * 86400L,
                    });
                    s.Avatar.MailsSent++;
                    left--;
                    State.Save();
                    MailArrived(recipient, s.Avatar.Name);
                    ack.i32result = MAIL_OK;
                }
                ack.i32SendMailCount = left;
                ack.i64LimitTime = Today() + 86400L;
                link.Send(Packets.Id("GS_NEW_MAILBOX_SEND_ACK"), ack);
            });

            OnNamed("GS_NEW_MAILBOX_LIMIT_GET_REQ", (link, s, req) =>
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
            Fill(info.szCharName_Send, mail.From);
            return info;
        }

        /// <summary>Writes the text into a packet's char array, as the client's TKString does.</summary>
        static void Fill(char[] chars, string text) => TKString.StringChar(text, ref chars);
    }
}
