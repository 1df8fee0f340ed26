// Stands in for the phone: starts justtest, then reads its commands from the console, one a line:
// "click NAME", "tap X Y", "show", and "quit" (or the end of the input) to close the app.

using System;

namespace PhoneConsole
{
    public static class Program
    {
        public static void Main()
        {
            Phone phone = new Phone(() => new justtest.App());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Console.Write(phone.Do(line));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            phone.Close();
        }
    }
}
