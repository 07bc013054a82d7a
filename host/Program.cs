// The start: reads commands, one a line, from standard input; the end of input quits.
using System;
using System.Text;

public static class Program {
	public static void Main() {
		Console.OutputEncoding = Encoding.UTF8;
		AppHost host = new AppHost();
		Console.Write(host.Start());
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.Write(host.Run(line));
		}
	}
}
