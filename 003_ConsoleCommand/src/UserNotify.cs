/*
 * Holds character notifications pushed by the server and decides when each one is shown as a
 * dialog. AddNoti either replaces an entry with the same notiID or appends a new one and calls
 * CheckCharacterNotify. That check runs only in the GAME or WORLD scene and outside tutorial mode,
 * and opens a castle-destroy message for type 2 or a debt agree/refuse dialog for type 3. Answers
 * go back to the server as GS_CHARACTER_NOTIFY_READ_NFY or GS_DEBT_AGREE_REQ, and the show flag on
 * each entry keeps its dialog from opening twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserNotify
{
    public class UserNoti
    {
        public Protocol.Plugin.Define.CHARACTER_NOTIFY info = null;
        /// <summary>
        /// Marks that a dialog has been opened for the entry; CheckCharacterNotify skips the entry
        /// while this is true.
        /// </summary>
        public bool show = false;

        public UserNoti(Protocol.Plugin.Define.CHARACTER_NOTIFY noti)
        {
            info = noti;
            show = false;
        }
    }

    List<UserNoti> notiList = new List<UserNoti>();

    public UserNotify()
    {
    }

    public void Clear()
    {
        notiList.Clear();
    }

    public void AddNoti(Protocol.Plugin.Define.CHARACTER_NOTIFY noti)
    {
        // While the player's character runs the tutorial, the notification is not stored; it is
        // acknowledged as read to the server at once.
        if (NrTSingleton<NrCharacterManager>.Instance.IsRunTutorialMyCharacter() == true)
        {
            PROTOCOL.GAME.GS_CHARACTER_NOTIFY_READ_NFY SendPacket = new PROTOCOL.GAME.GS_CHARACTER_NOTIFY_READ_NFY();
            SendPacket.notiID = noti.notiID;
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHARACTER_NOTIFY_READ_NFY, SendPacket);
            return;
        }

        // A repeated notiID overwrites the stored data and clears show, then returns before
        // CheckCharacterNotify, so the refreshed entry waits for the next check to be shown.
        for (int i = 0; i < notiList.Count; ++i)
        {
            if (notiList[i].info.notiID == noti.notiID)
            {
                notiList[i].info = noti;
                notiList[i].show = false;
                return;
            }
        }

        notiList.Add(new UserNoti(noti));

        CheckCharacterNotify();
    }

    public void DeleteMessage(long notiID)
    {
        // Only the first matching entry is removed and acknowledged; an unknown id sends nothing.
        for (int i = 0; i < notiList.Count; ++i)
        {
            if (notiList[i].info.notiID == notiID)
            {
                notiList.RemoveAt(i);

                PROTOCOL.GAME.GS_CHARACTER_NOTIFY_READ_NFY SendPacket = new PROTOCOL.GAME.GS_CHARACTER_NOTIFY_READ_NFY();
                SendPacket.notiID = notiID;
                PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHARACTER_NOTIFY_READ_NFY, SendPacket);
                break;
            }
        }
    }

    public void DeleteMessageEvent(object longNotiID)
    {
        // Receives the notiID as an object from the castle-destroy dialog; it must be a boxed
        // long, or the unboxing cast throws.
        DeleteMessage((long)longNotiID);
    }


    public void CheckCharacterNotify()
    {
        Teldetec.Framework.Stage.Scene.Type eSType = Teldetec.Framework.Stage.Scene.CurScene;
        if (eSType == Teldetec.Framework.Stage.Scene.Type.GAME || eSType == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            for (int i = 0; i < notiList.Count; ++i)
            {
                if (notiList[i].show)
                    continue;

                if (notiList[i].info.notiType == 2)
                {
                    // In tutorial mode show stays false, so a later check can still open the
                    // dialog.
                    if (!TUTORIAL_MODE.onTutorial)
                    {
                        MsgBox_Dlg.CastleDestroyMsg(DeleteMessageEvent, notiList[i].info.notiID);
                        notiList[i].show = true;
                    }
                }
                else if (notiList[i].info.notiType == 3)
                {
                    if (!TUTORIAL_MODE.onTutorial)
                    {
                        MsgBox_Big_Dlg.DebtAgreeMsg(DebtAgree, DebtDisAgree, notiList[i]);
                        notiList[i].show = true;
                    }
                }
            }
        }
    }

    public void DebtAgree(object obj)
    {
        // Every type 3 entry in the list gets an agree request, whichever dialog was answered, and
        // the entries stay in the list.
        for (int i = 0; i < notiList.Count; ++i)
        {
            if (notiList[i].info.notiType == 3)
            {
                PROTOCOL.GAME.GS_DEBT_AGREE_REQ SendPacket = new PROTOCOL.GAME.GS_DEBT_AGREE_REQ();
                SendPacket.debtID = notiList[i].info.notiID;
                SendPacket.agree = 1;
                SendPacket.itemKind = notiList[i].info.value1;
                SendPacket.itemNum = (int)notiList[i].info.value2;
                PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEBT_AGREE_REQ, SendPacket);
            }
        }

        MsgBox_Big_Dlg MsgDlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.MSGBOX_BIG_DLG) as MsgBox_Big_Dlg;
        if (MsgDlg != null)
        {
            MsgDlg.forceAntiClose = false;
            MsgDlg.Close();
        }
    }

    public void DebtDisAgree(object obj)
    {
        UserNoti noti = (UserNoti)obj;
        noti.show = false;

        // Each refusal shifts the message slots down: langIdx takes value3, value3 takes value4,
        // and value4 becomes 0. With value3 = a and value4 = b, the first refusal leaves value3 =
        // b and reopens the dialog if b is non-zero. The second refusal leaves value3 = 0 and ends
        // in the quit box, using the text for b.
        noti.info.langIdx = (int)noti.info.value3;
        noti.info.value3 = noti.info.value4;
        noti.info.value4 = 0;

        PROTOCOL.GAME.GS_DEBT_AGREE_REQ SendPacket = new PROTOCOL.GAME.GS_DEBT_AGREE_REQ();
        SendPacket.debtID = noti.info.notiID;
        SendPacket.agree = 0;
        SendPacket.itemKind = noti.info.value1;
        SendPacket.itemNum = (int)noti.info.value2;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEBT_AGREE_REQ, SendPacket);

        // Once value3 is 0, the text for langIdx goes into an OK box whose callback is
        // ApplicationQuit; otherwise the agree/refuse dialog opens again for the same entry.
        if (noti.info.value3 == 0)
        {
            string strRetireMsg = NrTSingleton<TableText>.Instance.GetTextByMessageBox(noti.info.langIdx.ToString());
            MsgBoxUI msgbox = MsgBoxUI.Create(ApplicationQuit, null, string.Empty, strRetireMsg, eMsgType.MB_OK);
        }
        else
        {
            MsgBox_Big_Dlg.DebtAgreeMsg(DebtAgree, DebtDisAgree, noti);
        }
    }

    public void ApplicationQuit(MsgBoxUI MsgBox, object obj)
    {
        Application.Quit();
        TsLog.Log("ApplicationQuit");
    }

}
