/*
 * Defines an internal enum with two values, where Leave comes first and is the default value 0.
 */
namespace GarnoVik.Frontend.Screens;

internal enum SettingsPromptKind
{
	Leave,
	Keep
}
