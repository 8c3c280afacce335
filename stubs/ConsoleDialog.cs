// Stand-in for the SDKs' dialogs (Facebook's, Heyzap's video): the question is printed and answered on the console.
using System;

internal static class ConsoleDialog
{
    // One answer from Console.In: y or yes (any case) and end of input mean yes.
    public static bool Ask(string question)
    {
        Console.WriteLine(question);
        string answer = Console.In.ReadLine();
        if (answer == null)
        {
            return true;
        }
        answer = answer.Trim().ToLowerInvariant();
        return answer == "y" || answer == "yes";
    }
}
