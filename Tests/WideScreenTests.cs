using System.Diagnostics;
using System.IO;
using Xunit;

public class WideScreenTests
{
    /// <summary>
    /// The scale factor stays for the life of the process, so this game runs in a process of its
    /// own, through the start.
    /// </summary>
    private static string Start(string arguments, string commands)
    {
        string play = Path.Combine(Path.GetDirectoryName(typeof(Scene).Assembly.Location), "Play.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + play + "\" " + arguments);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }
    }

    [Fact]
    public void At1280By720TheScaleFollowsTheHeightAndTheInventoryIsTheSideBar()
    {
        string output = Start("--width 1280 --height 720", "wait 6\ntap 0 -266\nwait 2\ntap 0 0\nscreen\nquit\n");

        Assert.Contains("Scale Factor: 0.9375", output);
        Assert.Contains("FSprite LongHallwayBackground.png [-640,-360 320,360]", output);
        Assert.Contains("FSprite SideInventoryBar.png [320,-360 640,360]", output);
        Assert.DoesNotContain("BottomInventoryBar.png", output);
    }

    [Fact]
    public void At2048By1536AStringDroppedOnTheHooksEdgeMakesAHookAndString()
    {
        // The cheat sheet gives the string and the hook; the bar opens; the string is dropped 50
        // to the right of the hook's centre, inside its 160-wide image.
        string output = Start("--width 2048 --height 1536", "wait 6\ntap 0 -568\nwait 2\ntap 0 0\nwait 1\n" +
            "key BackQuote\ntap -328 -620\ntap -479 -262\nkey BackQuote\nwait 2\ntap 954 -698\nwait 1\n" +
            "drag -894 -668 -634 -668\nwait 1\nscreen\nquit\n");

        Assert.Contains("Scale Factor: 2", output);
        Assert.Contains("InventoryItem hookAndString", output);
    }
}
