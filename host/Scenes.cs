/*
 * Builds a scene's objects when the game loads scene index n. Each call first makes a fresh
 * inactive "(prefabs)" holder, then runs that scene's builder. The helpers below create
 * GameObjects with components and a parent, switch them off, or make labels, pictures and buttons
 * carrying a RectTransform. Art and Clips create empty assets that only carry a name, and Many
 * fills arrays by index. MainMenu wires the rank-item template and the Mainscene script to their
 * buttons and panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds each scene's objects when the game loads it, as the scene files would: blank
    /// placeholders for art, fields wired as the Inspector would, buttons wired to their methods.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The position in this array is the scene index: Build's switch cases follow it, and Phone
        /// registers these names with the scene manager in this order.
        /// </summary>
        public static readonly string[] Names = { "MainMenu", "Zombie", "Crown", "Bomb", "EasyTouchDemo", "SdkPanel" };

        /// <summary>
        /// The holder is replaced on every Build. Anything parented under it is inactive in the
        /// hierarchy, because the holder itself is switched off.
        /// </summary>
        static Transform prefabs;

        public static void Build(int index)
        {
            prefabs = Obj("(prefabs)").transform;
            prefabs.gameObject.SetActive(false);
            // Any index outside 0–5 builds only the prefabs holder.
            switch (index)
            {
                case 0:
                    MainMenu();
                    break;
                case 1:
                    Zombie();
                    break;
                case 2:
                    Crown();
                    break;
                case 3:
                    Bomb();
                    break;
                case 4:
                    EasyTouchDemo();
                    break;
                case 5:
                    SdkPanel();
                    break;
            }
        }

        static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            // Passing false keeps the object's local values as they are. A null parent leaves it
            // at the scene root.
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Off(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Obj(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        static Image Picture(string name, Transform parent)
        {
            Image image = Obj(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            image.sprite = Art(name);
            return image;
        }

        static Button Btn(string name, Transform parent, Action onClick)
        {
            Button b = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null)
            {
                // The Action is wrapped in a lambda so it can be registered as a click listener.
                // When onClick is null, no listener is added.
                b.onClick.AddListener(() => onClick());
            }
            return b;
        }

        static Sprite Art(string name)
        {
            // The sprite has a name and no image data, and Picture names it after its object.
            return new Sprite { name = name };
        }

        static T[] Many<T>(int count, Func<int, T> make)
        {
            var items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = make(i);
            }
            return items;
        }

        static AudioClip[] Clips(string name, int count)
        {
            // For example, Clips("zombieMusic", 2) yields clips named zombieMusic0 and
            // zombieMusic1.
            return Many(count, i => new AudioClip { name = name + i });
        }

        static GameObject Canvas()
        {
            return Obj("Canvas", null, typeof(RectTransform));
        }

        static Camera MainCamera(Vector3 position, Vector3 euler)
        {
            GameObject go = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource));
            // The "MainCamera" tag is what Camera.main looks up, and Phone.Screen relies on it
            // when projecting renderers to screen points.
            go.tag = "MainCamera";
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(euler);
            return go.GetComponent<Camera>();
        }

        static void MainMenu()
        {
            Obj("Login", null, typeof(Login));
            Transform canvas = Canvas().transform;

            // The rank row template lives under the inactive prefabs holder and is handed to
            // Mainscene as rankitem, alongside the Rows parent.
            GameObject rankitem = Obj("RankItem", prefabs, typeof(RectTransform), typeof(Image), typeof(RankItem));
            RankItem item = rankitem.GetComponent<RankItem>();
            item.ImgBg = rankitem.GetComponent<Image>();
            item.ImgHead = Picture("head", rankitem.transform);
            item.TxtName = Label("name", rankitem.transform);
            item.TxtRank = Label("rank", rankitem.transform);
            item.TxtScore = Label("score", rankitem.transform);
            item.self = Art("self");
            // The background sprites are named rankBg1 to rankBg4, while the heads are named head0
            // to head3 rather than by role.
            item.SpriteBg = Many(4, i => Art("rankBg" + (i + 1)));
            item.Heads = Many(4, i => Art("head" + i));

            // The rank panel starts inactive, and its Close button is created inside it.
            GameObject ranks = Off(Obj("RankPanel", canvas, typeof(RectTransform)));
            Transform rows = Obj("Rows", ranks.transform, typeof(RectTransform)).transform;
            GameObject self = Obj("Self", ranks.transform, typeof(RectTransform));
            Picture("SelfHead", self.transform);
            Label("SelfName", self.transform);
            Label("SelfGold", self.transform);
            Picture("SelfBg", self.transform);
            Label("SelfRank", self.transform);

            Mainscene main = Obj("Mainscene", canvas, typeof(RectTransform), typeof(Mainscene)).GetComponent<Mainscene>();
            main.self = self;
            main.arr = Many(4, i => Art("arr" + i));
            main.parents = rows;
            main.rankitem = rankitem;
            main.ranks = ranks;
            Btn("Start", canvas, main.ClickStartBtn);
            Btn("Rank", canvas, main.OpenRank);
            Btn("Close", ranks.transform, main.CloseRank);
            Btn("Exit", canvas, main.ClickExitBtn);
        }
    }
}
