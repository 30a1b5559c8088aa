namespace GarnoVik.Game.Hosting;

/// <summary>The wired backend of one title.</summary>
public sealed class TitleBinding;
