/*
 * Checks components that neither scene holds: the grid trail head, the keyboard snake, the
 * follower squad, the debug node adder and the gamepad wrapper. Each scene fact builds its objects
 * with Stage.Build, sets input through Input.SetAxis or SetKey and advances Stage.Frames. The pad
 * fact writes raw state into Imports.Pads and reads vibration back from Imports.Motors, with no
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// The parts that no scene holds, each on the smallest scene that the test builds.
/// </summary>
public class StandaloneJobsTests
{
    [Fact]
    public void GridHeadStepsOneCellPerHeldAxisAndStopsAtTheEdge()
    {
        GridTrailHead head = null;
        Grid grid = null;
        Stage.Build(() =>
        {
            grid = new GameObject("Grid") { tag = "Grid" }.AddComponent<Grid>();
            grid.CellsHorizontal = 3;
            grid.CellsVertical = 2;
            head = new GameObject("Head").AddComponent<GridTrailHead>();
            // The grid has columns 0 to 2, so the head starts in the right-hand column.
            head.GridX = 2;
        });
        Input.SetAxis("Horizontal", 1);
        // Holding right at the edge must leave x at 2.
        Stage.Frames(30);
        Assert.Equal(2, head.GridX);

        Input.SetAxis("Horizontal", -1);
        // 25 frames of holding left move exactly one cell, not one per frame.
        Stage.Frames(25);
        Assert.Equal(1, head.GridX);

        Input.SetAxis("Horizontal", 0);
        Stage.Frames(60);
        // With the axis released, after 60 frames the head is expected at cell (0, 0) and within
        // 0.05 of that cell's position.
        Assert.Equal((0, 0), (head.GridX, head.GridY));
        Assert.True((head.transform.position - grid.GetCellPosition(0, 0)).magnitude < 0.05f);
    }

    [Fact]
    public void SnakeMovesAlongTheHeldKeyAndRefusesToReverse()
    {
        PlayerMovement snake = null;
        Stage.Build(() =>
        {
            snake = new GameObject("Snake").AddComponent<PlayerMovement>();
            snake.MovementSpeed = 6f;
        });
        Input.SetKey(KeyCode.W, true);
        Stage.Frames(10);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.S, true);
        Stage.Frames(10);
        // z ends at 2 after 20 frames, as if W had been held the whole time, so the reversing S
        // was refused.
        Assert.Equal(2f, snake.transform.position.z, 3);

        Input.SetKey(KeyCode.S, false);
        Input.SetKey(KeyCode.D, true);
        Stage.Frames(10);
        // D turns the snake, and 10 frames add 1 in x, half of the 20-frame distance.
        Assert.Equal(new Vector3(1f, 0f, 2f), snake.transform.position);
    }

    [Fact]
    public void FollowersWithinTheRadiusHoldAndTheOthersCloseOnTheOneAhead()
    {
        FollowerMovement near = null, far = null, above = null;
        Stage.Build(() =>
        {
            new GameObject("Player") { tag = "Player" }.AddComponent<PlayerMovement>();
            var manager = new GameObject("Squad") { tag = "FManager" }.AddComponent<FollowerManager>();
            manager.FollowerRadius = 1f;
            manager.Followers = new List<FollowerMovement>();
            near = new GameObject("Near").AddComponent<FollowerMovement>();
            near.transform.position = new Vector3(0.5f, 0, 0);
            far = new GameObject("Far").AddComponent<FollowerMovement>();
            far.transform.position = new Vector3(5f, 0, 0);
            above = new GameObject("Above").AddComponent<FollowerMovement>();
            above.transform.position = new Vector3(5f, 5f, 0);
        });
        // Paused, the squad holds still.
        Time.timeScale = 0f;
        Vector3 held = far.transform.position;
        Stage.Frames(10);
        Assert.Equal(held, far.transform.position);
        Time.timeScale = 1f;
        Stage.Frames(60);
        // At 0.5 the near follower is inside the radius of 1, so it holds.
        Assert.Equal(0.5f, near.transform.position.x, 3);
        // From x = 5, the far follower closes to between 1.3 and 1.5.
        Assert.InRange(far.transform.position.x, 1.3f, 1.5f);
        // The upper follower closes on the one ahead of it and ends 0.8 to 1 away.
        Assert.InRange((above.transform.position - far.transform.position).magnitude, 0.8f, 1f);
    }

    [Fact]
    public void SpaceAddsOneNodeToTheTrailHeadPerPress()
    {
        Stage.Build(() =>
        {
            var player = new GameObject("Player");
            player.AddComponent<Rigidbody>();
            var head = player.AddComponent<FreeTrailHead>();
            head.NewNodeSFX = player.AddComponent<RandomSFX>();
            head.NewNodeSFX.PlayOnAwake = false;
            // Play on awake is off and a single named clip is given, so the sound only plays when
            // a node is added.
            head.NewNodeSFX.RandomClips = new[] { new RandomSFX.RandomClip { Clip = new AudioClip { name = "node" } } };
            var prefabs = new GameObject("Prefabs");
            // With its parent inactive, the Knight template is never found, so each Knight(Clone)
            // is a new node.
            prefabs.SetActive(false);
            var knight = new GameObject("Knight");
            knight.transform.parent = prefabs.transform;
            knight.AddComponent<Rigidbody>();
            knight.AddComponent<FreeTrailNode>();
            var debug = new GameObject("Debug").AddComponent<AddNodeDebug>();
            debug.Player = head;
            debug.NodePrefab = knight;
        });
        Input.SetKey(KeyCode.Space, true);
        Stage.Frames(1);
        GameObject.Find("Knight(Clone)").name = "First";
        Stage.Frames(5);
        // Holding Space for five more frames makes no second knight.
        Assert.Null(GameObject.Find("Knight(Clone)"));

        Input.SetKey(KeyCode.Space, false);
        // Releasing and pressing again with no frame between still counts as a new press.
        Input.SetKey(KeyCode.Space, true);
        Stage.Frames(1);
        Assert.NotNull(GameObject.Find("Knight(Clone)"));
    }

    [Fact]
    public void PadStateComesFromTheConnectedPadAndVibrationReachesIt()
    {
        var raw = new GamePadState.RawState { PacketNumber = 7 };
        raw.Pad.LeftThumbX = -1200;
        raw.Pad.RightTrigger = 200;
        // Slot 0 gets packet 7, a left stick x of −1200 and a right trigger of 200.
        Imports.Pads[0] = raw;

        GamePadState state = GamePad.GetState(PlayerIndex.One);
        Assert.True(state.IsConnected);
        Assert.Equal((7u, (short)-1200, (byte)200), (state.Raw.PacketNumber, state.Raw.Pad.LeftThumbX, state.Raw.Pad.RightTrigger));
        // PlayerIndex.One reads slot 0 as connected, while PlayerIndex.Four has no state and reads
        // as disconnected.
        Assert.False(GamePad.GetState(PlayerIndex.Four).IsConnected);

        GamePad.SetVibration(PlayerIndex.One, 0.25f, 0.75f);
        // The two motor values are expected in Motors[0] unchanged.
        Assert.Equal((0.25f, 0.75f), Imports.Motors[0]);
    }
}
