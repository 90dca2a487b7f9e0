// The Home scene (lobby): header and menu, events and codes, mail, ranking, shop, reward, lucky wheel, notices, the admin tool.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = global::Build;

/// <summary>
/// Builds the lobby in one pass. The menu under Home collects buttons that call several
/// controllers, and some controllers share panels with HomeController.
/// </summary>
public static class HomeScene
{
    public static void Build()
    {
        B.MainCamera();
        new GameObject("SmartFoxConnection").AddComponent<SmartFoxConnection>(); // the Login one is kept; this one stands down
        // Every lobby panel is a child of this Canvas.
        var c = B.Obj("Canvas").transform;

        // header (name, money, ID, avatar) under a gradient bar with an outlined gradient title; the menu
        var h = B.Obj("Home", c).AddComponent<HomeController>();
        var bar = B.Obj("Header", h.transform);
        bar.AddComponent<Image>();
        // The bar carries an Image and a Gradient; the title carries a vertical gradient text
        // effect and an Outline8.
        bar.AddComponent<Gradient>();
        var title = B.Text("Title", bar.transform, "BẮN CÁ");
        var vg = title.gameObject.AddComponent<VerticalGradientTextEffect>();
        vg.TopColor = new Color(1, 0.9f, 0.2f);
        vg.BottomColor = new Color(1, 0.4f, 0);
        title.gameObject.AddComponent<Outline8>();
        var m = B.Obj("Menu", h.transform).transform;
        // The 0 is passed as the argument to PlayerJoinRoom.
        B.Btn("ButtonPlay", m, h, "PlayerJoinRoom", "Chơi ngay", 0);
        // Only the Image of the ads button is kept, not the Button.
        h.imgButtonAds = B.Btn("ButtonAds", m, h, "OnClickWatchADs", "Xem quảng cáo").GetComponent<Image>();
        B.Btn("ButtonShop", m, h, "ShowPuchase", "Cửa hàng");
        // The whole reward button object is kept.
        h.buttonGetCardCard = B.Btn("ButtonReward", m, h, "ShowReward", "Đổi thưởng").gameObject;
        B.Btn("ButtonRating", m, h, "OnRatingApp", "Đánh giá");
        B.Btn("ButtonFanpage", m, h, "OnClickFanpage", "Fan page");
        // The unread-mail count is a child of the mail button, next to its label.
        h.textMailUnread = B.Text("textMailUnread", B.Btn("ButtonMail", m, h, "OpenMail", "Hộp thư").transform);
        // The invite panel and its input start hidden.
        h.panelInviteUser = B.Obj("panelInviteUser", h.transform, false);
        h.inputUserInvite = B.Input("inputUserInvite", h.panelInviteUser.transform);

        // events: the list and the selected event's code form in one panel, opened by a blinking button
        var em = B.Obj("Event", c).AddComponent<EventManager>();
        // One object serves as both em.panelEvent and h.panelEvent, so either controller opens and
        // closes the same panel.
        var ep = em.panelEvent = h.panelEvent = B.Obj("panelEvent", em.transform, false);
        // The listener calls SetActive(true) on the panel object itself, with no controller method
        // in between; the button is the one EventManager gets as btnEvent.
        var be = B.Btn("ButtonEvent", m, ep, "SetActive", "Sự kiện", true);
        em.btnEvent = be.gameObject;
        be.gameObject.AddComponent<EffectTwoImage>();
        // The effect is created first and then filled, so its references become children of the
        // event button.
        StandIn.Fill(be.GetComponent<EffectTwoImage>());
        em.prefabEvent = EventRow(em.transform, "OnClickModel");
        // No field names are given, so all of em's empty references are made as children of the
        // event panel.
        B.FillAt(em, ep.transform);
        // inputGirlCode exists only after the FillAt above, so this line must stay below it.
        h.inputGame = em.inputGirlCode;
        B.Btn("ButtonClose", ep.transform, ep, "SetActive", "Đóng", false);
        // Runs after h's explicit assignments; the remaining empty references of HomeController
        // become children of the header bar.
        B.FillAt(h, bar.transform);

        var mb = B.Obj("Mail", c).AddComponent<BoxMailController>();
        // An inactive mail row with TextTitle and TextContent children; the copies go under
        // parentMail inside the hidden mail panel.
        mb.prefabMail = B.Row("prefabMail", mb.transform, "TextTitle", "TextContent");
        mb.parentMail = B.Obj("parentMail", (mb.panelMail = B.Obj("panelMail", mb.transform, false)).transform).transform;
        B.Btn("ButtonClose", mb.panelMail.transform, mb, "OnClickClose", "Đóng");

        var rk = B.Obj("Ranking", c).AddComponent<Ranking>();
        // The ranking button sits in the Home menu but calls the Ranking controller.
        B.Btn("ButtonRanking", m, rk, "OnClickRanking", "Xếp hạng");
        rk.prefabItemRank = B.Row("prefabItemRank", rk.transform, "TextName", "TextMoney");
        rk.parentRank = B.Obj("parentRank", (rk.panelRanking = B.Obj("panelRanking", rk.transform, false)).transform).transform;
        B.Btn("ButtonClose", rk.panelRanking.transform, rk, "OnClickClose", "Đóng");

        B.Shop(c);

        var rw = B.Obj("Reward", c).AddComponent<RewardController>();
        var rp = (rw.panelReward = B.Obj("panelReward", rw.transform, false)).transform;
        B.Text("Text", rp, "Đổi xu lấy thẻ cào");
        B.Btn("ButtonClose", rp, rw, "OnClickClose", "Đóng");

        // lucky wheel: buttons call its private handlers as SendMessage would
        var ro = B.Obj("Roll", c, false).AddComponent<Roll>();
        // Gives the wheel object an Animation component.
        ro.gameObject.AddComponent<Animation>();
        // The wheel starts inactive, and this menu button only activates its object.
        B.Btn("ButtonWheel", m, ro.gameObject, "SetActive", "Vòng quay", true);
        B.Obj("Quay_dze", ro.transform).AddComponent<Image>();
        B.Btn("ButtonRoll", ro.transform, ro, "onClickRoll", "Quay");
        // The condition and result panels start hidden inside the wheel.
        var rc = (ro.Roll_condition = B.Obj("Roll_condition", ro.transform, false)).transform;
        B.Text("Text", rc, "Bạn chưa đủ điều kiện để quay");
        B.Btn("ButtonOK", rc, ro, "onClickConditionOK", "OK");
        B.Text("Text", (ro.panel_result = B.Obj("panel_result", ro.transform, false)).transform, "Chúc mừng bạn!");
        // Close turns the whole wheel object off again.
        B.Btn("ButtonClose", ro.transform, ro.gameObject, "SetActive", "Đóng", false);
        StandIn.Fill(ro);

        // Admin is built before the notices and loading overlay, so those come later under the
        // Canvas.
        Admin(c);
        B.Notices(c);
        B.Loading(c);
    }

    // An event row template: its Toggle calls the row's method (OnClickModel or OnClickModelAdmin).
    static ModelEvent EventRow(Transform parent, string method)
    {
        // The template starts inactive. The toggle's listener points at the row's own ModelEvent,
        // not at a controller.
        var go = B.Obj("prefabEvent", parent, false);
        var t = go.AddComponent<Toggle>();
        var me = StandIn.Fill(go.AddComponent<ModelEvent>());
        t.onValueChanged.AddPersistentListener(me, method);
        return me;
    }

    // The admin tool (kept only with --admin): one tab per dropdown option.
    static void Admin(Transform c)
    {
        // One object carries all three admin components, so buttons and fields below target them
        // on the same object.
        var go = B.Obj("ToolAdmin", c);
        var t = go.AddComponent<ToolAdminController>();
        var ea = go.AddComponent<EventMangerAdmin>();
        var wi = go.AddComponent<WatchInfoUser>();
        // Copies the --admin flag that Setup parsed.
        t.isAdmin = Game.admin;
        B.Btn("ButtonAdmin", go.transform, t, "GetAllRequestReward", "Quản trị");
        var pa = (t.panelAdmin = B.Obj("panelAdmin", go.transform, false)).transform;
        var dd = t.dropboxSellectAdmin = B.Obj("dropboxSellectAdmin", pa).AddComponent<Dropdown>();
        dd.onValueChanged.AddPersistentListener(t, "OnSellectDropdown");
        t.panelToolAdmin = new List<GameObject>();
        var tabs = new List<Transform>();
        // Option k of the dropdown matches panelToolAdmin[k] and tabs[k]; for example, Config is
        // option 1. tabs.Count is 0 only on the first pass, so only the reward tab starts active.
        foreach (var (name, label) in new[] { ("TabReward", "Trả thưởng"), ("TabConfig", "Cấu hình game"), ("TabEvent", "Sự kiện"), ("TabUser", "Tra cứu người chơi"), ("TabNotify", "Thông báo") })
        {
            dd.options.Add(new Dropdown.OptionData(label));
            t.panelToolAdmin.Add(B.Obj(name, pa, tabs.Count == 0));
            // Read before the Add, tabs.Count is the index of the panel just added.
            tabs.Add(t.panelToolAdmin[tabs.Count].transform);
        }
        B.Btn("ButtonClose", pa, t.panelAdmin, "SetActive", "Đóng", false);

        // reward requests: rows open the accept panel
        var rr = B.Obj("prefabReward", go.transform, false);
        rr.AddComponent<Image>();
        // Each reward row is a button that calls OpenPanelSendReward with the row's ItemReward as
        // its argument.
        var rb = rr.AddComponent<Button>();
        t.prefabReward = StandIn.Fill(rr.AddComponent<ItemReward>());
        rb.onClick.AddPersistentListener(t, "OpenPanelSendReward", t.prefabReward);
        t.tfParentReward = B.Obj("tfParentReward", tabs[0]).transform;
        t.toggleAutoReward = B.Toggle("toggleAutoReward", tabs[0], t, "ToggleCheckAutoReward");
        B.Btn("ButtonReload", tabs[0], t, "GetAllRequestReward", "Tải lại");
        var ar = (t.panelAcceptReward = B.Obj("panelAcceptReward", tabs[0], false)).transform;
        // Only the three named fields are made, and they go in the accept panel.
        B.FillAt(t, ar, "inputContentReward", "inputNumberCardReward", "inputSeriReward");
        B.Btn("ButtonBaseAccept", ar, t, "OnClickBaseAccept", "Gửi thủ công");
        B.Btn("ButtonAutoAccept", ar, t, "OnClickAutoAccept", "Gửi tự động");
        B.Btn("ButtonCancelText", ar, t, "AutoQuickTextCanelCard", "Mẫu từ chối");
        B.Btn("ButtonNotAccept", ar, t, "OnClickNotAccept", "Từ chối");
        B.Btn("ButtonClose", ar, t.panelAcceptReward, "SetActive", "Đóng", false);

        // game config and VIP list
        t.prefabUserVIP = B.Obj("prefabUserVIP", go.transform, false);
        B.Text("TextIdUser", t.prefabUserVIP.transform);
        B.Btn("ButtonRemove", t.prefabUserVIP.transform, null, null, "Xóa");
        // The named config fields and the VIP list parent are made in the config tab.
        // parentUserVip holds copies of the VIP row template above.
        B.FillAt(t, tabs[1], "inputPerEatBoss", "inputPerNoPutMoneyEatBoss", "inputPerEatBossVIP", "inputTimeShowBoss", "toggleActiveGetCard",
            "toggleActivePushCard", "toggleActiveIAP", "toggleMulFish", "parentUserVip", "inputIdUserVIP");
        B.Btn("ButtonAddVIP", tabs[1], t, "OnAddUserVIP", "Thêm VIP");
        B.Btn("ButtonSave", tabs[1], t, "OnClickReloadInforGame", "Lưu");

        // events and codes; the time picker's fields check themselves on end of edit
        var tp = ea.timePicker = StandIn.Fill(B.Obj("timePicker", tabs[2]).AddComponent<TimePicker>());
        // Each child must carry an InputField. Its name from the sixth character on picks the
        // method: a child named inputHour would call CheckInputHour.
        foreach (Transform f in tp.transform) f.GetComponent<InputField>().onEndEdit.AddPersistentListener(tp, "CheckInput" + f.name.Substring(5));
        ea.prefabEvent = EventRow(go.transform, "OnClickModelAdmin");
        ea.prefabItemCode = B.Obj("prefabItemCode", go.transform, false);
        B.Input("TextCode", ea.prefabItemCode.transform);
        B.Text("TextIdUserGiven", ea.prefabItemCode.transform);
        // The events tab itself serves as EventMangerAdmin's event panel.
        ea.panelEvent = tabs[2].gameObject;
        var lc = (ea.panelListCode = B.Obj("panelListCode", tabs[2], false)).transform;
        ea.parentListCode = B.Obj("parentListCode", lc).transform;
        B.Btn("ButtonClose", lc, ea.panelListCode, "SetActive", "Đóng", false);
        // Runs after the explicit assignments above, making ea's remaining empty references in the
        // events tab.
        B.FillAt(ea, tabs[2]);
        B.Btn("ButtonCreateEvent", tabs[2], ea, "OnClickCreateEvent", "Tạo sự kiện");
        B.Btn("ButtonListCode", tabs[2], ea, "OnClickGetListGirlCodeEvent", "Danh sách mã");

        // player lookup: info, transactions, IAP orders, add money
        wi.pfTran = B.Row("pfTran", go.transform, "TextIDTransaction", "TextDescription", "TextTimeTransaction", "MoneyOld", "TextMoneyNew");
        wi.pfIAP = B.Row("pfIAP", go.transform, "id_product_iap", "time_create", "time_success", "state_iap", "id_transaction", "data");
        wi.inputIDUser = B.Input("inputIDUser", tabs[3]);
        B.Btn("ButtonSearch", tabs[3], wi, "OnClickSearchInforUser", "Tìm");
        var pw = (wi.panelWatchInforUser = B.Obj("panelWatchInforUser", tabs[3], false)).transform;
        // WatchInfoUser's remaining empty references become children of the hidden result panel.
        B.FillAt(wi, pw);
        B.Btn("ButtonAddMoney", pw, wi, "AddMoneyUserCheck", "Cộng tiền");

        // top notice and the test mail
        B.FillAt(t, tabs[4], "inputContent", "inputUrl", "inputCount");
        B.Btn("ButtonSendNotify", tabs[4], t, "SendNotifyTop", "Gửi thông báo");
        B.Btn("ButtonSendMail", tabs[4], t, "SendEmail", "Gửi thư thử");
    }
}
