using System;

static class Program
{
	static int Main(string[] args)
	{
		Console.WriteLine("start: nothing to run yet");
		return 0;
	}
}
