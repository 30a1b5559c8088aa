// Stand-in for the Android loader (the Java Activity and its native library): it calls the host's
// exported entry points as the loader does, taking the Activity's events from standard input.
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using static OpenIGI.Android.AndroidHost;

if (args.Length is not (1 or >= 3))
{
    Console.Error.WriteLine("usage: example DATA_DIR [WIDTH HEIGHT [OPTIONS...]]");
    return 2;
}

var dataDir = Marshal.StringToCoTaskMemUTF8(Path.GetFullPath(args[0]));
var options = Marshal.StringToCoTaskMemUTF8(string.Join(' ', args.Skip(3)));
var width = args.Length > 1 ? int.Parse(args[1]) : 1080;
var height = args.Length > 2 ? int.Parse(args[2]) : 2400;
Directory.CreateDirectory(args[0]);

var exitCode = 1;
var game = new Thread(() =>
{
    unsafe
    {
        // Any non-zero handle: the stand-in renderer never dereferences it.
        exitCode = ((delegate* unmanaged<nint, int, int, nint, nint, int>)&Run)(1, width, height, dataDir, options);
    }
});
game.Start();

// The Activity sends events only once its surface is up: wait until the host has its window.
var window = typeof(OpenIGI.Android.AndroidHost).GetField("_window", BindingFlags.NonPublic | BindingFlags.Static)!;
while (game.IsAlive && window.GetValue(null) is null) Thread.Sleep(10);

string? line;
while (game.IsAlive && (line = Console.ReadLine()) is not null && line.Trim() != "stop")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int IntAt(int i) => int.Parse(words[i], CultureInfo.InvariantCulture);
    float FloatAt(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    unsafe
    {
        switch (words.FirstOrDefault(), words.Length)
        {
            case ("touch", 5): ((delegate* unmanaged<int, int, float, float, void>)&OnTouch)(IntAt(1), IntAt(2), FloatAt(3), FloatAt(4)); break;
            case ("native-touch", 4): ((delegate* unmanaged<int, float, float, void>)&OnNativeTouch)(IntAt(1), FloatAt(2), FloatAt(3)); break;
            case ("key", 3): ((delegate* unmanaged<int, int, void>)&OnKey)(IntAt(1), IntAt(2)); break;
            case ("resize", 3): ((delegate* unmanaged<int, int, void>)&OnResize)(IntAt(1), IntAt(2)); break;
            case (null, _): break;
            default: Console.Error.WriteLine($"unknown command: {line}"); break;
        }
    }
}

// Stop closes the window; repeat it until the game loop has returned.
unsafe
{
    while (!game.Join(50)) ((delegate* unmanaged<void>)&Stop)();
}

Console.WriteLine($"Run returned {exitCode}");
return exitCode;
