/*
 * Checks the level: most tests run the program through Game.Run and read its printed lines, while
 * the spin test builds the cube here and steps Engine.Frame itself.
 */
using UnityEngine;
using Xunit;

public class LevelTests {

    [Fact]
    public void Cursor_FollowsTheMouse() {
        // The mouse is 200 pixels right of the screen's centre, and at 600 pixels to 10 units that
        // is 3.33 units.
        Assert.Contains("Cursor scale=1 position=(3.33, 0.00, -1.00)", Game.Run(Game.InLevel + "mouse 600 300\nwait 0.1\nshow Cursor\n"));
    }

    [Fact]
    public void Aim_PutsTheReticleOneUnitTowardTheCursor() {
        // 700 600 lies as far right of the centre as above it, so one unit toward it from the cube
        // at the origin is (0.71, 0.71).
        string output = Game.Run(Game.InLevel + "mouse 700 600\nwait 0.1\nshow Cube\nshow Reticle\n");
        Assert.Contains("Cube scale=1 position=(0.00, 0.00, 0.00)", output);
        Assert.Contains("Reticle scale=1 position=(0.71, 0.71, 0.00)", output);
    }

    [Fact]
    public void Move_RollsTheCubeBothWaysAtAnyFrameRate() {
        // The second wait 1 runs 200 frames of 0.005 s instead of 50.
        var output = Game.Run(Game.InLevel + "axis Horizontal 1\nwait 1\nshow Cube\nframe 0.005\nwait 1\nshow Cube\naxis Horizontal -1\nwait 3\nshow Cube\n");
        var position = Game.Shown(output, "Cube", "position");
        var velocity = Game.Shown(output, "Cube", "velocity");
        Assert.True(position[0][0] > 0 && velocity[0][0] > 0);
        // A second at four times the frame rate adds the same speed.
        Assert.InRange(velocity[1][0] - velocity[0][0], velocity[0][0] - 0.2f, velocity[0][0] + 0.2f);
        Assert.True(velocity[2][0] < 0);
    }

    [Fact]
    public void Jump_FromTheFloorAndOnceInTheAir() {
        // Each press gets its own frame before the next show; the third, still in the air, adds no
        // upward speed.
        var output = Game.Run(Game.InLevel + "press Jump\nwait 0.3\nshow Cube\npress Jump\nshow Cube\nwait 0.3\nshow Cube\npress Jump\nshow Cube\nwait 3\nshow Cube\npress Jump\nshow Cube\n");
        var y = Game.Shown(output, "Cube", "position");
        var v = Game.Shown(output, "Cube", "velocity");
        Assert.True(y[0][1] > 0 && v[0][1] > 0);
        Assert.True(v[1][1] > v[0][1]);
        Assert.True(v[3][1] < v[2][1]);
        Assert.Equal(0, y[4][1]);
        Assert.True(y[5][1] > 0 && v[5][1] > 0);
    }

    [Fact]
    public void Spin_TorqueOnlyUnder500() {
        // Clearing the shared object list first keeps objects from other in-process tests out of
        // the frame.
        Engine.objects.Clear();
        Program.BuildLobby();
        var cube = GameObject.Find("NetworkManager").GetComponent<LobbyManager>().gamePlayerPrefab();
        cube.GetComponent<PlayerControl>().isLocalPlayer = true;
        new GameObject("Cursor");
        Input.axes["Horizontal"] = 1;
        var body = cube.GetComponent<Rigidbody2D>();
        body.angularVelocity = -499;
        Engine.Frame();
        Assert.True(body.angularVelocity < -499);
        body.angularVelocity = -500;
        Engine.Frame();
        Assert.Equal(-500, body.angularVelocity);
    }
}
