/*
 * Loads the EasyTouchDemo scene over a booted game and drives its scripts with simulated touches,
 * drags, named button taps, the stick and context-menu calls, then reads colours, positions and
 * text back. Cube finds a cube by layer, OnScreen gives the screen point to touch, and ColorOf
 * reads the material colour, so most tests compare with red for the picked cube and Blue for an
 * unpicked one. The last two tests use only the booted menu scene.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DemoTests
{
    /// <summary>
    /// The colour of an unpicked cube, as 0..1 channels built from 0..255 values.
    /// </summary>
    static readonly Color Blue = new Color(60f / 255, 143f / 255, 201f / 255, 1);

    static Phone Demo()
    {
        Phone phone = Game.Boot();
        SceneManager.LoadScene("EasyTouchDemo");
        phone.Wait(0.1f);
        return phone;
    }

    static GameObject Cube(int layer)
    {
        // Single throws unless exactly one untagged object named Cube sits on that layer.
        return GameObject.FindGameObjectsWithTag("Untagged").Single(o => o.name == "Cube" && o.layer == layer);
    }

    static Vector2 OnScreen(GameObject go)
    {
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    static Color ColorOf(GameObject go)
    {
        return go.GetComponent<Renderer>().material.color;
    }

    [Fact]
    public void TappedCubeTurnsRedAndThePreviousGetsItsColourBack()
    {
        Phone phone = Demo();
        phone.Touch(OnScreen(Cube(8)));
        Assert.Equal(Color.red, ColorOf(Cube(8)));
        phone.Touch(OnScreen(Cube(10)));
        Assert.Equal(Color.red, ColorOf(Cube(10)));
        // Picking cube 10 gives cube 8 its Blue back.
        Assert.Equal(Blue, ColorOf(Cube(8)));
        Game.NoErrors();
    }

    [Fact]
    public void DoubleTapRecoloursTheCube()
    {
        Phone phone = Demo();
        phone.DoubleTap(OnScreen(Cube(9)));
        Assert.NotEqual(Blue, ColorOf(Cube(9)));
        Assert.NotEqual(Color.red, ColorOf(Cube(9)));
    }

    [Fact]
    public void TouchOnEmptySpaceSpawnsAnObjectThatFollowsTheFingerUntilItLifts()
    {
        Phone phone = Demo();
        Input.SetFinger(1, new Vector2(100, 1200), true);
        phone.Wait(Phone.Step);
        // Finger 1 held one frame on empty screen is enough to spawn the mark.
        GameObject mark = GameObject.Find("FingerMark(Clone)");
        Assert.NotNull(mark);
        Input.SetFinger(1, new Vector2(300, 1100), true);
        phone.Wait(Phone.Step);
        Vector2 seen = OnScreen(mark);
        // Precision 0 compares the screen position rounded to whole pixels.
        Assert.Equal(300, seen.x, 0);
        Assert.Equal(1100, seen.y, 0);
        Input.SetFinger(1, new Vector2(300, 1100), false);
        phone.Wait(2 * Phone.Step);
        // Two frames after the finger lifts the mark is destroyed; Unity-style equality makes it
        // compare equal to null.
        Assert.True(mark == null);
    }

    [Fact]
    public void AddedCameraPicksTheNearerCube()
    {
        Phone phone = Demo();
        // The screen point is taken once, so the same touch reaches cube 10 with Cam2 on and cube
        // 9 again with it off.
        Vector2 centre = OnScreen(Cube(9));
        phone.Tap("Cam2On");
        phone.Touch(centre);
        Assert.Equal(Color.red, ColorOf(Cube(10)));
        phone.Tap("Cam2Off");
        phone.Touch(centre);
        Assert.Equal(Color.red, ColorOf(Cube(9)));
    }

    [Fact]
    public void RemovedLayerOrAutoSelectPicksNothingAndAutoUpdateFollowsTheFinger()
    {
        Phone phone = Demo();
        phone.Tap("Layer2Off");
        phone.Touch(OnScreen(Cube(9)));
        Assert.Equal(Blue, ColorOf(Cube(9)));
        phone.Tap("Layer2On");
        phone.Tap("AutoSelectOff");
        phone.Touch(OnScreen(Cube(9)));
        Assert.Equal(Blue, ColorOf(Cube(9)));
        phone.Tap("AutoSelectOn");
        // edge is 50 px right of cube 9's centre and outside 15 px farther; with auto-update on
        // the drag leaves cube 9 Blue, with it off red.
        Vector2 edge = OnScreen(Cube(9)) + new Vector2(50, 0), outside = edge + new Vector2(15, 0);
        phone.Drag(edge, outside, Phone.Step);
        phone.Wait(0.5f);
        Assert.Equal(Blue, ColorOf(Cube(9)));
        phone.Tap("AutoUpdateOff");
        phone.Drag(edge, outside, Phone.Step);
        phone.Wait(0.5f);
        Assert.Equal(Color.red, ColorOf(Cube(9)));
    }

    [Fact]
    public void LoadExamplesLoadsASceneByName()
    {
        Phone phone = Demo();
        phone.Tap("LoadSdkPanel");
        Assert.Equal(5, phone.Scene);
        Assert.NotNull(GameObject.Find("TestSdkPanel"));
    }

    [Fact]
    public void RoleFallsToTheGroundThenMovesWithTheStick()
    {
        Phone phone = Demo();
        Transform role = GameObject.Find("Role").transform;
        phone.Wait(0.3f);
        // At 0.3 s the role is still falling between 0.1 and 2.9; 2 s later it rests grounded at
        // 0.
        Assert.InRange(role.position.y, 0.1f, 2.9f);
        phone.Wait(2f);
        Assert.Equal(0, role.position.y, 2);
        Assert.True(role.GetComponent<CharacterController>().isGrounded);
        float x = role.position.x;
        phone.Stick(new Vector2(1, 0), 1f);
        // One second of stick to the right moves it 5 units, compared to whole units.
        Assert.Equal(x + 5f, role.position.x, 0);
        Assert.Equal(0, role.position.y, 2);
    }

    [Fact]
    public void DragOnTheGroundMovesTheSlider()
    {
        Phone phone = Demo();
        Transform slider = GameObject.Find("Slider").transform;
        Vector3 start = slider.position;
        Ray from = Camera.main.ScreenPointToRay(new Vector2(375, 300)), to = Camera.main.ScreenPointToRay(new Vector2(500, 250));
        // 1 << 7 limits the rays to layer 7 within 100 units; the slider must move by the
        // ground-space gap between the drag's end points in x and z.
        Physics.Raycast(from, out RaycastHit a, 100, 1 << 7);
        Physics.Raycast(to, out RaycastHit b, 100, 1 << 7);
        phone.Drag(new Vector2(375, 300), new Vector2(500, 250), 0.5f);
        Vector3 moved = slider.position - start;
        Assert.Equal(b.point.x - a.point.x, moved.x, 2);
        Assert.Equal(b.point.z - a.point.z, moved.z, 2);
    }

    [Fact]
    public void AgentsWalkToTheirDestinationsAndExplosionsGoAfterSevenSeconds()
    {
        Phone phone = Demo();
        GameObject effect = new GameObject("Effect", typeof(BombDestory));
        // A BombDestory object survives 6.9 s and is gone by 7.1 s.
        phone.Wait(6.9f);
        Assert.True(effect != null);
        phone.Wait(0.2f);
        Assert.True(effect == null);
        Vector3 walker = GameObject.Find("Walker").transform.position;
        // The walker must end exactly on testff.tt; the stub agent snaps to the destination once
        // within one step.
        Assert.Equal(GameObject.Find("Walker").GetComponent<testff>().tt, walker);
    }

    [Fact]
    public void FixPosPlacesItselfAboveTheTarget()
    {
        Phone phone = Demo();
        Transform fix = GameObject.Find("FixPos").transform;
        // Menu runs a named context-menu item and returns whether it was found; the two items put
        // FixPos at (0, 200, 0) and at (0, 203, -10) with the main camera's rotation.
        Assert.True(phone.Menu("FixPos", "生成"));
        Assert.Equal(new Vector3(0, 200, 0), fix.position);
        Assert.True(phone.Menu("FixPos", "生成镜头"));
        Assert.Equal(new Vector3(0, 203, -10), fix.position);
        Assert.Equal(Camera.main.transform.rotation.eulerAngles, fix.rotation.eulerAngles);
    }

    [Fact]
    public void RankItemShowsTopThreeOnTheirOwnBackgroundsAndOthersByNumber()
    {
        Game.Boot();
        RankItem item = GameObject.Find("Mainscene").GetComponent<Mainscene>().RankItems[0];
        // Rank 2 uses SpriteBg[1] and hides the rank number, and true marks the own row with
        // Heads[3]; rank 5 falls to SpriteBg[3] and shows 5 as text.
        item.SetItem(2, 30, "Ann", true);
        Assert.Same(item.SpriteBg[1], item.ImgBg.sprite);
        Assert.False(item.TxtRank.gameObject.activeSelf);
        Assert.Same(item.Heads[3], item.ImgHead.sprite);
        Assert.Equal("30", item.TxtScore.text);
        item.SetItem(5, 10, "Bob", false);
        Assert.Same(item.SpriteBg[3], item.ImgBg.sprite);
        Assert.True(item.TxtRank.gameObject.activeSelf);
        Assert.Equal("5", item.TxtRank.text);
        Assert.Equal("Bob", item.TxtName.text);
    }

    [Fact]
    public void SingletonsCreateOneInstance()
    {
        Game.Boot();
        Assert.Same(EvriroSdkManager.Instance, EvriroSdkManager.Instance);
        // Two Instance reads leave exactly one object carrying EvriroSdkManager in the player
        // loop.
        Assert.Single(PlayerLoop.objects, o => o.GetComponent<EvriroSdkManager>() != null);
        AndroidTableDataLoader loader = AndroidTableDataLoader.Instance;
        // A second CreateInstance keeps the first loader and adds nothing to the new object.
        AndroidTableDataLoader.CreateInstance(new GameObject("other"));
        Assert.Same(loader, AndroidTableDataLoader.Instance);
        Assert.Null(GameObject.Find("other").GetComponent<AndroidTableDataLoader>());
    }
}
