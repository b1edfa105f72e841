// Stand-in for the app store: asked to buy the full game, it answers unpaid unless a test says otherwise.
using System;

public static class AppStore
{
    static bool paid;

    public static void Buy(string product, Action<bool> answer)
    {
        if (answer != null) answer(paid);
    }

    public static void AnswerPaidForTests()
    {
        paid = true;
    }

    public static void ResetForTests()
    {
        paid = false;
    }
}
