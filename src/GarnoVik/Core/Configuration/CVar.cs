namespace GarnoVik.Core.Configuration;

/// <summary>A named console variable holding one value.</summary>
public sealed class CVar<T>(string name, T defaultValue)
{
    public string Name { get; } = name;

    public T Value { get; set; } = defaultValue;

    public override string ToString() => $"{Name} = {Value}";
}
