/*
 * Defines a public enum of five shell tabs, where Home comes first and is the default value 0.
 */
namespace GarnoVik.Frontend.Screens;

public enum ShellTab
{
	Home,
	Campaign,
	Settings,
	Profile,
	Extras
}
