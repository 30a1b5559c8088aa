namespace GarnoVik.Android;

/// <summary>
///     One queued input event.
/// </summary>
internal readonly record struct AndroidInputEvent(
    int Kind,
    int Action,
    int IdOrKey,
    float X,
    float Y
);
