// Stand-in for the Tenjin analytics SDK (not the real one): each call prints one line instead of
// reaching the service.
using System;

public class BaseTenjin
{
    public void Connect()
    {
        Console.WriteLine("Tenjin: connect");
    }

    public void SendEvent(string eventName)
    {
        Console.WriteLine("Tenjin: " + eventName);
    }

    public void SendEvent(string eventName, string eventValue)
    {
        Console.WriteLine("Tenjin: " + eventName + " " + eventValue);
    }
}

public class Tenjin
{
    public static BaseTenjin getInstance(string apiKey)
    {
        return new BaseTenjin();
    }
}
