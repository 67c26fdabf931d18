// The start: boots the game in the Host and runs the typed commands of stdin, or of the file
// given as the first argument, until `quit` or the end of the input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		var host = new Host(Console.Out);
		string line;
		while ((line = input.ReadLine()) != null)
			if (!host.Run(line)) break;
		return 0;
	}
}
