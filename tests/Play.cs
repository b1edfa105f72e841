// Runs the example's typed commands in this process and returns what the engine printed.
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Run(string script, bool paid = false)
    {
        StringBuilder printed = new StringBuilder();
        Engine.Output = line => printed.AppendLine(line);
        AppStore.ResetForTests();
        if (paid) AppStore.AnswerPaidForTests();
        Random.InitState(7);
        Host.Boot();
        foreach (string line in script.Split('\n'))
        {
            Host.Exec(line);
        }
        return printed.ToString();
    }

    // The game time of the first printed line that ends with `what`, or -1.
    public static float At(string printed, string what)
    {
        foreach (string line in printed.Split('\n'))
        {
            string l = line.TrimEnd('\r');
            if (l.EndsWith(" " + what)) return float.Parse(l.Substring(0, l.IndexOf(' ')), System.Globalization.CultureInfo.InvariantCulture);
        }
        return -1;
    }
}
