/*
 * Tests the calculator end to end by feeding scripted console lines to the built program and
 * checking its printed text. Run starts the program, writes the whole script at once, waits for it
 * to exit with code zero and returns the output. Results and Count then pull the byte results and
 * phrase counts out of that text. Every script ends with "e" so the program exits rather than
 * waiting.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace HexCalculator.Tests
{
    public class ProgramTests
    {
        // Runs the built program as a child process: it ends with Environment.Exit and restarts by
        // calling Main. Stdin stays open, so a run that wants more input waits and is killed here.
        static string Run(params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", "HexCalculator.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using var process = Process.Start(start);
            // Reading starts before any input is written, so a full output pipe cannot stall the
            // child while it is still being fed.
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var line in lines)
            {
                process.StandardInput.WriteLine(line);
            }
            process.StandardInput.Flush();
            // A timeout of 20000 ms means the script ran out before the program exited.
            if (!process.WaitForExit(20000))
            {
                process.Kill(true);
                Assert.Fail("The program waits for more input:\n" + output.Result);
            }
            Assert.Equal(0, process.ExitCode);
            return output.Result;
        }

        /// <summary>
        /// Captures the signed number after each byte-result label, in print order.
        /// </summary>
        static string[] Results(string output) =>
            Regex.Matches(output, "Результат в байтах: (-?\\d+)").Select(m => m.Groups[1].Value).ToArray();

        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void OneValueIsPrintedInBytesAndHex()
        {
            var output = Run("1", "5", "kb", "", "1", "3", "TB", "e");
            // 5 kb is 5 × 1024 = 5120 (0x1400), and 3 TB is 3 × 2^40 = 3298534883328.
            Assert.Equal(new[] { "5120", "3298534883328" }, Results(output));
            Assert.Contains("Результат в HEX: 0x1400\n", output);
            Assert.Contains("Результат в HEX: 0x30000000000\n", output);
        }

        [Fact]
        public void PairOperationsApplyTheSecondValueToTheFirst()
        {
            var output = Run("14", "6", "b", "3", "b", "0", "6", "b", "3", "b", "1", "6", "b", "3", "b", "2",
                "6", "b", "3", "b", "9", "3", "6", "kb", "3", "b", "2", "3", "b", "6", "b", "1", "6", "b", "0", "b", "3", "e");
            // Fourteen values make seven pairs. Operation 9 is rejected and the menu is shown
            // again, so eight menus appear. 6 kb × 3 = 18432 (0x4800), and 3 − 6 = −3 prints in
            // hex as 64-bit two's complement.
            Assert.Equal(new[] { "9", "3", "18", "2", "18432", "-3", "6" }, Results(output));
            Assert.Contains("Результат в HEX: 0x4800\n", output);
            Assert.Contains("Результат в HEX: 0xfffffffffffffffd\n", output);
            Assert.Equal(8, Count(output, "[3] Разделить"));
        }

        [Fact]
        public void RoundTotalSumsThePairResults()
        {
            var output = Run("5", "1", "kb", "2", "b", "0", "3", "b", "4", "b", "0", "9", "b", "e");
            // The pairs give 1 kb + 2 b = 1026 and 3 + 4 = 7. The total 1033 shows that the
            // unpaired fifth value is left out.
            Assert.Equal(new[] { "1026", "7" }, Results(output));
            Assert.Contains("Итоговое сложение всех результатов в байтах: 1033\nРезультат в HEX: 0x409\n", output);
        }

        [Fact]
        public void EnterStartsANewRoundAndEExits()
        {
            var output = Run("1", "5", "b", "", "1", "7", "b", "e");
            Assert.Equal(2, Count(output, "|C# Hex-Калькулятор"));
            Assert.Equal(new[] { "5", "7" }, Results(output));
        }

        [Fact]
        public void CountThatIsNotANumberOrNegativeAndValueThatIsNotANumberAreAskedAgain()
        {
            var output = Run("x", "-1", "1", "y", "5", "kb", "e");
            // "x" and "-1" are both rejected, so the count prompt appears three times, and "y"
            // makes the value prompt repeat once.
            Assert.Equal(3, Count(output, "Введите количество значений:"));
            Assert.Equal(2, Count(output, "Введите значение 1:"));
            Assert.Equal(new[] { "5120" }, Results(output));
        }

        [Fact]
        public void UnknownUnitAsksForTheValueAgain()
        {
            // "xb" is an unknown unit, so the value is asked for again. The second round's total
            // is only its pair, 5 + 3 = 8.
            var output = Run("1", "5", "xb", "5", "kb", "", "2", "5", "b", "3", "xb", "3", "b", "0", "e");
            Assert.Equal(new[] { "5120", "8" }, Results(output));
            Assert.Contains("Итоговое сложение всех результатов в байтах: 8\n", output);
            Assert.Equal(2, Count(output, "Введите значение 2:"));
        }
    }
}
