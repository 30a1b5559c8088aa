namespace GarnoVik.Input;

/// <summary>Keys, numbered as Android's key codes.</summary>
public enum KeyCode
{
    Escape = 111
}
