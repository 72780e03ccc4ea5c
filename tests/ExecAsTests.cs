using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ExecAs.Tests
{
    // Runs the built execas.exe with mono, as a user runs it, and reads what it prints,
    // including the output of the program it starts (which shares its standard output).
    public class ExecAsTests
    {
        private static (int ExitCode, string Output) Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "execas.exe"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using (Process execas = Process.Start(start))
            {
                string output = execas.StandardOutput.ReadToEnd();
                execas.WaitForExit();
                return (execas.ExitCode, output);
            }
        }

        [Fact]
        public void StartsTheProgramWithTheExtraArguments()
        {
            var (exitCode, output) = Run("user", "password", "domain", "/bin/echo", "a", "b");

            Assert.Equal(0, exitCode);
            Assert.Equal("a b\n", output);

            // An argument with a space, such as a path, reaches the program whole.
            Assert.Equal((0, "[/tmp/my files][c]"), Run("user", "password", "domain", "/usr/bin/printf", "[%s]", "/tmp/my files", "c"));
        }

        [Fact]
        public void NeedsUserPasswordDomainAndProgram()
        {
            var (exitCode, output) = Run("user", "password", "/bin/echo");

            Assert.Equal(0, exitCode);
            Assert.Equal("Error: too few command line arguments\n-------------------------------------\nUsage:\n"
                + "execas user password domain exec [args]\n-------------------------------------\n", output);

            // Four arguments are enough: the program is started with no extra arguments.
            Assert.Equal((0, "\n"), Run("user", "password", "domain", "/bin/echo"));
        }

        [Fact]
        public void PrintsTheMessageWhenTheStartFails()
        {
            var (exitCode, output) = Run("user", "password", "domain", "/no/such/program");

            Assert.Equal(0, exitCode);
            Assert.Contains("/no/such/program", output);
            Assert.DoesNotContain("Usage:", output);
        }
    }
}
