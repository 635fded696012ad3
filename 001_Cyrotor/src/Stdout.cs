/*
 * Sends messages to Diagnostics.Log under one flag, computed once from the "[Stdout]" tag.
 */
using Cyrotor;

public static class Stdout
{
	public static int Flag = Diagnostics.ToFlag("[Stdout]");

	public static void Log(object message)
	{
		Diagnostics.Log(Stdout.Flag, message);
	}

	public static void Log(string format, params object[] args)
	{
		Diagnostics.Log(Stdout.Flag, format, args);
	}
}
