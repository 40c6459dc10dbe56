/*
 * Builds the three round scenes from code. Small builders make the shared parts (characters, pots,
 * coin rings, roll pictures, the announcement, tips, rank rows, progress bars), and the scripts
 * look some of them up by child position, so their creation order matters. Zombie wires StartTime,
 * RandomMonster and DealUI directly. Crown and Bomb share BuildHatRound, whose HatRound fields are
 * copied by Wire into the round script by matching name and type. Each of those two then adds its
 * own follow camera, tips, sounds, characters and button listeners.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The three rounds: zombie infection (1), crown grab (2), bomb pass (3).</summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The index into Roles ties things together: the i-th character, roll picture, head sprite
        /// and score label all use Roles[i].
        /// </summary>
        static readonly string[] Roles = { "Panda", "Fox", "Bear", "Rabbit", "Tiger", "Monkey", "Koala", "Penguin" };

        /// <summary>Character prefabs; children: 1 body, 3 zombie skin, 4 crown, 5 swim, 6 bomb, 8 self marker.</summary>
        static GameObject[] Characters(bool withNavTest)
        {
            // The array order fixes the child indexes: Shadow 0, Body 1, Face 2, ZombieSkin 3,
            // Crown 4, Swim 5, Bomb 6, Effect 7, SelfMarker 8. Only Shadow, Body, Face and Effect
            // start active.
            string[] parts = { "Shadow", "Body", "Face", "ZombieSkin", "Crown", "Swim", "Bomb", "Effect", "SelfMarker" };
            return Many(8, i =>
            {
                GameObject c = Obj(Roles[i], prefabs, typeof(NavMeshAgent), typeof(Animator), typeof(CharacterController), typeof(Renderer));
                if (withNavTest)
                {
                    // Only the zombie round asks for NavTest, and it is added disabled.
                    c.AddComponent<NavTest>().enabled = false;
                }
                foreach (string part in parts)
                {
                    GameObject child = Obj(part, c.transform);
                    child.SetActive(part == "Shadow" || part == "Body" || part == "Face" || part == "Effect");
                }
                return c;
            });
        }

        /// <summary>13 pots: 12 on a ring round the centre and one in it.</summary>
        static void Pots(Vector3 center, float radius)
        {
            // Pots 0–11 sit at 30° steps round the ring, and pot 12 is the centre. For example, i
            // = 3 gives a = π/2, which places the pot at center + (0, 0, radius).
            for (int i = 0; i < 13; i++)
            {
                float a = i * Mathf.PI / 6;
                Transform t = Obj("PotSpot" + i).transform;
                t.gameObject.tag = "pot";
                t.position = i == 12 ? center : center + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * radius;
            }
        }

        static GameObject[] CoinGroups(Vector3 center)
        {
            return Many(2, g =>
            {
                GameObject group = Obj("Coins" + g);
                for (int i = 0; i < 4; i++)
                {
                    // Group 0 takes angles 0 to 3π/4 at radius 2.5, and group 1 takes π to 7π/4 at
                    // radius 4.5. For example, g = 1 and i = 0 give a = π, placing the coin at
                    // center + (-4.5, 0, 0).
                    float a = (g * 4 + i) * Mathf.PI / 4;
                    GameObject coin = Obj("Coin", group.transform);
                    coin.tag = "Coin";
                    coin.transform.position = center + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * (2.5f + g * 2);
                }
                return group;
            });
        }

        static Image[] RollImages(GameObject panel, string prefix)
        {
            ((RectTransform)panel.transform).sizeDelta = new Vector2(800, 200);
            return Many(8, i =>
            {
                Image image = Picture(prefix + Roles[i], panel.transform);
                image.rectTransform.anchoredPosition = new Vector2(-400 + i * 100, 0);
                return image;
            });
        }

        /// <summary>The announcement: child 2 the head picture, child 4 the text.</summary>
        static GameObject Announcement(Transform parent)
        {
            // The child order is GMBg 0, GMTitle 1, GMHead 2, GMFrame 3, GMText 4, which matches
            // the child indexes in the summary. The whole announcement starts inactive.
            GameObject gm = Off(Obj("GMobj", parent, typeof(RectTransform)));
            Picture("GMBg", gm.transform);
            Label("GMTitle", gm.transform);
            Picture("GMHead", gm.transform);
            Picture("GMFrame", gm.transform);
            Label("GMText", gm.transform);
            return gm;
        }

        static GameObject Tips(Transform parent, params string[] texts)
        {
            GameObject tips = Off(Obj("Tips", parent, typeof(RectTransform)));
            Picture("TipsBg", tips.transform);
            for (int i = 0; i < texts.Length; i++)
            {
                // Each tip label, named Tip1 to TipN, starts inactive inside an inactive Tips
                // group, with TipsBg as child 0.
                Off(Label("Tip" + (i + 1), tips.transform, texts[i]).gameObject);
            }
            return tips;
        }

        /// <summary>Eight rank rows: 0 head, 1 name, 2 score, 3 where the coin flies from.</summary>
        static Transform RankRows(Transform parent)
        {
            Transform rows = Obj("RankRows", parent, typeof(RectTransform)).transform;
            for (int i = 0; i < 8; i++)
            {
                Transform row = Obj("Row" + (i + 1), rows, typeof(RectTransform)).transform;
                // Rows step down by 80 from y = 300, so Row8 sits at y = -260.
                row.localPosition = new Vector3(0, 300 - i * 80, 0);
                Picture("RowHead", row);
                Label("RowName" + (i + 1), row);
                Label("RowScore" + (i + 1), row);
                // The four pictures and labels are created in head, name, score, coin order, which
                // gives the child indexes 0–3 listed in the summary.
                Picture("RowCoin", row).transform.localPosition = new Vector3(200, 0, 0);
            }
            return rows;
        }

        static Slider[] Bars(GameObject barAll)
        {
            return Many(8, i =>
            {
                Slider bar = Obj("Bar" + i, barAll.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
                // Each bar gets a BarTitle child that holds its BarName label.
                Label("BarName" + i, Obj("BarTitle", bar.transform, typeof(RectTransform)).transform);
                return bar;
            });
        }

        static ETCJoystick Joystick(Transform canvas)
        {
            return Obj("myjoystick", canvas, typeof(RectTransform), typeof(ETCJoystick)).GetComponent<ETCJoystick>();
        }

        static GameObject CoinPrefab(string name)
        {
            return Obj(name, prefabs, typeof(RectTransform), typeof(Image));
        }

        static void Zombie()
        {
            // The spawn point centres the camera offset, the pot ring and both coin rings.
            Vector3 spawn = new Vector3(-1.23f, 0.25f, -3.85f);
            Camera cam = MainCamera(spawn + new Vector3(0, 10, -8), new Vector3(50, 0, 0));
            followTarget follow = cam.gameObject.AddComponent<followTarget>();
            follow.enabled = false;
            follow.sound = Clips("zombieMusic", 2);
            Transform canvas = Canvas().transform;
            ETCJoystick etc = Joystick(canvas);
            Pots(spawn, 8f);
            GameObject[] coins = CoinGroups(spawn);
            // The render camera starts inactive and draws into a named RenderTexture. It is later
            // handed to StartTime as rendcamera, alongside the WinnerView RawImage.
            Camera rend = Off(Obj("RenderCamera", null, typeof(Camera))).GetComponent<Camera>();
            rend.targetTexture = new RenderTexture { name = "WinnerTexture" };

            GameObject game = Obj("Game", null, typeof(StartTime), typeof(RandomMonster));
            StartTime st = game.GetComponent<StartTime>();
            RandomMonster rm = game.GetComponent<RandomMonster>();
            rm.enabled = false;
            rm.etc = etc;
            rm.Camera = cam.transform;
            rm.playerlist.AddRange(Characters(true));
            rm.image = Many(8, i => Art("head" + Roles[i]));

            st.bg = Picture("Bg", canvas);
            st.caltime = Label("Countdown", canvas);
            st.GameDescribe = Obj("GameDescribe", canvas, typeof(RectTransform));
            Label("Describe", st.GameDescribe.transform, "躲避僵尸，收集金币");
            st.MyselfPic = Picture("MyselfPic", canvas);
            st.go = Obj("Hud", canvas, typeof(RectTransform));
            // The Hud children are pictures at indexes 0–5, the WinCoins label at index 6 and an
            // inactive WinBadge at index 7.
            for (int i = 0; i < 8; i++)
            {
                if (i == 6)
                {
                    Label("WinCoins", st.go.transform);
                }
                else if (i == 7)
                {
                    Off(Picture("WinBadge", st.go.transform).gameObject);
                }
                else
                {
                    Picture("HudPart" + i, st.go.transform);
                }
            }
            st.exit = Btn("Exit", canvas, st.EndGame);
            st.fog = Off(Obj("Fog"));
            st.timer = Label("Timer", Off(Obj("TimerPanel", canvas, typeof(RectTransform))).transform);
            // The timer label is hidden twice over: its panel is inactive, and the label object
            // itself is also set inactive.
            st.timer.gameObject.SetActive(false);
            st.title = Off(Picture("Title", canvas).gameObject).GetComponent<Image>();
            st.silderimg = Off(Obj("RollPanel", canvas, typeof(RectTransform)));
            st.img = RollImages(st.silderimg, "Roll");
            st.GMobj = Announcement(canvas);
            st.tips = Tips(canvas, "你变成了僵尸，去感染别人吧！", "躲开僵尸，别被感染！");
            st.numberBar = Off(Obj("NumberBar", canvas, typeof(RectTransform)));
            st.slider = Obj("InfectBar", st.numberBar.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            st.rolenum = Many(8, i => Picture("RoleNum" + i, st.numberBar.transform));
            st.CoinUI = Off(Obj("CoinUI", canvas, typeof(RectTransform)));
            st.CoinUI.transform.localPosition = new Vector3(300, 600, 0);
            Picture("CoinBg", st.CoinUI.transform);
            Picture("CoinIcon", st.CoinUI.transform);
            Label("MyCoins", st.CoinUI.transform);
            st.coin = coins;
            st.colorwin = Picture("ColorWin", canvas);
            st.endgame = Off(Obj("EndGame", canvas, typeof(RectTransform)));
            st.ranks = Off(Obj("RankScreen", canvas, typeof(RectTransform)));
            st.parents = RankRows(st.ranks.transform);
            st.coinRank = Obj("CoinRank", st.ranks.transform, typeof(RectTransform));
            Picture("CoinRankBg", st.coinRank.transform);
            Picture("CoinRankIcon", st.coinRank.transform);
            Label("TotalGold", st.coinRank.transform);
            st.AgainBtn = Btn("Again", canvas, st.Again);
            st.AgainBtn.gameObject.SetActive(false);
            st.rendcamera = rend;
            st.raw = Off(Obj("WinnerView", canvas, typeof(RectTransform), typeof(RawImage))).GetComponent<RawImage>();

            DealUI deal = Obj("DealUI", canvas, typeof(RectTransform), typeof(DealUI), typeof(AudioSource)).GetComponent<DealUI>();
            // Vector3 is a value type, so DealUI keeps the CoinUI position from build time. Later
            // moves of CoinUI do not reach it.
            deal.coinimage = st.CoinUI.transform.position;
            deal.RankCoinImage = Picture("RankCoinImage", st.coinRank.transform);
            deal.barAll = Off(Obj("BarAll", canvas, typeof(RectTransform)));
            deal.bars = Bars(deal.barAll);
            deal.sprite = CoinPrefab("FlyCoin");
            deal.music = deal.GetComponent<AudioSource>();
            deal.audioclip = Clips("zombieSound", 3);
            deal.mainCamera = cam;
        }

        /// <summary>What the crown and bomb rounds share: their camera, canvas, screens and DealUIHat.</summary>
        class HatRound
        {
            public Camera camera;
            public Transform canvas;
            public ETCJoystick etc;
            /// <summary>
            /// These field names are significant, because Wire copies each one only into a script
            /// field of the same name and type.
            /// </summary>
            public GameObject g1, ranks, initinterface, main, HidePic, GameDescribe, title, silderimg, GMobj, Destination, coin, go, coinImage;
            public Transform parentsd;
            public Image[] img, threeImage;
            public Text order, DestinationTxt, coinnumber, timer, AllTimer;
            public Text[] tt;
            public Sprite[] sprr;
            public AudioSource music;
            public Button again, exit;
        }

        /// <summary>Sets the script's public fields that share a name with the round's parts.</summary>
        static void Wire(HatRound r, object script)
        {
            // For each public field of HatRound, the script's public field of the same name is
            // set, but only if its type is exactly the same. Fields missing from the script, or
            // declared with another type, are skipped without error.
            foreach (System.Reflection.FieldInfo part in typeof(HatRound).GetFields())
            {
                System.Reflection.FieldInfo field = script.GetType().GetField(part.Name);
                if (field != null && field.FieldType == part.FieldType)
                {
                    field.SetValue(script, part.GetValue(r));
                }
            }
        }

        static HatRound BuildHatRound(Vector3 spawn, string prefix)
        {
            var r = new HatRound();
            // The offset (0, 10, 8) with a 180° yaw puts the camera on the far side of the spawn
            // looking back. The zombie round instead uses (0, 10, -8) with no yaw.
            r.camera = MainCamera(spawn + new Vector3(0, 10, 8), new Vector3(50, 180, 0));
            r.canvas = Canvas().transform;
            r.etc = Joystick(r.canvas);
            Pots(spawn, 9f);
            r.main = Obj("Main", r.canvas, typeof(RectTransform));
            Picture("MainBg", r.main.transform);
            r.HidePic = Off(Picture("HidePic", r.canvas).gameObject);
            r.GameDescribe = Obj("GameDescribe", r.canvas, typeof(RectTransform));
            r.timer = Label("Countdown", r.canvas);
            r.title = Off(Picture("Title", r.canvas).gameObject);
            // Here the roll panel sits inside a RollHolder object, whereas in the zombie round it
            // is a direct child of the canvas.
            r.silderimg = Off(Obj("RollPanel", Obj("RollHolder", r.canvas, typeof(RectTransform)).transform, typeof(RectTransform)));
            r.img = RollImages(r.silderimg, prefix);
            r.GMobj = Announcement(r.canvas);
            r.g1 = Obj("Hud", r.canvas, typeof(RectTransform));
            r.AllTimer = Label("AllTimer", Off(Obj("AllTimerPanel", r.g1.transform, typeof(RectTransform))).transform);
            r.tt = Many(8, i => Label("Score" + Roles[i], r.g1.transform));
            r.ranks = Off(Obj("RankScreen", r.canvas, typeof(RectTransform)));
            r.parentsd = RankRows(r.ranks.transform);
            r.initinterface = Off(Obj("EndScreen", r.canvas, typeof(RectTransform)));
            r.order = Label("Order", r.initinterface.transform);
            r.threeImage = Many(3, i => Picture("Top" + (i + 1), r.initinterface.transform));
            r.Destination = Picture("GoldIcon", r.initinterface.transform).gameObject;
            r.Destination.transform.localPosition = new Vector3(250, 550, 0);
            r.DestinationTxt = Label("TotalGold", r.initinterface.transform);
            r.coinnumber = Label("RoundScore", r.initinterface.transform);
            r.coin = Picture("CoinIcon", r.canvas).gameObject;
            r.go = Obj("Decor", r.canvas, typeof(RectTransform));
            r.coinImage = CoinPrefab("FlyCoin");
            r.sprr = Many(8, i => Art("head" + Roles[i]));
            r.music = r.canvas.gameObject.AddComponent<AudioSource>();
            // Again and Exit get no listener here. Crown and Bomb add one once their round script
            // exists.
            r.again = Btn("Again", r.initinterface.transform, null);
            r.exit = Btn("Exit", r.initinterface.transform, null);

            DealUIHat deal = Obj("DealUIHat", r.canvas, typeof(RectTransform), typeof(DealUIHat)).GetComponent<DealUIHat>();
            deal.roleName = Label("RoleName", deal.transform);
            deal.coinTxt = Label("MyGold", deal.transform);
            deal.barAll = Off(Obj("BarAll", r.canvas, typeof(RectTransform)));
            deal.Seconds = Label("Seconds", deal.barAll.transform).gameObject;
            deal.bars = Bars(deal.barAll);
            deal.mainCamera = r.camera;
            return r;
        }

        static void Crown()
        {
            HatRound r = BuildHatRound(new Vector3(8.11f, 0.25f, 19.73f), "Crown");
            HatFollowTarget follow = r.camera.gameObject.AddComponent<HatFollowTarget>();
            follow.enabled = false;
            follow.sound = Clips("crownMusic", 2);
            RandomPlayer rp = Obj("Game", null, typeof(RandomPlayer)).GetComponent<RandomPlayer>();
            // Wire runs right after the script is created, and the round-specific fields are set
            // after it.
            Wire(r, rp);
            rp.tips = Tips(r.canvas, "你抢到了王冠，别被抢走！", "快去抢王冠！");
            Label("Describe", r.GameDescribe.transform, "抢王冠，戴得越久分越高");
            rp.sounds = Clips("crownSound", 3);
            rp.playerlist.AddRange(Characters(false));
            r.again.onClick.AddListener(rp.playAgain);
            r.exit.onClick.AddListener(rp.EndGame);
        }

        static void Bomb()
        {
            HatRound r = BuildHatRound(new Vector3(8.11f, 0.25f, 19.73f), "Bomb");
            BombFollowTarget follow = r.camera.gameObject.AddComponent<BombFollowTarget>();
            follow.enabled = false;
            follow.sound = Clips("bombMusic", 2);
            BombRandomPlayer bp = Obj("Game", null, typeof(BombRandomPlayer)).GetComponent<BombRandomPlayer>();
            Wire(r, bp);
            bp.flycoin = Obj("FlyCoinUI", r.canvas, typeof(RectTransform));
            Picture("FlyCoinBg", bp.flycoin.transform);
            Picture("FlyCoinTarget", bp.flycoin.transform).transform.localPosition = new Vector3(300, 600, 0);
            Label("MyCoins", bp.flycoin.transform);
            bp.flycoin.SetActive(false);
            // The coin rings use the same spawn point that BuildHatRound received.
            bp.coins = CoinGroups(new Vector3(8.11f, 0.25f, 19.73f));
            bp.tips = Tips(r.canvas, "炸弹在你手上，快传给别人！", "你被炸飞了！", "你掉进水里了！");
            bp.silder = Off(Obj("Progress", r.canvas, typeof(RectTransform), typeof(Slider)));
            // The progress slider gets eleven picture parts, ProgressPart0 to ProgressPart10.
            for (int i = 0; i < 11; i++)
            {
                Picture("ProgressPart" + i, bp.silder.transform);
            }
            // The explosion is parented under the inactive prefabs holder and handed to the script
            // as exploreeffect.
            GameObject explosion = Obj("Explosion", prefabs, typeof(BombDestory));
            bp.exploreeffect = explosion;
            Label("Describe", r.GameDescribe.transform, "碰到别人就能把炸弹传出去");
            bp.sounds = Clips("bombSound", 3);
            bp.playerlist.AddRange(Characters(false));
            r.again.onClick.AddListener(bp.playAgain);
            r.exit.onClick.AddListener(bp.EndGame);
        }
    }
}
