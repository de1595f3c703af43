/*
 * Runs the built example program in a separate dotnet process, feeding it a script of commands on
 * standard input and returning what it prints. Run finds Example.dll under the example project's
 * bin folder, in the same build configuration as the tests. Both runs of the test point
 * UNITY_PERSISTENT_DATA_PATH at one fresh temporary folder, so the second run loads the save that
 * the first one wrote.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The example program run as a player would run it, in a process of its own.
public class ExampleTests
{
    private static string Run(string input, string dataPath)
    {
        // For a base directory such as .../tests/bin/Debug/net10.0/, trimming the slash and taking
        // the parent's name gives "Debug".
        string build = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        // Four levels up from net10.0 is the folder that holds both the tests and the example
        // project.
        string example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example/bin", build, "net10.0/Example.dll"));
        // The path is quoted so that spaces in it survive as one argument.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + example + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataPath;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(input);
            // Closing input marks the end of the script, so the program's reads reach end of
            // input.
            process.StandardInput.Close();
            // All output is read before waiting for exit, which stops a full output pipe from
            // blocking the child.
            string output = process.StandardOutput.ReadToEnd();
            // Fails rather than hangs if the program has not exited within 60 seconds.
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(0, process.ExitCode);
            return output;
        }
    }

    [Fact]
    public void ASecondEscapeQuitsAndTheNextRunReadsBackTheSave()
    {
        // A unique folder per test run keeps saves from other runs out of it.
        string data = Path.Combine(Path.GetTempPath(), "hoodle-example-" + Guid.NewGuid().ToString("N"));
        string first = Run("wait 3\ntap Start(Clone)/Canvas/Endless_Button/Button\n"
            + "tap Start(Clone)/Canvas/StartEnergy/EnergyStart/PlayButton\nkey escape\nkey escape\nwait 3\n", data);
        Assert.Contains("log: Application.Quit", first);
        // Nothing from the dialog may follow the wait echoed after Application.Quit.
        Assert.DoesNotContain("> wait 3\n" + "Global/Canvas/Dialog", first.Substring(first.IndexOf("Application.Quit")));
        Assert.DoesNotContain("Exception", first);
        string second = Run("wait 3\nquit\n", data);
        // The title shows 10, the energy left after the first run paid for its game.
        Assert.Contains("Global/Canvas/Title/Energy/Number: 10", second);
        Directory.Delete(data, true);
    }
}
