using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GarnoVik.Input;
using GarnoVik.Platform;

namespace GarnoVik.Android;

/// <summary>
/// Android game window. It wraps a `(width, height)` framebuffer and exposes an
/// <see cref="InputState"/>. That state is filled from an input event queue, which the
/// Activity side feeds through <see cref="EnqueueTouch"/>, <see cref="EnqueueKey"/> and
/// <see cref="EnqueueResize"/>. The queue is drained in <see cref="PumpEvents"/>.
/// </summary>
public sealed class AndroidGameWindow : IGameWindow
{
    /// <summary>
    /// Activity callbacks enqueue from their own thread while PumpEvents drains on the game thread,
    /// so the queue must be concurrent; InputState is only touched during the drain.
    /// </summary>
    private readonly ConcurrentQueue<AndroidInputEvent> _eventQueue = new();
    private int _width;
    private int _height;
    private string _title = "Project I.G.I.";
    private bool _disposed;

    /// <summary>
    /// Constructs an Android window with an explicit logical framebuffer size. The larger
    /// dimension becomes the width, so the window is always landscape.
    /// </summary>
    public AndroidGameWindow(int initialWidth, int initialHeight)
    {
        // Width takes the larger side and height the smaller, each clamped to at least 1; for
        // example (1080, 2400) becomes 2400x1080 and (0, 0) becomes 1x1.
        _width = Math.Max(1, Math.Max(initialWidth, initialHeight));
        _height = Math.Max(1, Math.Min(initialWidth, initialHeight));
    }

    public event EventHandler<WindowResizedEventArgs>? Resized;

    public event EventHandler? CloseRequested;

    public string Title
    {
        get => _title;
        set => _title = value ?? string.Empty;
    }

    public int Width => _width;

    public int Height => _height;

    /// <summary>The Android window is always a <see cref="WindowMode.Fullscreen"/> surface.</summary>
    public WindowMode Mode { get; set; } = WindowMode.Fullscreen;

    public int RenderScaleMode { get; set; } = 2;

    public string ClipboardText { get; set; } = string.Empty;

    public InputState Input { get; } = new();

    /// <summary>Fixed at 60 Hz.</summary>
    public int RefreshRate => 60;

    public bool CursorVisible { get; set; }

    public bool CursorLocked { get; set; }

    /// <summary>Always reports focus.</summary>
    public bool IsFocused => true;

    /// <summary>True after <see cref="Close"/> has been requested.</summary>
    public bool IsClosing { get; private set; }

    /// <summary>
    /// Returns only the current display mode.
    /// </summary>
    public IReadOnlyList<(int width, int height, int refreshRate)> GetDisplayModes() => [(Width, Height, RefreshRate)];

    /// <summary>
    /// Logical size update from the Activity's <c>surfaceChanged</c> callback. Recreating
    /// the Vulkan surface is the caller's responsibility. This method ONLY updates the
    /// framebuffer size and fires <see cref="Resized"/> subscribers.
    /// </summary>
    public void Resize(int width, int height)
    {
        // Zero or negative sizes are dropped, with no event fired, so the stored size stays at
        // least 1x1.
        if (width <= 0 || height <= 0) return;

        // The same landscape rule as the constructor: a portrait 1080x2400 surface reports
        // 2400x1080.
        var logicalW = Math.Max(width, height);
        var logicalH = Math.Min(width, height);

        _width = logicalW;
        _height = logicalH;
        Resized?.Invoke(this, new WindowResizedEventArgs(logicalW, logicalH));
    }

    public void Show()
    {
        // The surface is shown by the Activity; nothing to do here.
    }

    /// <summary>
    /// Drain the <see cref="_eventQueue"/> and apply the queued
    /// <see cref="AndroidInputEvent"/>s to <see cref="InputState"/>.
    /// </summary>
    public void PumpEvents()
    {
        ObjectDisposedException.ThrowIf(_disposed, this);

        // BeginFrame runs before any queued event is applied, so this frame's touches and keys
        // take effect in this frame's state.
        Input.BeginFrame();

        // The queue is read in FIFO order, so a DOWN is always applied before a later MOVE or UP
        // for the same pointer.
        while (_eventQueue.TryDequeue(out var evt))
        {
            switch (evt.Kind)
            {
                // Kind 0 is touch, 1 is key and 2 is resize, matching the Enqueue helpers below;
                // any other kind is dropped.
                case 0:
                    ApplyTouch(evt.Action, evt.IdOrKey, evt.X, evt.Y);
                    break;
                case 1:
                    ApplyKey(evt.IdOrKey, evt.Action == 1);
                    break;
                case 2:
                    // Resize events are applied on the pumping thread, so Resized subscribers run
                    // there and not on the Activity thread.
                    Resize((int)evt.X, (int)evt.Y);
                    break;
            }
        }
    }

    private void ApplyTouch(int action, int pointerId, float x, float y)
    {
        // Other action codes are ignored, and CANCEL is treated the same as a lift.
        switch (action)
        {
            case 0: // DOWN
            case 5: // POINTER_DOWN
                Input.Touch.Down(pointerId, x, y);
                break;

            case 2: // MOVE
                Input.Touch.Move(pointerId, x, y);
                break;

            case 1: // UP
            case 3: // CANCEL
            case 6: // POINTER_UP
                Input.Touch.Up(pointerId, x, y);
                break;
        }
    }

    private void ApplyKey(int keyCode, bool down)
    {
        // The Android back button (AKEYCODE_BACK) and the Escape key both map to Escape.
        if (keyCode == 4 /* AKEYCODE_BACK */ || keyCode == (int)KeyCode.Escape)
        {
            Input.Keyboard.SetKey(KeyCode.Escape, down);
        }
    }

    /// <summary>
    /// Queues a touch event from the Activity's <c>onTouchEvent</c> override.
    /// </summary>
    public void EnqueueTouch(int action, int pointerId, float x, float y) =>
        _eventQueue.Enqueue(new AndroidInputEvent(0, action, pointerId, x, y));

    /// <summary>
    /// Pump entry point for the Android Activity's <c>onKeyDown</c> / <c>onKeyUp</c>
    /// overrides.
    /// </summary>
    public void EnqueueKey(int keyCode, bool down) =>
        _eventQueue.Enqueue(new AndroidInputEvent(1, down ? 1 : 0, keyCode, 0f, 0f));

    /// <summary>
    /// Pump entry point for the Android Activity's <c>surfaceChanged</c> callback.
    /// </summary>
    public void EnqueueResize(int width, int height) =>
        _eventQueue.Enqueue(new AndroidInputEvent(2, 0, 0, width, height));

    /// <summary>
    /// Repeated calls, or calls after Dispose, do nothing, so CloseRequested fires at most once.
    /// </summary>
    public void Close()
    {
        if (_disposed || IsClosing) return;
        IsClosing = true;
        CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        // The surface lifecycle is owned by the Activity; only mark the window as disposed.
        _disposed = true;
    }
}
