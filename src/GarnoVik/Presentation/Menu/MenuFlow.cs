namespace GarnoVik.Presentation.Menu;

/// <summary>The flow between the menu screens.</summary>
public sealed class MenuFlow;
