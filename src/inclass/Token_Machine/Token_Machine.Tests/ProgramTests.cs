/*
 * Tests run the token machine as a separate process, type menu choices into it and compare its
 * filtered printed answers. Each fact calls Answers, which writes all input at once, reads a fixed
 * number of output lines and then kills the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Token_Machine
{
    public class ProgramTests
    {
        // Starts the built program, types the input at its menu and returns the answers it prints.
        // Main never returns, so a bounded number of lines is read, each within a time limit.
        static string[] Answers(params string[] input)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Token_Machine.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using var process = Process.Start(start);
            var lines = new List<string>();
            try
            {
                process.StandardInput.Write(string.Join("\n", input) + "\n");
                // Closing input marks the end of the scripted choices.
                process.StandardInput.Close();
                while (lines.Count < 100)
                {
                    // If a line does not arrive within 20 seconds, Result throws and the test
                    // fails.
                    lines.Add(process.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(20)).Result);
                }
            }
            finally
            {
                // Kill runs in finally because the program would otherwise keep running.
                process.Kill();
            }
            // Keeps only answer lines, dropping the repeated menu prompt.
            return lines.Where(l => l != "Choose a option!" && (l.EndsWith("!") || l.EndsWith("."))).ToArray();
        }

        [Fact]
        public void PutThenDisplayShowsTheTokensPut()
        {
            Assert.Equal(new[] { "You added 5 tokens!", "5 tokens are in the machine!" }, Answers("3", "5", "1").Take(2));
        }

        [Fact]
        public void TakeLeavesTheDifference()
        {
            Assert.Equal(new[] { "You added 5 tokens!", "You took 2 tokens!", "3 tokens are in the machine!" },
                Answers("3", "5", "2", "2", "1").Take(3));
        }

        [Fact]
        public void WrongInputChangesNoCount()
        {
            // Choices 3 and 4 add 4, 9 is rejected, 3 with "many" adds 0, and 1 still shows 4.
            Assert.Equal(new[] { "You added 4 tokens!", "That is not an option.", "You added 0 tokens!", "4 tokens are in the machine!" },
                Answers("3", "4", "9", "3", "many", "1").Take(4));
        }
    }
}
