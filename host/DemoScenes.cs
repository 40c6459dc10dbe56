/*
 * Builds two scenes from code: a touch-input demo with a ground, three pickable cubes, extra
 * cameras and a canvas of toggle buttons, and a panel of buttons with a debug label. Both scenes
 * rely on the partial class's shared helpers (Obj, Btn, Label, Many, MainCamera, Canvas). Thing
 * wraps Obj and places the new root object at a world position.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The EasyTouch demo scene and the SDK debug panel's scene.</summary>
    public static partial class Scenes
    {
        static GameObject Thing(string name, Vector3 position, params System.Type[] components)
        {
            GameObject go = Obj(name, null, components);
            go.transform.position = position;
            return go;
        }

        static void EasyTouchDemo()
        {
            Camera cam = MainCamera(new Vector3(0, 3, -10), new Vector3(10, 0, 0));
            EasyTouch touch = Obj("EasyTouch", null, typeof(EasyTouch)).GetComponent<EasyTouch>();
            // The mask sets bits 8, 9 and 10, which are exactly the layers the three cubes get
            // below (8 + i for i = 0..2). The ground, on layer 7, is outside the mask.
            touch.pickableLayers3D = (1 << 8) | (1 << 9) | (1 << 10);

            GameObject ground = Thing("Ground", new Vector3(0, -0.1f, 0), typeof(BoxCollider));
            ground.layer = 7;
            ground.transform.localScale = new Vector3(20, 0.2f, 20);
            // For i = 0, 1, 2 the cubes sit at x = -2, 0, 2 and take layers 8, 9, 10 in the same
            // order.
            GameObject[] cubes = Many(3, i =>
            {
                GameObject cube = Thing("Cube", new Vector3(-2 + 2 * i, 1, 0), typeof(BoxCollider), typeof(Renderer), typeof(CubeSelect), typeof(DoubleTapMe));
                cube.layer = 8 + i;
                cube.GetComponent<Renderer>().startColor = new Color(60f / 255, 143f / 255, 201f / 255, 1);
                return cube;
            });

            // The finger mark is parented under the inactive prefabs holder, so it is not active
            // in the hierarchy. The multi-finger script receives it as its touchGameObject.
            GameObject finger = Obj("FingerMark", prefabs, typeof(Renderer), typeof(FingerTouch));
            Obj("MultiFinger", null, typeof(MutliFingersScreenTouch)).GetComponent<MutliFingersScreenTouch>().touchGameObject = finger;

            MultiCameraUI cameras = Obj("MultiCamera", null, typeof(MultiCameraUI)).GetComponent<MultiCameraUI>();
            cameras.cam2 = Thing("Camera2", new Vector3(2, 1, -5), typeof(Camera)).GetComponent<Camera>();
            cameras.cam3 = Thing("Camera3", new Vector3(-2, 1, -5), typeof(Camera)).GetComponent<Camera>();
            MultiLayerUI layers = Obj("MultiLayer", null, typeof(MultiLayerUI)).GetComponent<MultiLayerUI>();
            LoadExamples examples = Obj("Examples", null, typeof(LoadExamples)).GetComponent<LoadExamples>();

            Thing("Slider", new Vector3(0, 0.5f, -4), typeof(Renderer), typeof(SliderMove));
            RoleMovement role = Thing("Role", new Vector3(3, 3, -3), typeof(CharacterController), typeof(Renderer), typeof(RoleMovement)).GetComponent<RoleMovement>();
            testff walker = Thing("Walker", new Vector3(-4, 0.5f, 4), typeof(NavMeshAgent), typeof(Renderer), typeof(testff)).GetComponent<testff>();
            walker.tt = new Vector3(4, 0.5f, 4);
            FixPos fix = Thing("FixPos", new Vector3(0, 5, 0), typeof(FixPos)).GetComponent<FixPos>();
            // cubes[1] is the middle cube, at x = 0 on layer 9.
            fix.GO = cubes[1];
            fix.MainCamere = cam;

            Transform canvas = Canvas().transform;
            Joystick(canvas).onMove.AddListener(role.MoveByAxis);
            // Each pass builds one button per toggle, so the scene gets an On and an Off button
            // for each. The foreach variable is fresh per iteration, so each lambda keeps its own
            // value of on.
            foreach (bool on in new[] { true, false })
            {
                string state = on ? "On" : "Off";
                Btn("Cam2" + state, canvas, () => cameras.AddCamera2(on));
                Btn("Cam3" + state, canvas, () => cameras.AddCamera3(on));
                Btn("AutoSelect" + state, canvas, () => layers.SetAutoSelect(on));
                Btn("AutoUpdate" + state, canvas, () => layers.SetAutoUpdate(on));
                Btn("Layer1" + state, canvas, () => layers.Layer1(on));
                Btn("Layer2" + state, canvas, () => layers.Layer2(on));
                Btn("Layer3" + state, canvas, () => layers.Layer3(on));
            }
            // Names[0] is "MainMenu" and Names[5] is "SdkPanel", by the order of Scenes.Names.
            Btn("LoadMainMenu", canvas, () => examples.LoadExample(Names[0]));
            Btn("LoadSdkPanel", canvas, () => examples.LoadExample(Names[5]));
        }

        static void SdkPanel()
        {
            Transform panel = Obj("TestSdkPanel", Canvas().transform, typeof(RectTransform), typeof(TestSdkPanel)).transform;
            string[] buttons =
            {
                "BtnShowBannerTop", "BtnShowBannerBottom", "BtnHideBanner", "BtnHaveVideo", "BtnShowInterstitial",
                "BtnShowVideo", "BtnGetCloudMessageInfomation", "BtnDotEvent", "BtnSetUserProperty"
            };
            foreach (string name in buttons)
            {
                // Passing null makes Btn add no click listener, so nothing is wired to these
                // buttons here.
                Btn(name, panel, null);
            }
            Label("TxtDebug", panel);
        }
    }
}
