namespace GarnoVik.Engine.Vfs;

/// <summary>A VFS device named <paramref name="Name"/> that serves the files under a local folder.</summary>
public sealed record LocalFileDevice(string Root, string Name);
