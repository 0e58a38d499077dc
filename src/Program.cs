/*
 * Runs an interactive console calculator that reads a count of values, each with a unit from B to
 * TB, converts them to bytes by powers of 1024 and prints results in decimal and hexadecimal.
 * Values are taken in consecutive pairs: after the second value of a pair is read, the user picks
 * an operation, both values are converted, and the pair's result is added to a running total. A
 * lone single value is only converted and shown. Restarting clears the console and calls Main
 * again, and entering e ends the process.
 */
using System;

namespace HexCalculator
{
    class Program
    {
        static void Main()
        {
            Console.WriteLine("+-------------------------------------+");
            Console.WriteLine("|C# Hex-Калькулятор                   |");
            Console.WriteLine("+-------------------------------------+");
            int amount;
            do
            {
                Console.Write("Введите количество значений: ");
            } while (!int.TryParse(Console.ReadLine(), out amount) || amount < 0);
            // A negative count is asked again, and zero skips the loop so only the zero total is
            // printed.
            long[] values = new long[amount];
            // Units are stored per value so conversion can wait until the pair is calculated
            // rather than happening at input time.
            string[] dimensions = new string[amount];
            long fullresult = 0;
            // index points at the first value of the next unconverted pair and advances by two per
            // pair, so when i is 3 it covers values 2 and 3.
            int index = 0;
            for (int i = 0; i < amount; i++)
            {
                bool isParsed = false;
                do
                {
                    Console.Write($"\nВведите значение {i + 1}: ");
                    // The value is parsed straight into its slot, and on failure the loop asks
                    // again for the same i.
                    isParsed = long.TryParse(Console.ReadLine(), out values[i]);
                    if (!isParsed)
                    {
                        Console.WriteLine("Неправильный ввод,Нажмите Enter, чтобы повторить снова");
                        Console.WriteLine();
                    }
                    else
                    {
                        Console.Write("Выберите измерение (B, KB, MB, GB, TB): ");
                        // Upper-casing lets input such as kb or Kb match the unit checks below.
                        dimensions[i] = Console.ReadLine().ToUpper();
                        if (dimensions[i] != "B" && dimensions[i] != "KB" && dimensions[i] != "MB" && dimensions[i] != "GB" && dimensions[i] != "TB")
                        {
                            Console.WriteLine("Неправильный ввод, Выберите измерение из представленных (B, KB, MB, GB, TB).");
                            Console.WriteLine();
                            // Clearing isParsed makes the outer do-while ask for this value and
                            // its unit again, without advancing i or using the bad unit.
                            isParsed = false;
                            continue;
                        }

                        // convert
                        if (amount == 1)
                        {
                            // With exactly one value there is no pair, so it is converted on its
                            // own: 2 KB becomes 2 * 1024 = 2048, printed as 0x800. Unit B matches
                            // no case and stays unchanged.
                            switch (dimensions[0])
                            {
                                case "KB":
                                    values[0] *= 1024;
                                    break;
                                case "MB":
                                    values[0] *= 1024 * 1024;
                                    break;
                                case "GB":
                                    values[0] *= 1024 * 1024 * 1024;
                                    break;
                                case "TB":
                                    values[0] *= 1024L * 1024L * 1024L * 1024L;
                                    break;
                            }
                            Console.WriteLine($"Результат в байтах: {values[0]}");
                            Console.WriteLine($"Результат в HEX: 0x{values[0]:x}");
                            Console.WriteLine("Нажмите Enter, чтобы продолжить,(e - чтобы выйти)");
                            if (Console.ReadLine().ToLower() == "e")
                            {
                                Environment.Exit(0);
                            }
                            else
                            {
                                Console.Clear();
                                // Restarting calls Main again from inside this loop on the cleared
                                // console instead of returning.
                                Main();
                            }
                        }
                        // calc
                        if ((i + 1) % 2 == 0)
                        {
                            // An operation is chosen only when i is odd, that is after the second
                            // value of each pair, so with an odd count above one the last value is
                            // read but never calculated.
                            string[] operations = new string[] { "Сложить", "Вычесть", "Умножить", "Разделить" };
                            int mathType;
                            // read selected operation
                            do
                            {
                                // The menu is shown again until the input is an integer index from
                                // 0 to 3.
                                Console.WriteLine();
                                Console.WriteLine("Выберите действие: ");
                                for (int k = 0; k < operations.Length; k++)
                                {
                                    Console.WriteLine($"[{k}] {operations[k]}");
                                }
                            } while (!int.TryParse(Console.ReadLine(), out mathType) || (mathType < 0 || mathType >= operations.Length));
                            // The pair's first value is the starting result, and the chosen
                            // operation applies the second value to it.
                            long result = 0;
                            // calc
                            for (int k = 0; k < 2; k++, index++)
                            {
                                // Conversion happens here in place, so values holds bytes
                                // afterwards. The GB factor uses int arithmetic, which fits
                                // because 2^30 is within int range, while TB needs long literals
                                // because 2^40 does not.
                                switch (dimensions[index])
                                {
                                    case "KB":
                                        values[index] *= 1024;
                                        break;
                                    case "MB":
                                        values[index] *= 1024 * 1024;
                                        break;
                                    case "GB":
                                        values[index] *= 1024 * 1024 * 1024;
                                        break;
                                    case "TB":
                                        values[index] *= 1024L * 1024L * 1024L * 1024L;
                                        break;
                                }
                                // The first value of the pair seeds result; for example, adding 1
                                // KB and 512 B gives 1024 + 512 = 1536, shown as 0x600.
                                if (k == 0)
                                {
                                    result = values[index];
                                    continue;
                                }
                                switch (operations[mathType])
                                {
                                    case "Сложить":
                                        result += values[index];
                                        break;
                                    case "Вычесть":
                                        result -= values[index];
                                        break;
                                    case "Умножить":
                                        result *= values[index];
                                        break;
                                    case "Разделить":
                                        // A zero divisor leaves result as the first value.
                                        // Otherwise long division truncates toward zero, so 1536 /
                                        // 1000 gives 1.
                                        if (values[index] != 0)
                                        {
                                            result /= values[index];
                                        }
                                        break;
                                }
                            }
                            Console.WriteLine();
                            Console.WriteLine($"Результат в байтах: {result}");
                            // The x format prints a negative long in two's complement, so -1 shows
                            // as 0xffffffffffffffff.
                            Console.WriteLine($"Результат в HEX: 0x{result:x}");
                            // Only pair results reach the total, so the final sum covers complete
                            // pairs only.
                            fullresult += result;
                        }
                    }
                } while (!isParsed);
            }
            Console.WriteLine();
            Console.WriteLine($"Итоговое сложение всех результатов в байтах: {fullresult}");
            Console.WriteLine($"Результат в HEX: 0x{fullresult:x}");
            Console.WriteLine("Нажмите Enter, чтобы продолжить,(e - чтобы выйти)");
            // Any input other than e, in either case, clears the console and starts a new session
            // by calling Main recursively.
            if (Console.ReadLine().ToLower() == "e")
            {
                Environment.Exit(0);
                return;
            }
            Console.Clear();
            Main();
        }
    }
}
