// Stand-in for the GameAnalytics SDK: each event is printed instead of sent.
using UnityEngine;

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
	public readonly GA_Business Business = new GA_Business();
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		System.Console.WriteLine("analytics: design " + eventName);
	}

	public void NewEvent(string eventName, Vector3 trackPosition)
	{
		System.Console.WriteLine("analytics: design " + eventName + " at " + trackPosition);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		System.Console.WriteLine("analytics: business " + eventName + " " + amount + " " + currency);
	}
}
