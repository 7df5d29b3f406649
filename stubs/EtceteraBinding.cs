// Stand-in for the Prime31 Etcetera iOS plugin's binding: the device's review prompt can't open here, so it is printed.
using System;

public static class EtceteraBinding
{
	public static void askForReview(string title, string message, string iTunesUrl)
	{
		Console.WriteLine("review: " + title + " | " + message + " | " + iTunesUrl);
	}
}
