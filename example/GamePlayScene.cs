// The GamePlay scene (the room): map, fish and boss templates, four seats with guns, bullets, borders, boss panel, chat, dialogs.
// World units: orthographic camera size 5 at 1280x720, so the screen spans x -8.9..8.9, y -5..5; the Canvas is laid out in them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = global::Build;

/// <summary>
/// Build lays out the room in one pass, and some steps read what earlier ones made: the seat guns
/// take their first sprites from the gun list filled under GlobalGame, each seat writes its Player
/// into gm.players, and the chat bubbles collected per seat are handed to the chat controller near
/// the end.
/// </summary>
public static class GamePlayScene
{
    // Plays the animation clips: the Animator stand-in only records triggers, so each trigger's clip is an action here.
    public class Clips : MonoBehaviour
    {
        /// <summary>
        /// Set by Anim straight after AddComponent; LateUpdate reads its triggers, so it must be
        /// set before the first frame.
        /// </summary>
        public Animator animator;
        /// <summary>
        /// Keyed by trigger name; a trigger with no entry here is read and skipped.
        /// </summary>
        public readonly Dictionary<string, Action> clips = new Dictionary<string, Action>();
        public Action entry; // the default state's clip, after the scripts' Start (created later) and before any Update
        /// <summary>
        /// Index of the next unread trigger. It only grows, so each trigger plays once, in the
        /// order it was set. With triggers ["Open", "Close"] and seen 0, one LateUpdate runs Open
        /// then Close and leaves seen at 2.
        /// </summary>
        int seen;
        void Start() => entry?.Invoke();
        /// <summary>
        /// LateUpdate runs after every Update of the frame, so a trigger set during that frame is
        /// played in the same frame.
        /// </summary>
        void LateUpdate()
        {
            var t = animator.triggers;
            while (seen < t.Count) if (clips.TryGetValue(t[seen++], out var a)) a();
        }
        /// <summary>
        /// Waits s seconds of scaled time, then runs a. StopAllCoroutines on the same Clips cancels
        /// a wait that is still pending.
        /// </summary>
        public IEnumerator After(float s, Action a) { yield return new WaitForSeconds(s); a(); }
    }

    /// <summary>
    /// Seat positions, indexed by orderPlayer: 0 bottom-left, 1 bottom-right, 2 top-right, 3
    /// top-left. Seats 0 and 1 sit below the centre, so the seat loop gives them up = 1 and seats 2
    /// and 3 up = -1, turning their labels and bubbles toward the middle of the screen.
    /// </summary>
    static readonly Vector2[] seats = { new Vector2(-4.5f, -4.3f), new Vector2(4.5f, -4.3f), new Vector2(4.5f, 4.3f), new Vector2(-4.5f, 4.3f) };

    public static void Build()
    {
        B.MainCamera();
        // The GameManager gets the map sprites, background, fish parent and seats; the buttons
        // below call its OnAquarium and LeaveRoom.
        var gm = C<GameManager>("GameManager", null);
        gm.sprMaps = new[] { Spr("map0"), Spr("map1"), Spr("map2") };
        gm.imgBackround = Img("imgBackround", gm.transform);
        gm.tfParentFish = W("tfParentFish", gm.transform, 0, 0).transform;
        // Four slots, one for each seat the loop below fills by index.
        gm.players = new Player[4];

        // Templates. Under the inactive Prefabs holder they are active themselves, as project assets, since the scripts don't activate their copies.
        var gg = C<GlobalGame>("GlobalGame", null);
        // The inactive holder for the change-gun and fish-dead templates. The bullets and fish go
        // on other parents under GlobalGame.
        var prefabs = W("Prefabs", gg.transform, 0, 0, false).transform;
        gg.bullets = new List<Bullet>(); gg.guns = new List<Sprite>(); gg.gunsFire = new List<Sprite>();
        // Index i ties together gun sprite i, its fire sprite and bullet i, so the three lists
        // stay the same length and order.
        for (int i = 0; i < 3; i++)
        {
            gg.guns.Add(Spr("gun" + i)); gg.gunsFire.Add(Spr("gunFire" + i));
            // Each bullet template is inactive. It has a 2D body, a 0.3 by 0.5 box collider, its
            // sprite, and a hidden net child.
            var b = W("Bullet" + i, gg.transform, 0, 0, false).AddComponent<Bullet>();
            b.gameObject.AddComponent<Rigidbody2D>();
            b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.5f);
            SR("Sprite", b.transform, "bullet" + i);
            b.objNet = SR("objNet", b.transform, "net" + i, 0, 0, false).gameObject;
            gg.bullets.Add(b);
        }
        gg.prefabChangeGun = SR("prefabChangeGun", prefabs, "changeGun").gameObject;
        gg.prefabFishDead = SR("prefabFishDead", prefabs, "fishDead").gameObject;
        var pf = new Transform[5];
        // Fish types 1 to 5, each on its own parent. Types 1 and 2 are Small, 3 is Nomal, 4 and 5
        // are Big. The collider is 0.3 + 0.3t wide and 0.2 + 0.15t high, so type 3 gets 1.2 by
        // 0.65.
        for (int t = 1; t <= 5; t++)
        {
            pf[t - 1] = W("parentFish" + t + "x", gg.transform, 0, 0).transform;
            MakeFish<Fish>(pf[t - 1], t, "fish", t < 3 ? Fish.SizeFish.Small : t < 4 ? Fish.SizeFish.Nomal : Fish.SizeFish.Big, 0.3f + 0.3f * t, 0.2f + 0.15f * t);
        }
        // pf[0] holds type 1, so parentFish1x up to parentFish5x match types 1 to 5.
        gg.parentFish1x = pf[0]; gg.parentFish2x = pf[1]; gg.parentFish3x = pf[2]; gg.parentFish4x = pf[3]; gg.parentFish5x = pf[4];
        // A single boss template, type 6, tagged fishBoss, with a 3 by 1.6 collider.
        gg.listBossFish = new List<FishBoss> { MakeFish<FishBoss>(W("listBossFish", gg.transform, 0, 0).transform, 6, "fishBoss", Fish.SizeFish.Boss, 3f, 1.6f) };

        var borders = W("Borders", null, 0, 0).transform;
        // The side walls stand at x ±9.4, just past the visible ±8.9, and are 12 high. The top and
        // bottom walls stand at y ±5.5 and are 20 wide. Each wall is tagged with its own name.
        Border(borders, "borderLeft", -9.4f, 0, 1, 12); Border(borders, "borderRight", 9.4f, 0, 1, 12);
        Border(borders, "borderTop", 0, 5.5f, 20, 1); Border(borders, "borderBottom", 0, -5.5f, 20, 1);

        var c = B.Obj("Canvas").transform;
        var aq = C<Aquarium>("Aquarium", c);
        // A fully transparent Image makes the Aquarium a UI graphic without drawing anything. It
        // is sized to 17.8 by 10 units, the whole screen.
        aq.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        ((RectTransform)aq.transform).sizeDelta = new Vector2(17.8f, 10);
        // The event is created here, so it exists before the persistent listener that calls
        // gm.OnAquarium is added.
        aq.eventSelect = new UnityEvent();
        aq.eventSelect.AddPersistentListener(gm, "OnAquarium");

        // Seats: the player's UI (hidden while the seat is empty) with the gun that turns to aim and own-seat gun buttons; the chat bubble.
        var ps = B.Obj("Players", c).transform;
        var userChats = new List<UserChat>();
        for (int i = 0; i < 4; i++)
        {
            var p = B.Obj("Player" + i, ps).AddComponent<Player>();
            p.transform.localPosition = seats[i];
            p.orderPlayer = i;
            // The UI object starts inactive; the avatar, name, money, gun and gun buttons all hang
            // under it.
            var u = (p.UI = B.Obj("UI", p.transform, false)).transform;
            // A sign that flips vertical offsets: name, gun value and buttons go below the centre
            // for the bottom seats and above it for the top seats.
            float up = i < 2 ? 1 : -1;
            p.imageAvataUser = Img("imageAvataUser", u, null, true, -1.6f, 0);
            p.textNameUser = Txt("textNameUser", u, "", -1.6f, -0.5f * up);
            p.textMoneyUser = Txt("textMoneyUser", u, "0", 1.6f, 0);
            var gun = p.gunPlayer = C<Gun>("gunPlayer", u);
            // tfGun and gunPlayer are the same object, so turning tfGun turns the gun's images and
            // barrel with it.
            p.tfGun = gun.transform;
            (gun.imageGun = Img("imageGun", gun.transform)).sprite = gg.guns[0];
            (gun.imageGunFire = Img("imageGunFire", gun.transform, null, true, 0, 0.9f)).sprite = gg.gunsFire[0];
            // The barrel point is 0.9 above the gun's centre, the same height as the fire image.
            gun.tfGunBurrel = W("tfGunBurrel", gun.transform, 0, 0.9f).transform;
            p.objFire = B.Obj("objFire", gun.transform, false);
            gun.textMoneyGun = Txt("textMoneyGun", u, "10", 0, -0.6f * up);
            p.objMyPlayers = new List<GameObject>();
            // Two buttons call SubGun and AddGun on this seat's own gun, at x -0.8 and +0.8. They
            // start hidden and are listed in objMyPlayers.
            foreach (var (n, m, l, x) in new[] { ("ButtonGunDown", "SubGun", "-", -0.8f), ("ButtonGunUp", "AddGun", "+", 0.8f) })
            {
                var b = B.Btn(n, u, gun, m, l);
                b.transform.localPosition = new Vector3(x, -0.3f * up, 0);
                b.gameObject.SetActive(false);
                p.objMyPlayers.Add(b.gameObject);
            }
            gm.players[i] = p;
            // Each seat gets a chat bubble 1.3 units toward the screen centre. The list keeps seat
            // order, so bubble i belongs to Player i.
            userChats.Add(ChatBubble("UserChat", p.transform, 1.3f * up));
        }

        var em = C<EffectManager>("EffectManager", c);
        (em.pfTextEatFish = B.Text("pfTextEatFish", em.transform)).gameObject.SetActive(false);

        // Boss: countdown and pot panel, effect, win popup (close and share only on one's own win).
        var ib = C<InForBoss>("InForBoss", c);
        // This Animator only receives triggers; the Clips added by Anim further down turn them
        // into visible changes.
        var ba = ib.gameObject.AddComponent<Animator>();
        ib.inforBoss = B.Obj("inforBoss", ib.transform, false);
        ib.textInforBoss = B.Text("textInforBoss", ib.inforBoss.transform);
        ib.textMoneyBoss = B.Text("textMoneyBoss", ib.inforBoss.transform);
        ib.effectBoss = Img("effectBoss", ib.transform, "effectBoss", false).gameObject;
        var pop = B.Obj("PopupEatBoss", ib.transform, false);
        ib.imgBoss = Img("imgBoss", pop.transform); ib.imgAvatar = Img("imgAvatar", pop.transform);
        ib.textNameUser = B.Text("textNameUser", pop.transform); ib.textMoneyEat = B.Text("textMoneyEat", pop.transform);
        var mine = B.Obj("Mine", pop.transform, false);
        B.Btn("ButtonShare", mine.transform, ib, "OnClickShare", "Chia sẻ");
        B.Btn("ButtonClose", mine.transform, ib, "OnClickCloseShowEatBoss", "Đóng");
        var bc = Anim(ib.gameObject, ba);
        // The shared body of the two show clips. Stopping pending coroutines first keeps an
        // earlier 3-second hide from closing a popup that was just reopened. On one's own win the
        // Mine buttons show and the popup stays open until CloseMyEatBoss. Otherwise it hides
        // itself after 3 seconds.
        Action<bool> show = my => { bc.StopAllCoroutines(); pop.SetActive(true); mine.SetActive(my); if (!my) bc.StartCoroutine(bc.After(3, () => pop.SetActive(false))); };
        bc.clips["ShowMyEatBoss"] = () => show(true);
        bc.clips["ShowEatFish"] = () => show(false);
        bc.clips["CloseMyEatBoss"] = () => pop.SetActive(false);

        // Chat: open/view buttons with the unread count; the panel (list, and the input part with phrases and emotions).
        var cc = C<ChatController>("Chat", c);
        // One Animator serves as animChat and as the close button's target, so the controller's
        // triggers and the button's Close trigger both reach the Clips made below.
        var ca = cc.animChat = cc.gameObject.AddComponent<Animator>();
        cc.txtNumChat = B.Text("txtNumChat", B.Btn("ButtonChat", cc.transform, cc, "BtnClickChat", "Chat").transform, "0");
        B.Btn("ButtonView", cc.transform, cc, "BtnClickView", "Xem");
        var cp = (cc.panelChat = B.Obj("panelChat", cc.transform)).transform; // open at Start (phrases are filled), closed by the entry clip
        // Calls ca.SetTrigger("Close"); the Close clip then hides the panel in that frame's
        // LateUpdate.
        B.Btn("ButtonClose", cp, ca, "SetTrigger", "Đóng", "Close");
        // The field is written by reflection with Set, because it is non-public.
        Set(cc, "_vLayout", C<VerticalLayoutGroup>("_vLayout", cp));
        var ip = (cc.objPanelChat = B.Obj("objPanelChat", cp)).transform;
        Set(cc, "_inputField", B.Input("_inputField", ip));
        B.Btn("ButtonSend", ip, cc, "OnClickSendMessageButton", "Gửi");
        cc.tfParenSimpleChat = B.Obj("tfParenSimpleChat", ip).transform;
        cc.tfParentEmotionChat = B.Obj("tfParentEmotionChat", ip).transform;
        // Inactive templates for chat rows, one for the local player's messages and one for
        // others'.
        Set(cc, "_messageItemPlayerPrefab", StandIn.Fill(C<ItemChat>("_messageItemPlayerPrefab", cc.transform, false)));
        Set(cc, "_messageItemOtherPrefab", StandIn.Fill(C<ItemChat>("_messageItemOtherPrefab", cc.transform, false)));
        (cc.prefabSimpleChat = B.Btn("prefabSimpleChat", cc.transform, null, null, "").gameObject).SetActive(false);
        (cc.prefabEmotionChat = B.Button("prefabEmotionChat", cc.transform, null, null).gameObject).SetActive(false);
        // A further bubble at the controller's own origin, set apart from the per-seat list.
        cc.playerOrder = ChatBubble("playerOrder", cc.transform, 0);
        cc.playerChats = userChats;
        // Runs after all the explicit assignments above.
        StandIn.Fill(cc);
        var cl = Anim(cc.gameObject, ca);
        // The same action serves the entry state and the Close trigger, so the panel is hidden at
        // start and on every Close.
        cl.entry = cl.clips["Close"] = () => cc.panelChat.SetActive(false);
        cl.clips["Open"] = () => cc.panelChat.SetActive(true);

        B.Btn("ButtonLeave", c, gm, "LeaveRoom", "Thoát");

        // The shop and the notices that reach it (out of money opens it), as in Home.
        B.Shop(c);
        B.Notices(c);
        B.Loading(c);
    }

    /// <summary>
    /// Builds an inactive fish template. Type 6 is named Boss6 and uses the boss sprite; any other
    /// type t is named Fisht and uses sprite fisht. The result is returned through StandIn.Fill.
    /// </summary>
    static T MakeFish<T>(Transform parent, int type, string tag, Fish.SizeFish size, float w, float h) where T : Fish
    {
        var go = W((type == 6 ? "Boss" : "Fish") + type, parent, 0, 0, false);
        go.tag = tag;
        var f = go.AddComponent<T>();
        // nameFish copies the object's name, for example "Fish3".
        f.typeFish = type; f.sizeFish = size; f.nameFish = go.name;
        f.splineMove = go.AddComponent<SplineMove>();
        (f.spriteFish = go.AddComponent<SpriteRenderer>()).sprite = Spr(type == 6 ? "boss" : "fish" + type);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        // The bubble child starts hidden.
        f.bubble = SR("bubble", go.transform, "bubble", 0, 0, false).gameObject;
        return StandIn.Fill(f);
    }

    static UserChat ChatBubble(string name, Transform parent, float y)
    {
        var uc = C<UserChat>(name, parent);
        uc.transform.localPosition = new Vector3(0, y, 0);
        // The text part and the emotion image both start inactive.
        uc.objTextChat = B.Obj("objTextChat", uc.transform, false);
        uc.txtContent = B.Text("txtContent", uc.objTextChat.transform);
        uc.emotionChat = Img("emotionChat", uc.transform, null, false);
        return uc;
    }

    /// <summary>
    /// Adds a Clips to the object and links it to the Animator whose triggers it will play.
    /// </summary>
    static Clips Anim(GameObject go, Animator a)
    {
        var c = go.AddComponent<Clips>();
        c.animator = a;
        return c;
    }

    static void Border(Transform p, string tag, float x, float y, float w, float h)
    {
        // The border object carries its name as its tag as well.
        var g = W(tag, p, x, y);
        g.tag = tag;
        g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
    }

    /// <summary>
    /// Writes an instance field by name, public or not. If no field has that name, GetField returns
    /// null and the SetValue call throws.
    /// </summary>
    static void Set(object o, string field, object v) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);

    /// <summary>
    /// A blank 100 by 100 texture with a centred pivot at 100 pixels per unit, so every sprite is 1
    /// by 1 world unit.
    /// </summary>
    static Sprite Spr(string n) => Sprite.Create(new Texture2D(100, 100) { name = n }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);

    static T C<T>(string n, Transform p, bool on = true) where T : Component => B.Obj(n, p, on).AddComponent<T>();

    static Text Txt(string n, Transform p, string s, float x, float y)
    {
        var t = B.Text(n, p, s);
        t.transform.localPosition = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>
    /// With spr left null, the Image has no sprite. The position is local, in the parent's units.
    /// </summary>
    static Image Img(string n, Transform p, string spr = null, bool on = true, float x = 0, float y = 0)
    {
        var i = C<Image>(n, p, on);
        if (spr != null) i.sprite = Spr(spr);
        i.transform.localPosition = new Vector3(x, y, 0);
        return i;
    }

    // A world object (plain Transform) at a local position.
    static GameObject W(string n, Transform p, float x, float y, bool on = true)
    {
        // Unlike Build.Obj, this is a plain GameObject with no RectTransform, used for the
        // world-space map, fish, bullets and borders.
        var g = new GameObject(n);
        if (p != null) g.transform.SetParent(p, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(on);
        return g;
    }

    static SpriteRenderer SR(string n, Transform p, string spr, float x = 0, float y = 0, bool on = true)
    {
        // The renderer's object is made first, with its active state, and the sprite is then built
        // from the given name.
        var r = W(n, p, x, y, on).AddComponent<SpriteRenderer>();
        r.sprite = Spr(spr);
        return r;
    }
}
