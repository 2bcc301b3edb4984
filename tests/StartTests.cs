/*
 * Runs the game's text-driven program from a script of waits, button clicks and held inputs, and
 * checks the printed buttons, scenes, dialogue and death count; a second run must offer Continue
 * and resume in the scene the first run reached.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ExampleRunsFromTheMenuThroughTheLevelToTheExitAndContinuesThere()
    {
        // Each line is a wait in frames, a click on a named button, or an input with an optional
        // frame count, where + joins inputs held together.
        string script = "wait 5\nclick New Game Button\nwait 200\nJump\nwait 10\nJump\nwait 20\nLeft 12\nInteract\nwait 20\n"
            + "Interact\nwait 20\nRight 90\nwait 200\nJump\nwait 10\nJump\nwait 20\nRight 55\nRight+Jump 30\nRight 60\n";
        StringWriter output = new StringWriter();
        Program.Run(new StringReader(script), output);
        string text = output.ToString();
        Assert.Contains("buttons: New Game Button, Exit Button", text);
        Assert.Contains("scene Beginning", text);
        Assert.Contains("dialogue: Exit: this way ->", text);
        Assert.Contains("deaths: 1", text);
        Assert.Contains("scene FirstBlood", text);

        output = new StringWriter();
        Program.Run(new StringReader("click Continue Button\n"), output);
        Assert.Contains("buttons: Continue Button, New Game Button, Exit Button", output.ToString());
        Assert.EndsWith("scene FirstBlood" + System.Environment.NewLine, output.ToString());
    }
}
