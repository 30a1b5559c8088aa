/*
 * Checks that the Android window queues raw touch, key and resize events, applies them only on
 * PumpEvents, and exposes one frame of changes on its input state.
 */
using GarnoVik.Android;
using GarnoVik.Input;
using GarnoVik.Platform;

namespace GarnoVik.Tests;

public sealed class WindowTests
{
    /// <summary>
    /// xUnit creates a new class instance per test, so each test gets a fresh window with nothing
    /// queued.
    /// </summary>
    private readonly AndroidGameWindow _window = new(1080, 2400);

    [Fact]
    public void TouchesAreAppliedInOrderForOneFrame()
    {
        // The assertion below expects action codes 0, 2 and 1 to come out as Down, Move and Up, in
        // enqueue order.
        _window.EnqueueTouch(0, 3, 10, 20);
        _window.EnqueueTouch(2, 3, 30, 40);
        _window.EnqueueTouch(1, 3, 30, 40);
        _window.PumpEvents();

        Assert.Equal([(TouchPhase.Down, 3, 10f, 20f), (TouchPhase.Move, 3, 30f, 40f), (TouchPhase.Up, 3, 30f, 40f)], _window.Input.Touch.Changes);
        // Pumping with nothing queued leaves no changes, so the lists hold one frame only.
        _window.PumpEvents();
        Assert.Empty(_window.Input.Touch.Changes);
    }

    [Fact]
    public void BackAndEscapeBothActAsEscape()
    {
        _window.EnqueueKey(4, true);
        // Only one Escape press is expected after codes 4 and 29.
        _window.EnqueueKey(29, true);
        _window.PumpEvents();
        Assert.Equal([(KeyCode.Escape, true)], _window.Input.Keyboard.Changes);

        _window.EnqueueKey(111, false);
        _window.PumpEvents();
        Assert.Equal([(KeyCode.Escape, false)], _window.Input.Keyboard.Changes);
    }

    [Fact]
    public void ResizeIsLandscapeAndZeroSizeIsDropped()
    {
        var sizes = new List<(int, int)>();
        _window.Resized += (_, e) => sizes.Add((e.Width, e.Height));

        _window.EnqueueResize(720, 1280);
        // The zero size raises no event, and the 720x1280 request is reported with width and
        // height swapped.
        _window.EnqueueResize(0, 0);
        _window.PumpEvents();

        Assert.Equal([(1280, 720)], sizes);
        Assert.Equal((1280, 720), (_window.Width, _window.Height));
    }

    [Fact]
    public void CloseRaisesCloseRequestedOnce()
    {
        var closes = 0;
        _window.CloseRequested += (_, _) => closes++;

        _window.Close();
        // A second Close must not raise CloseRequested again.
        _window.Close();

        Assert.Equal(1, closes);
        Assert.True(_window.IsClosing);
    }
}
