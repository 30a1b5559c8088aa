/*
 * Supplies tinting inputs: two flags and a millisecond count.
 */
namespace GarnoVik.Host.Services;

/// <summary>Time-of-day tinting.</summary>
internal interface ITimeOfDayHost
{
    bool TitleAuthorsAmbient { get; }
    bool WeatherFalls { get; }
    int Milliseconds { get; }
}
