/*
 * Runs programs through Load.load and Execute.draw, decodes the PNG and checks single pixels for
 * ink. A pixel counts as inked when its brightness is under 0.9. The expected points place the
 * turtle at (350,350) on a 700×700 picture, facing up, with right turning clockwise on screen. A
 * step budget of 0 draws the whole program. The last test runs the built krunimir.dll as a
 * separate process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

public class ExecuteTests {
  internal static Bitmap Picture(byte[] png) {
    return new Bitmap(new MemoryStream(png));
  }

  static Bitmap Render(string program, int steps) {
    using (var stream = new MemoryStream()) {
      Execute.draw(Load.load(program), steps, stream);
      return Picture(stream.ToArray());
    }
  }

  internal static bool Inked(Bitmap picture, int x, int y) {
    return picture.GetPixel(x, y).GetBrightness() < 0.9;
  }

  [Fact]
  public void SquareIsDrawnFromTheCentreUpwards() {
    // Sides of the 100-pixel square are probed at their midpoints. The square's centre (400,300)
    // and a point outside it, (300,300), must stay blank.
    var picture = Render("pen(2) repeat(4) { forward(100) right(90) }", 0);
    Assert.Equal(new Size(700, 700), picture.Size);
    Assert.True(Inked(picture, 350, 300));
    Assert.True(Inked(picture, 400, 250));
    Assert.True(Inked(picture, 450, 300));
    Assert.True(Inked(picture, 400, 350));
    Assert.False(Inked(picture, 400, 300));
    Assert.False(Inked(picture, 300, 300));
  }

  [Fact]
  public void BudgetCountsMovesAndSplitMovesWithItsParent() {
    var square = Render("pen(2) repeat(4) { forward(100) right(90) }", 1);
    Assert.True(Inked(square, 350, 300));
    Assert.False(Inked(square, 400, 250));
    // With budget 1, the split branch and the parent each make one move: the branch draws left to
    // (250,350) and the parent draws right to (450,350). The parent's second forward, through
    // (500,350), is not drawn.
    var split = Render("pen(2) split { left(90) forward(100) } right(90) forward(100) forward(100)", 1);
    Assert.True(Inked(split, 300, 350));
    Assert.True(Inked(split, 400, 350));
    Assert.False(Inked(split, 500, 350));
  }

  [Fact]
  public void RecursiveProcedureKeepsItsArgumentsPerCall() {
    var picture = Render(
      "define tree(n) {\n  if (n) {\n    forward(40)\n    split { left(90) tree(n - 1) }\n" +
      "    right(90)\n    tree(n - 1)\n    forward(n * 10)\n  }\n}\npen(2)\ntree(2)", 0);
    Assert.True(Inked(picture, 350, 330));
    Assert.True(Inked(picture, 330, 310));
    Assert.True(Inked(picture, 370, 310));
    Assert.True(Inked(picture, 310, 305));
    // After the inner tree(1) returns, the turtle faces down at (390,320). forward(n * 10) then
    // uses the outer n = 2 and runs to (390,340), so (390,335) is inked and (390,345) is not. Had
    // n stayed 1, the line would stop at 330.
    Assert.True(Inked(picture, 390, 335));
    Assert.False(Inked(picture, 390, 345));
    Assert.False(Inked(picture, 310, 290));
  }

  [Fact]
  public void IfRunsItsBodyOnlyForPositiveValues() {
    // Zero and negative conditions skip their bodies. Only right(90) runs, so the last forward
    // goes right from the centre.
    var picture = Render("pen(2) if (0) { forward(50) } if (-3) { forward(50) } if (1) { right(90) } forward(50)", 0);
    Assert.False(Inked(picture, 350, 325));
    Assert.True(Inked(picture, 375, 350));
  }

  [Fact]
  public void WrongNumberOfArgumentsStopsTheRun() {
    var error = Assert.Throws<Exception>(() => Render("define f(a) { forward(a) }\nf(1, 2)", 0));
    Assert.Equal("Wrong number of arguments: the procedure takes 1, the call gives 2", error.Message);
  }

  static string Run(out int exitCode, params string[] arguments) {
    var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
    start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "krunimir.dll"));
    foreach (var argument in arguments) {
      start.ArgumentList.Add(argument);
    }
    using (var process = Process.Start(start)) {
      // Standard output is read to the end before waiting, so a full pipe can't leave the child
      // blocked while the test waits for it.
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      exitCode = process.ExitCode;
      return output;
    }
  }

  [Fact]
  public void CommandLineRendersReportsErrorsAndUsage() {
    var folder = Directory.CreateTempSubdirectory().FullName;
    var program = Path.Combine(folder, "square.logo");
    var png = Path.Combine(folder, "square.png");
    int exitCode;
    File.WriteAllText(program, "pen(2)\nrepeat(4) { forward(100) right(90) }\n");
    Run(out exitCode, program, "0", png);
    Assert.Equal(0, exitCode);
    Assert.True(Inked(Picture(File.ReadAllBytes(png)), 450, 300));

    File.WriteAllText(program, "pen(2)\nforwad(100)\n");
    // A parse error is written to standard output with its line and column, and the exit code is
    // 1.
    Assert.Equal("There was an error: Error at line 2 col 0: Unknown procedure 'forwad'\n", Run(out exitCode, program, "0", png));
    Assert.Equal(1, exitCode);

    // With only two arguments, the usage text is printed.
    Assert.StartsWith("Usage: krunimir program_file number_of_steps output_png\n", Run(out exitCode, program, "0"));
    Assert.Equal(1, exitCode);
  }
}
